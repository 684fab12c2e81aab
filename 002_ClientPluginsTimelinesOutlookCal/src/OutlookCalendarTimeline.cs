using System.Collections.Generic;
using Oblatix.ManicTime.Plugins.Timelines;

namespace ClientPlugins.Timelines.OutlookCalendar
{
	public class OutlookCalendarTimeline : Timeline
	{
		public const string TypeId = "OutlookCalendar";

		public List<OutlookCalendar> OutlookCalendars { get; set; } = new List<OutlookCalendar>();

		/// <summary>
		/// Groups events by their categories instead of by their calendars.
		/// </summary>
		public bool UseCategories { get; set; }
	}

	/// <summary>
	/// A calendar of the timeline: its folder's EntryID, its name and its color.
	/// </summary>
	public class OutlookCalendar
	{
		public string Name { get; set; }
		public string OutlookCalendarId { get; set; }
		public int Color { get; set; }
	}
}
