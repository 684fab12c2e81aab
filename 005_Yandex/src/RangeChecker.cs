using System;

internal static class RangeChecker
{
	public static bool IsWithinLimit(string processName, string productName, int? majorVersion)
	{
		if (!processName.StartsWith("browser", StringComparison.OrdinalIgnoreCase))
			return false;

		if (productName.Trim() != "Yandex")
			return false;

		// When majorVersion is null this lifted comparison is false, so the process is rejected.
		return majorVersion < 16;
	}
}
