// Stand-in for the Migrator's hidden-resource decoder. By the project's rule nothing hidden is
// decoded here, so it refuses every call.
using System;
using System.IO;

public static class StreamFactory
{
	public static MemoryStream Decode(Stream stream)
	{
		throw new NotSupportedException("The Migrator's hidden resources are not decoded here.");
	}
}
