// Does what the tracker does with the document plug-ins: creates them with its registry, then asks
// every registered retriever and status provider about one application.
// Usage: Example <application file> <product name> <major version> [<address> [<window automation id>]]
using System;
using System.IO;
using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using UIAComWrapper;

static class Program
{
	static void Main(string[] args)
	{
		var registry = new ServiceRegistry();
		new Plugins.AutoDeskInventor.PluginRegistrator(registry);
		new Plugins.Yandex.PluginRegistrator(registry);

		// The process name is the file name without its extension; int.Parse throws when the major
		// version is not a number, and fewer than three arguments throw before any plug-in is
		// asked.
		var application = new ApplicationInfo
		{
			Filename = args[0],
			Process = new ActiveProcess { Name = Path.GetFileNameWithoutExtension(args[0]), ProductName = args[1], MajorVersion = int.Parse(args[2]) },
			WindowHandle = new IntPtr(1)
		};
		// Without an address no tree is registered, so FromHandle finds no window for handle 1 and
		// any automation lookup on it yields null.
		if (args.Length > 3)
		{
			var address = new AutomationElement(ControlType.Group, args[3], null);
			// Nests the window, three Custom elements, a ToolBar and the Group whose name is the
			// address, so steps of Custom, Custom, Custom, ToolBar and Group reach it one child at
			// a time.
			var path = new AutomationElement(ControlType.Custom, null, null, new AutomationElement(ControlType.Custom, null, null,
				new AutomationElement(ControlType.Custom, null, null, new AutomationElement(ControlType.ToolBar, null, null, address))));
			AutomationElement.Register(application.WindowHandle, new AutomationElement(null, "window", args.Length > 4 ? args[4] : null, path));
		}

		// GetAll matches the registered type exactly, so only instances registered as
		// IDocumentRetreiver are asked.
		foreach (var retriever in registry.GetAll<IDocumentRetreiver>())
		{
			var document = retriever.GetDocument(application);
			Console.WriteLine(document == null
				? $"{retriever.GetType().Name}: no document"
				: $"{retriever.GetType().Name}: document '{document.Document}', identifier '{document.DocumentIdentifier}', project '{document.Project}', title '{document.Title}', domain '{document.Domain}', url '{document.Url}'");
		}
		// A null status prints as none.
		foreach (var provider in registry.GetAll<IApplicationStatusProvider>())
			Console.WriteLine($"{provider.GetType().Name}: status {provider.GetApplicationStatus(application.Process, application.WindowHandle)?.ToString() ?? "none"}");
	}
}
