using System;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;

namespace Plugins.Common
{
	public interface IAutomationDocumentRetreiver
	{
		DocumentInfo GetDocumentFromProcess(IntPtr windowHandle);

		bool TestRules(IntPtr windowHandle);
	}
}
