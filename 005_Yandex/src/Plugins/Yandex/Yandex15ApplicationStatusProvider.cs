using System;
using ManicTime.Client.Tracker.EventTracking.Publishers.ApplicationTracking;
using UIAComWrapper;

namespace Plugins.Yandex
{
	public class Yandex15ApplicationStatusProvider : IApplicationStatusProvider
	{
		public ApplicationStatus? GetApplicationStatus(ActiveProcess process, IntPtr windowHandle)
		{
			if (!RangeChecker.IsWithinLimit(process.Name, process.ProductName, process.MajorVersion)) {
				return null;
			}
			// A non-empty automation id that differs from the retracted-notifier id counts as not
			// responding.
			if (HasNotificationsAtScreenTopForYandex15(windowHandle)) {
				return ApplicationStatus.NotResponding;
			}

			return ApplicationStatus.Normal;
		}

		static bool HasNotificationsAtScreenTopForYandex15(IntPtr windowHandle)
		{
			AutomationElement element = AutomationElement.FromHandle(windowHandle);
			if (element == null) {
				return false;
			}

			// A missing or empty automation id gives Normal.
			if (string.IsNullOrEmpty(element.Current.AutomationId)) {
				return false;
			}

			// The comparison ignores case.
			return !string.Equals(element.Current.AutomationId, "UiAutomation_NotificationsRetractedNotifier", StringComparison.OrdinalIgnoreCase);
		}
	}
}
