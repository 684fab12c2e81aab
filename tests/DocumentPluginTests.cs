using System;
using System.Linq;
using Finkit.ManicTime.Shared.Plugins;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using UIAComWrapper;
using Xunit;

public class DocumentPluginTests
{
	static ApplicationInfo Application(string file, string product, int? version, int handle) => new ApplicationInfo
	{
		Filename = file,
		Process = new ActiveProcess { Name = System.IO.Path.GetFileNameWithoutExtension(file), ProductName = product, MajorVersion = version },
		WindowHandle = new IntPtr(handle)
	};

	/// <summary>
	/// Builds a window whose automation tree ends in a group named with the address. The address is
	/// the value the tests read back.
	/// </summary>
	static void RegisterWindow(int handle, string automationId, string address)
	{
		var group = new AutomationElement(ControlType.Group, address, null);
		var custom = new AutomationElement(ControlType.Custom, null, null, new AutomationElement(ControlType.Custom, null, null,
			new AutomationElement(ControlType.Custom, null, null, new AutomationElement(ControlType.ToolBar, null, null, group))));
		AutomationElement.Register(new IntPtr(handle), new AutomationElement(null, "window", automationId, custom));
	}

	[Fact]
	public void YandexReadsTheAddressAndStatusOfVersionsBelow16()
	{
		var registry = new ServiceRegistry();
		new Plugins.Yandex.PluginRegistrator(registry);
		var retriever = registry.GetAll<IDocumentRetreiver>().Single();
		var status = registry.GetAll<IApplicationStatusProvider>().Single();
		RegisterWindow(101, "someNotifier", "https://news.example.org/world");
		RegisterWindow(102, "uiautomation_notificationsretractednotifier", "news.example.org");
		RegisterWindow(103, "", "");
		const string browser = @"C:\Program Files\Yandex\browser.exe";

		// Per the expectations, a product name with a trailing space still matches, and the title
		// is the address without its scheme.
		var document = retriever.GetDocument(Application(browser, "Yandex ", 15, 101));
		Assert.Equal("news.example.org/world", document.Title);
		Assert.Equal("news.example.org", document.Domain);
		Assert.Equal("https://news.example.org/world", document.Url);
		// An address without a scheme still yields its domain.
		Assert.Equal("news.example.org", retriever.GetDocument(Application(browser, "Yandex", 15, 102)).Domain);
		// Version 16 and up, another product, another executable name or no major version all give
		// null.
		Assert.Null(retriever.GetDocument(Application(browser, "Yandex", 16, 101)));
		Assert.Null(retriever.GetDocument(Application(browser, "Chrome", 15, 101)));
		Assert.Null(retriever.GetDocument(Application(@"C:\Yandex\yandex.exe", "Yandex", 15, 101)));
		Assert.Null(retriever.GetDocument(Application(browser, "Yandex", null, 101)));
		// An empty address (103) and a handle with no registered window (104) both give null.
		Assert.Null(retriever.GetDocument(Application(browser, "Yandex", 15, 103)));
		Assert.Null(retriever.GetDocument(Application(browser, "Yandex", 15, 104)));

		// The status follows the window: 101 reads as NotResponding, while 102 and 103 read as
		// Normal. For version 16 there is no status at all.
		Assert.Equal(ApplicationStatus.NotResponding, status.GetApplicationStatus(Application(browser, "Yandex", 15, 101).Process, new IntPtr(101)));
		Assert.Equal(ApplicationStatus.Normal, status.GetApplicationStatus(Application(browser, "Yandex", 15, 102).Process, new IntPtr(102)));
		Assert.Equal(ApplicationStatus.Normal, status.GetApplicationStatus(Application(browser, "Yandex", 15, 103).Process, new IntPtr(103)));
		Assert.Null(status.GetApplicationStatus(Application(browser, "Yandex", 16, 101).Process, new IntPtr(101)));
	}

	[Fact]
	public void InventorAsksOnlyInventorForItsDocument()
	{
		var registry = new ServiceRegistry();
		new Plugins.AutoDeskInventor.PluginRegistrator(registry);
		var retriever = Assert.IsType<Plugins.AutoDeskInventor.InventorRetriever>(registry.GetAll<IDocumentRetreiver>().Single());

		// The file name must be Inventor.exe, compared without case. A ".bak" suffix is refused.
		Assert.Null(retriever.GetDocument(Application(@"C:\Autodesk\Inventor.exe.bak", "Inventor", 2024, 1)));
		// The stand-in has no running object table, so Inventor's answer is empty here.
		Assert.Null(retriever.GetDocument(Application(@"D:\Tools\Autodesk\Bin\INVENTOR.EXE", "Inventor", 2024, 1)));
	}
}
