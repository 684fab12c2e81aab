/*
 * Holds the last stopwatch tags and notes as plain settable properties; both stay null until
 * assigned.
 */
using System;

namespace ManicTime.Client.Win.Migrator.Commands.Migrate.Source.ActiveTag
{
    public class SourceLastStopwatchTag
    {
        private String[] lastTags;
        private String lastNotes;

        public String[] LastTags
        {
            get { return lastTags; }
            set { lastTags = value; }
        }

        public String LastNotes
        {
            get { return lastNotes; }
            set { lastNotes = value; }
        }
    }
}
