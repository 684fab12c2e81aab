using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using ClientPlugins.Timelines.ExchangeCalendar.LegacyApi;
using Exchange365WS;

namespace ClientPlugins.Timelines.ExchangeCalendar
{
    public class Office365CalendarService
    {
        private readonly Office365Credentials _credentials;

        public Office365CalendarService(Office365Credentials credentials)
        {
            _credentials = credentials;
        }

        /// <summary>
        /// Reads the default calendar's appointments in the range from the legacy call's address,
        /// with the credentials' access token; at most maxEntries of them, or 100 when it is null.
        /// </summary>
        public Task<IEnumerable<CalendarItemType>> GetCalendarItems(DateTime from, DateTime to, int? maxEntries)
        {
            // The WCF call blocks, so it runs on a pool thread.
            return Task.Run(() =>
            {
                // One client per call. Transport mode requires an https address and rejects http.
                var client = new ExchangeServicePortTypeClient(
                    new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(ExchangeCalendarService.ServiceAddress));
                try
                {
                    // The scope is thread-bound and gives OperationContext.Current, whose outgoing
                    // HTTP properties apply to the call below. It must stay open across that call.
                    using (new OperationContextScope(client.InnerChannel))
                    {
                        var httpRequest = new HttpRequestMessageProperty();
                        // A null token still sends "Bearer ".
                        httpRequest.Headers[HttpRequestHeader.Authorization] = "Bearer " + _credentials.AccessToken;
                        OperationContext.Current.OutgoingMessageProperties[HttpRequestMessageProperty.Name] = httpRequest;

                        var items = ExchangeCalendarService.FindCalendarItems(client, new CalendarViewType
                        {
                            StartDate = from,
                            EndDate = to,
                            MaxEntriesReturned = maxEntries ?? 100,
                            MaxEntriesReturnedSpecified = true
                        });
                        // On failure the client is aborted instead, since Close on a faulted
                        // channel throws.
                        client.Close();
                        return items;
                    }
                }
                catch
                {
                    client.Abort();
                    throw;
                }
            });
        }
    }
}
