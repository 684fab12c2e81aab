using Oblatix.ManicTime.Plugins.Timelines;

namespace ClientPlugins.Timelines.ExchangeCalendar
{
    public class ExchangeCalendarTimeline : Timeline
    {
        /// <summary>
        /// The fixed type name by which this timeline class is identified.
        /// </summary>
        public const string TypeId = "ExchangeCalendar";

        public int Color { get; set; }

        public string LoginName { get; set; }

        public string AccessToken { get; set; }
    }
}
