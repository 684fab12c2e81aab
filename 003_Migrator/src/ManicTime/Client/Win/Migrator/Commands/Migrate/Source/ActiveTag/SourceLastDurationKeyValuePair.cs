using System;

namespace ManicTime.Client.Win.Migrator.Commands.Migrate.Source.ActiveTag
{
    /// <summary>
    /// One entry of the last timer durations: the timer's key and its duration.
    /// </summary>
    public class SourceLastDurationKeyValuePair
    {
        private String key;
        private TimeSpan value;

        public String Key
        {
            get { return key; }
            set { key = value; }
        }

        public TimeSpan Value
        {
            get { return this.value; }
            set { this.value = value; }
        }
    }
}
