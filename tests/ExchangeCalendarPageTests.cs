using System;
using System.Threading;
using ClientPlugins.Timelines.ExchangeCalendar;
using ClientPlugins.Timelines.ExchangeCalendar.Wizard;
using Oblatix.ManicTime.Client.Views;
using Oblatix.ManicTime.Common.Core;
using Oblatix.ManicTime.Plugins;
using Oblatix.ManicTime.Shared.AppSettings;
using Xunit;

public class ExchangeCalendarPageTests
{
	static AddExchangeCalendarSourceTimelineViewModel CreatePage(Office365Credentials credentials)
	{
		var page = new AddExchangeCalendarSourceTimelineViewModel(new TimelineFactory(), new TimelineEntityFactory(), credentials,
			new Office365Authentication(credentials), new Office365CalendarService(credentials), null, new GlobalAppSettings());
		// The page checks the login by itself after construction, so wait until it reports success
		// or an error.
		Assert.True(SpinWait.SpinUntil(() => page.IsAuthSuccess || page.Error != null, TimeSpan.FromSeconds(20)));
		return page;
	}

	[Fact]
	public void ThePageTestsTheSavedLoginAndShowsTheEditedTimeline()
	{
		using (var server = ExchangeCalendarTests.StartServer())
		{
			// The server accepts only this token, so "expired" below gets a 401 and the page shows
			// an error.
			server.AccessTokens.Add("token-1");

			var page = CreatePage(new Office365Credentials { LoginName = "ana@example.org", AccessToken = "token-1" });
			Assert.True(page.IsAuthSuccess, page.Error?.ToString());
			Assert.Null(page.Error);

			var credentials = new Office365Credentials { LoginName = "ana@example.org", AccessToken = "expired" };
			page = CreatePage(credentials);
			Assert.NotNull(page.Error);
			Assert.True(page.ConnectionStatusVisible);
			Assert.False(page.IsAuthSuccess);

			page.State = new TimelineEditorWizardState
			{
				EditedTimeline = new ExchangeCalendarTimeline { DisplayName = "Work", UpdateInterval = TimeSpan.FromMinutes(2), LoginName = "ana@example.org", AccessToken = "token-1" }
			};
			// The interval is shown in seconds: 2 minutes give "120".
			page.OnViewLoaded(false);
			Assert.Equal("Work", page.Title);
			Assert.Equal("120", page.UpdateInterval);
			// Loading an edited timeline leaves the page's credentials as they were.
			Assert.Equal("token-1", credentials.AccessToken);
		}
	}
}
