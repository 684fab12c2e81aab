using System;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using ManicTime.Client.Tracker.Win.EventTracking.Publishers.ApplicationTracking.Handlers.DocumentTracking;
using Plugins.Common;
using UIAComWrapper;

namespace Plugins.Yandex
{
	public class AutomationYandexDocumentRetreiver : IAutomationDocumentRetreiver
	{
		readonly AutomationUrlRetreiverHelper helper = new AutomationUrlRetreiverHelper();
		readonly AutomationPath urlPath;

		public AutomationYandexDocumentRetreiver()
		{
			// The address is looked up along a fixed path of five nested controls, from three
			// custom nodes down to the toolbar and then its group.
			urlPath = new AutomationPath(new[]
				{
					new AutomationNodeRule(ControlType.Custom),
					new AutomationNodeRule(ControlType.Custom),
					new AutomationNodeRule(ControlType.Custom),
					new AutomationNodeRule(ControlType.ToolBar),
					new AutomationNodeRule(ControlType.Group)
				}
				, true);
		}

		public DocumentInfo GetDocumentFromProcess(IntPtr windowHandle)
		{
			var url = urlPath.GetUrl(windowHandle);

			if (url != null)
			{
				var documentInfo = new DocumentInfo();
				documentInfo.Title = url.GetTitle();
				documentInfo.Domain = url.GetDomain();
				documentInfo.Url = url.AbsoluteUri;
				return documentInfo;
			}

			return null;
		}

		/// <summary>
		/// Always true, so no rule check ever rejects a window.
		/// </summary>
		public bool TestRules(IntPtr windowHandle)
		{
			return true;
		}
	}
}
