namespace ClientPlugins.Timelines.OutlookCalendar
{
	/// <summary>
	/// A calendar folder of the Outlook profile, as the page lists it.
	/// </summary>
	public class OutlookCalendarModelItem
	{
		public OutlookCalendarFolder OutlookCalendarFolder { get; set; }

		public bool IsChecked { get; set; }
	}

	public class OutlookCalendarFolder
	{
		/// <summary>
		/// The folder's EntryID.
		/// </summary>
		public string Id { get; set; }

		public string Name { get; set; }
	}
}
