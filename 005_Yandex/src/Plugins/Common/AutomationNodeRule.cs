using UIAComWrapper;

namespace Plugins.Common
{
	/// <summary>
	/// One step of an automation path: the control type of the element to find.
	/// </summary>
	public class AutomationNodeRule
	{
		public AutomationNodeRule(ControlType controlType)
		{
			ControlType = controlType;
		}

		public ControlType ControlType { get; }
	}
}
