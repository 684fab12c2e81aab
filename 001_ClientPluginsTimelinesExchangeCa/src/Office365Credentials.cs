namespace ClientPlugins.Timelines.ExchangeCalendar
{
    /// <summary>
    /// The global Office 365 credentials that the calendar calls use.
    /// </summary>
    public class Office365Credentials
    {
        public string LoginName { get; set; }

        public string AccessToken { get; set; }

        public void SetGlobalCredentialsFromTimelineOptions(ExchangeCalendarTimeline timeline)
        {
            LoginName = timeline.LoginName;
            AccessToken = timeline.AccessToken;
        }
    }
}
