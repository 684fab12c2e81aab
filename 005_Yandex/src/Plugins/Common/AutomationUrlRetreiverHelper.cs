using System;

namespace Plugins.Common
{
	public class AutomationUrlRetreiverHelper
	{
		/// <summary>
		/// Browsers show addresses without their http:// scheme, so it is added where the text
		/// has none. Null for text that is no address.
		/// </summary>
		public Uri ToUri(string address)
		{
			if (!address.Contains(Uri.SchemeDelimiter))
				address = Uri.UriSchemeHttp + Uri.SchemeDelimiter + address;
			return Uri.TryCreate(address, UriKind.Absolute, out Uri uri) ? uri : null;
		}
	}
}
