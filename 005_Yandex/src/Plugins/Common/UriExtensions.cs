using System;

namespace Plugins.Common
{
	public static class UriExtensions
	{
		/// <summary>
		/// The address without its scheme.
		/// </summary>
		public static string GetTitle(this Uri url)
		{
			return url.AbsoluteUri.Substring(url.Scheme.Length + Uri.SchemeDelimiter.Length);
		}

		public static string GetDomain(this Uri url)
		{
			return url.Host;
		}
	}
}
