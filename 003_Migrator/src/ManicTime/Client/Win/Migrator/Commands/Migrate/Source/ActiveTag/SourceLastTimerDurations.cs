/*
 * Wraps a settable list of SourceLastDurationKeyValuePair entries for the timer; the list is null
 * until assigned and is never created here.
 */
using System.Collections.Generic;

namespace ManicTime.Client.Win.Migrator.Commands.Migrate.Source.ActiveTag
{
    public class SourceLastTimerDurations
    {
        private List<SourceLastDurationKeyValuePair> lastTimerDurationList;

        public List<SourceLastDurationKeyValuePair> LastTimerDurationList
        {
            get { return lastTimerDurationList; }
            set { lastTimerDurationList = value; }
        }
    }
}
