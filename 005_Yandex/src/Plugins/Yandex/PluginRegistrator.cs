using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking;
using Plugins.Common;

namespace Plugins.Yandex
{
	[Plugin]
	public class PluginRegistrator
	{
		/// <summary>
		/// Registers one shared instance each of the document retriever and the status provider, so
		/// every call to either goes through the same object.
		/// </summary>
		public PluginRegistrator(IServiceRegistry serviceRegistry)
		{
			serviceRegistry.RegisterInstance<IDocumentRetreiver>(new Yandex15UrlRetriever());
			serviceRegistry.RegisterInstance<IApplicationStatusProvider>(new Yandex15ApplicationStatusProvider());
		}
	}

	[ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking.DocumentRetreiver(
		DocumentCacheOption = DocumentCacheOption.ValueChanged
	)]
	public class Yandex15UrlRetriever : IDocumentRetreiver
	{
		readonly IAutomationDocumentRetreiver automationDocumentRetreiver = new AutomationYandexDocumentRetreiver();

		public DocumentInfo GetDocument(ApplicationInfo application)
		{
			// Returns null for any process outside the browser name, product and version range.
			if (!RangeChecker.IsWithinLimit(application.Process.Name, application.Process.ProductName,
			    application.Process.MajorVersion))
				return null;

			// A null result from the automation lookup is passed on unchanged, so this method
			// returns null both outside the range and when no address is found.
			return automationDocumentRetreiver.GetDocumentFromProcess(application.WindowHandle);
		}
	}
}
