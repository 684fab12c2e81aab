using System;
using UIAComWrapper;

namespace Plugins.Common
{
	/// <summary>
	/// A path of rules from a window's automation element down to the element whose name holds
	/// the address.
	/// </summary>
	public class AutomationPath
	{
		readonly AutomationUrlRetreiverHelper helper = new AutomationUrlRetreiverHelper();
		readonly AutomationNodeRule[] rules;
		readonly bool searchDescendants;

		/// <summary>
		/// With searchDescendants each step searches all descendants of the previous element,
		/// otherwise only its children.
		/// </summary>
		public AutomationPath(AutomationNodeRule[] rules, bool searchDescendants)
		{
			this.rules = rules;
			this.searchDescendants = searchDescendants;
		}

		/// <summary>
		/// Null when the window or a step's element is not found, or the address is empty.
		/// </summary>
		public Uri GetUrl(IntPtr windowHandle)
		{
			AutomationElement element = AutomationElement.FromHandle(windowHandle);
			TreeScope scope = searchDescendants ? TreeScope.Descendants : TreeScope.Children;
			foreach (AutomationNodeRule rule in rules)
			{
				if (element == null)
					return null;
				element = element.FindFirst(scope, new PropertyCondition(AutomationElement.ControlTypeProperty, rule.ControlType));
			}

			string address = element?.Current.Name;
			return string.IsNullOrEmpty(address) ? null : helper.ToUri(address);
		}
	}
}
