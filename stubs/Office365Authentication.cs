// Stand-in for the Office 365 sign-in, which is not rebuilt here: it signs nobody in and refreshes
// no token, and only checks that the credentials hold one.
using System;
using System.Threading.Tasks;

namespace ClientPlugins.Timelines.ExchangeCalendar
{
	public class Office365Authentication
	{
		private readonly Office365Credentials credentials;

		public Office365Authentication(Office365Credentials credentials)
		{
			this.credentials = credentials;
		}

		/// <summary>
		/// Fails when the credentials hold no token to refresh; otherwise the token stays as it is.
		/// </summary>
		public Task RefreshTokenSilentlyAsync()
		{
			return string.IsNullOrEmpty(credentials.AccessToken)
				? Task.FromException(new InvalidOperationException("There is no Office 365 token to refresh: sign in first."))
				: Task.CompletedTask;
		}
	}
}
