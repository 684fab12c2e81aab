/*
 * Holds the last tags and notes for the work and break phases of a pomodoro as plain settable
 * properties, with no validation or defaults.
 */
using System;

namespace ManicTime.Client.Win.Migrator.Commands.Migrate.Source.ActiveTag
{
    public class SourceLastPomodoroTag
    {
        /// <summary>
        /// All four fields stay null until set, since nothing here initializes them.
        /// </summary>
        private String[] lastWorkTags;
        private String lastWorkNotes;
        private String[] lastBreakTags;
        private String lastBreakNotes;

        public String[] LastWorkTags
        {
            get { return lastWorkTags; }
            set { lastWorkTags = value; }
        }

        public String LastWorkNotes
        {
            get { return lastWorkNotes; }
            set { lastWorkNotes = value; }
        }

        public String[] LastBreakTags
        {
            get { return lastBreakTags; }
            set { lastBreakTags = value; }
        }

        public String LastBreakNotes
        {
            get { return lastBreakNotes; }
            set { lastBreakNotes = value; }
        }
    }
}
