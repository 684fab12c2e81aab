/*
 * Describes one recognized command-line switch: the exact name a token must match and whether the
 * following argument is taken as its value.
 */
namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public class CommandLineParameter
    {
        private readonly string name;
        private readonly bool hasValue;

        public string Name
        {
            get { return name; }
        }

        public bool HasValue
        {
            get { return hasValue; }
        }

        public CommandLineParameter(string name, bool hasValue)
        {
            this.name = name;
            this.hasValue = hasValue;
        }
    }
}
