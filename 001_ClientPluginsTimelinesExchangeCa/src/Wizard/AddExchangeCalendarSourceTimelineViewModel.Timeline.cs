using System;
using Oblatix.ManicTime.Common.Localization;

namespace ClientPlugins.Timelines.ExchangeCalendar.Wizard
{
    public partial class AddExchangeCalendarSourceTimelineViewModel
    {
        /// <summary>
        /// The interval in seconds, as text, used when none or a bad one is given.
        /// </summary>
        private const string MinimumUpdateInterval = "60";

        /// <summary>
        /// Once the connection test has succeeded, creates the timeline or changes the edited one
        /// and adds or updates it in the wizard state.
        /// </summary>
        private bool CheckFieldsSet()
        {
            if (!IsAuthSuccess)
            {
                return false;
            }

            ExchangeCalendarTimeline timeline;
            if (State.EditedTimeline == null)
            {
                timeline = (ExchangeCalendarTimeline)_timelineFactory.Create(ExchangeCalendarTimeline.TypeId, ExchangeCalendarTimeline.TypeId);
                timeline.SourceTypeName = ExchangeCalendarTimeline.TypeId;
            }
            else
            {
                timeline = (ExchangeCalendarTimeline)State.EditedTimeline;
            }

            timeline.DisplayName = !string.IsNullOrEmpty(Title) ? Title : Translation.Current["ExchangeCalendarTimeline.DefaultName"];
            timeline.UpdateInterval = TimeSpan.FromSeconds(int.Parse(UpdateInterval));
            timeline.Color = GetTimelineColor();
            timeline.LoginName = _credentials.LoginName;
            timeline.AccessToken = _credentials.AccessToken;

            if (State.EditedTimeline == null)
            {
                State.AddTimeline(timeline);
            }
            else
            {
                State.UpdateTimeline(timeline);
            }

            return true;
        }
    }
}
