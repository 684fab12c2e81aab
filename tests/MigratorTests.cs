using ManicTime.Client.Win.Migrator.CommandLineParsing;
using Xunit;

public class MigratorTests
{
	static CommandLineParserResult Parse(params string[] args) => CommandLineParser.Parse(args, CommandLineParameters.All);

	[Fact]
	public void ParsesTheCommandAndItsOptions()
	{
		Assert.Null(Parse());

		// Names match without case and are stored in their listed casing. A name takes the next
		// word as its value, even another name. The first of repeated names wins, and stray words
		// are dropped.
		var result = Parse("migrate", "--datadir", "--LogsDir", "x", "DataDir", "--TempDir", "t", "--password", "a",
			"stray", "--Password", "b", "/PROFILER", "--SourceDatabaseFile");
		Assert.Equal("migrate", result.Command);
		Assert.Equal("--LogsDir", result.Parameters["--DataDir"]);
		Assert.False(result.Parameters.ContainsKey("--LogsDir"));
		Assert.Equal("t", result.Parameters["--TempDir"]);
		Assert.Equal("a", result.Parameters["--Password"]);
		Assert.Equal("", result.Parameters["/profiler"]);
		Assert.False(result.Parameters.ContainsKey("--SourceDatabaseFile"));
		Assert.Equal(4, result.Parameters.Count);
	}
}
