/*
 * Declares the fixed set of switches the migrator recognizes, as shared instances that callers
 * hand to the parser.
 */
namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public static class CommandLineParameters
    {
        public static readonly CommandLineParameter DataDir = new CommandLineParameter("--DataDir", true);
        public static readonly CommandLineParameter LogsDir = new CommandLineParameter("--LogsDir", true);
        public static readonly CommandLineParameter TempDir = new CommandLineParameter("--TempDir", true);
        /// <summary>
        /// This is the only switch that takes no value; when present, the parser records it with an
        /// empty string.
        /// </summary>
        public static readonly CommandLineParameter Profiler = new CommandLineParameter("/profiler", false);
        public static readonly CommandLineParameter Password = new CommandLineParameter("--Password", true);
        public static readonly CommandLineParameter SourceDatabaseFile = new CommandLineParameter("--SourceDatabaseFile", true);

        /// <summary>
        /// Gathers every switch above so they can be passed together as the parser's params
        /// argument.
        /// </summary>
        public static readonly CommandLineParameter[] All = new[] { DataDir, LogsDir, TempDir, Profiler, Password, SourceDatabaseFile };
    }
}
