// Stand-in for UIAComWrapper: Windows UI Automation does not exist here. A window's element tree
// is built in memory and registered under its handle.
using System;
using System.Collections.Generic;

namespace UIAComWrapper
{
	public enum TreeScope
	{
		Children,
		Descendants
	}

	public class ControlType
	{
		public static readonly ControlType Custom = new ControlType();
		public static readonly ControlType ToolBar = new ControlType();
		public static readonly ControlType Group = new ControlType();
	}

	public class AutomationProperty
	{
	}

	public class PropertyCondition
	{
		public PropertyCondition(AutomationProperty property, object value)
		{
			Value = value;
		}

		internal object Value { get; }
	}

	public class AutomationElementInformation
	{
		public string AutomationId { get; set; }
		public string Name { get; set; }
		public ControlType ControlType { get; set; }
	}

	public class AutomationElement
	{
		private static readonly Dictionary<IntPtr, AutomationElement> windows = new Dictionary<IntPtr, AutomationElement>();

		public static readonly AutomationProperty ControlTypeProperty = new AutomationProperty();

		private readonly AutomationElement[] children;

		public AutomationElement(ControlType controlType, string name, string automationId, params AutomationElement[] children)
		{
			Current = new AutomationElementInformation { ControlType = controlType, Name = name, AutomationId = automationId };
			this.children = children;
		}

		public AutomationElementInformation Current { get; }

		/// <summary>
		/// Registers a window's element tree under its handle, for FromHandle to find.
		/// </summary>
		public static void Register(IntPtr windowHandle, AutomationElement window)
		{
			windows[windowHandle] = window;
		}

		public static AutomationElement FromHandle(IntPtr windowHandle)
		{
			windows.TryGetValue(windowHandle, out var window);
			return window;
		}

		/// <summary>
		/// Searches the children, or all descendants in document order, for the first element
		/// whose control type matches the condition.
		/// </summary>
		public AutomationElement FindFirst(TreeScope scope, PropertyCondition condition)
		{
			foreach (var child in children)
			{
				if (child.Current.ControlType == condition.Value)
					return child;
				var found = scope == TreeScope.Descendants ? child.FindFirst(scope, condition) : null;
				if (found != null)
					return found;
			}
			return null;
		}
	}
}
