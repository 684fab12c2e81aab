using System;
using System.Linq;
using System.Net;
using ClientPlugins.Timelines.ExchangeCalendar.LegacyApi;
using Xunit;

// The tests share process-wide settings (the Exchange address, the certificate check, the Outlook
// profile), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExchangeCalendarTests
{
	static readonly DateTime Day = new DateTime(2026, 12, 14, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// A stand-in server with three appointments, two of them on Day, trusted by this test alone.
	/// </summary>
	internal static ExchangeServer StartServer()
	{
		var server = new ExchangeServer("ana@example.org", "secret");
		server.Calendar.Add(Tuple.Create("Planning", Day.AddHours(9), Day.AddHours(10)));
		server.Calendar.Add(Tuple.Create("Night shift", Day.AddHours(-2), Day.AddHours(1)));
		server.Calendar.Add(Tuple.Create("Tomorrow", Day.AddDays(1), Day.AddDays(1).AddHours(1)));
		ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => certificate.GetCertHashString() == server.Certificate.Thumbprint;
		ExchangeCalendarService.ServiceAddress = server.Address;
		return server;
	}

	[Fact]
	public void GetCalendarItemsReadsTheDefaultCalendarsRange()
	{
		using (StartServer())
		{
			var items = ExchangeCalendarService.GetCalendarItems("ana@example.org", "secret", Day, Day.AddDays(1)).ToList();
			Assert.Equal(new[] { "Night shift", "Planning" }, items.Select(i => i.Subject));
			Assert.Equal(Day.AddHours(9), items[1].Start.ToUniversalTime());
			Assert.Equal(Day.AddHours(10), items[1].End.ToUniversalTime());

			Assert.ThrowsAny<Exception>(() => ExchangeCalendarService.GetCalendarItems("ana@example.org", "wrong", Day, Day.AddDays(1)));
			var error = Assert.ThrowsAny<Exception>(() => ExchangeCalendarService.GetCalendarItems("ana@example.org", "secret", Day, Day.AddDays(-1)));
			Assert.Contains("ErrorCalendarEndDateIsEarlierThanStartDate", error.Message);
		}
	}
}
