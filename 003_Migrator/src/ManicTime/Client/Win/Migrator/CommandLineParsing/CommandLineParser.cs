/*
 * Turns an argument array into a command name plus a case-insensitive map of recognized switches
 * and their values. The first argument is the command. The rest are scanned left to right, and
 * each token that matches a known switch name is recorded, consuming the next token when that
 * switch takes a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManicTime.Client.Win.Migrator.CommandLineParsing
{
    public class CommandLineParser
    {
        /// <summary>
        /// Returns null if command line arguments are malformed.
        /// </summary>
        public static CommandLineParserResult Parse(string[] args, params CommandLineParameter[] commandLineParameters)
        {
            // This empty-array case is the only one that returns null.
            if (args.Length < 1)
                return null;

            var command = args[0];
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Unrecognized tokens are skipped, so {"migrate", "x", "--datadir", "d"} yields a map
            // entry with the key --DataDir and the value d.
            for (int start = 1; start < args.Length; start++)
            {
                string possibleMatch = args[start];
                CommandLineParameter matchParameter = commandLineParameters.FirstOrDefault(f => f.Name.Equals(possibleMatch, StringComparison.OrdinalIgnoreCase));

                if (matchParameter == null) continue; //nothing to do

                string value = null;
                if (matchParameter.HasValue)
                {
                    // Advancing the index means the loop never examines the value token as a
                    // switch. A value-taking switch given last leaves the value null, and the
                    // switch is dropped.
                    start++;
                    if (args.Length > start) value = args[start];
                }
                else
                    value = string.Empty;

                if (value == null)
                    continue;

                // Only the first occurrence of a switch is kept; repeats are ignored.
                if (result.ContainsKey(matchParameter.Name)) continue; //nothing to do

                result.Add(matchParameter.Name, value);
            }

            return new CommandLineParserResult(command, result);
        }
    }

    public class CommandLineParserResult
    {
        private readonly string command;
        private readonly IReadOnlyDictionary<string, string> parameters;

        public string Command
        {
            get { return command; }
        }

        public IReadOnlyDictionary<string, string> Parameters
        {
            get { return parameters; }
        }

        public CommandLineParserResult(string command, IReadOnlyDictionary<string, string> parameters)
        {
            this.command = command;
            this.parameters = parameters;
        }
    }
}
