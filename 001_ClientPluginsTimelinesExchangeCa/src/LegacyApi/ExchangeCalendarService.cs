/*
 * Fetches calendar appointments in a date range from an Exchange Web Services endpoint over SOAP.
 * GetCalendarItems builds an HTTPS binding with basic credentials against the static
 * ServiceAddress and wraps the range in a calendar view capped at 100 entries. FindCalendarItems
 * then runs a shallow FindItem on the calendar folder and turns the first response message into
 * calendar items. Any failure reaches the caller as an exception after the client is aborted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Exchange365WS;

namespace ClientPlugins.Timelines.ExchangeCalendar.LegacyApi
{
    public class ExchangeCalendarService
    {
        /// <summary>
        /// The Exchange Web Services endpoint that every call uses; a caller may point it at
        /// another server.
        /// </summary>
        public static Uri ServiceAddress = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");

        public static IEnumerable<Exchange365WS.CalendarItemType> GetCalendarItems(
           string username,
           string password,
           DateTime from,
           DateTime to)
        {
            var basicHttpBinding = new BasicHttpBinding();
            // Transport mode carries the SOAP messages over HTTPS, and Basic sends the user name
            // and password set below in the HTTP Authorization header.
            basicHttpBinding.Security.Mode = BasicHttpSecurityMode.Transport;
            basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;

            var endpoint = new EndpointAddress(ServiceAddress);
            var client = new ExchangeServicePortTypeClient(basicHttpBinding, endpoint);

            client.ClientCredentials.UserName.UserName = username;
            client.ClientCredentials.UserName.Password = password;

            // MaxEntriesReturnedSpecified must be true for the serializer to emit the cap, so the
            // server returns at most 100 appointments for the range.
            var request = new CalendarViewType()
            {
                // set the datetime range to return calendar appointments
                StartDate = from,
                EndDate = to,
                MaxEntriesReturned = 100,
                MaxEntriesReturnedSpecified = true
            };

            // The client is closed after the call, or aborted when the call fails, so no channel
            // stays open between refreshes.
            try
            {
                var items = FindCalendarItems(client, request);
                client.Close();
                return items;
            }
            catch
            {
                client.Abort();
                throw;
            }
        }

        internal static IEnumerable<Exchange365WS.CalendarItemType> FindCalendarItems(
            Exchange365WS.ExchangeServicePortTypeClient client,
            Exchange365WS.CalendarViewType view)
        {
            var request = new Exchange365WS.FindItemType();
            // ParentFolderIds is typed as the base folder-id array, so the single element is cast
            // back below to set its calendar Id.
            request.ParentFolderIds = new Exchange365WS.BaseFolderIdType[]
            {
                new Exchange365WS.DistinguishedFolderIdType()
            };

            ((DistinguishedFolderIdType)request.ParentFolderIds[0]).Id = DistinguishedFolderIdNameType.calendar;

            request.Traversal = Exchange365WS.ItemQueryTraversalType.Shallow;

            var itemProperties = new Exchange365WS.ItemResponseShapeType();
            itemProperties.BaseShape = Exchange365WS.DefaultShapeNamesType.AllProperties;

            request.ItemShape = itemProperties;
            request.Item = view;

            var result = client.FindItem(
                new FindItemRequest(null, null, null, null, DateTimePrecisionType.Default, null,
                    request));
            // Only the first response message is checked, matching the single folder requested;
            // any class other than Success, warnings included, becomes an exception carrying the
            // server's code and text.
            if (result.FindItemResponse1.ResponseMessages.Items[0].ResponseClass !=
                Exchange365WS.ResponseClassType.Success)
            {
                throw new Exception(
                    $"Exchange365 failed to process Calender Items. Status {result.FindItemResponse1.ResponseMessages.Items[0].ResponseCode} - {result.FindItemResponse1.ResponseMessages.Items[0].MessageText}");
            }

            var arrayOfRealItemsType =
                ((Exchange365WS.FindItemResponseMessageType)result.FindItemResponse1.ResponseMessages.Items[0])
                .RootFolder.Item;

            // A range with no appointments yields a null Items array, which is returned here as an
            // empty sequence instead.
            if (arrayOfRealItemsType.Items == null)
            {
                return new Exchange365WS.CalendarItemType[0];
            }

            // Cast is lazy over the array already received, so it still works after the client is
            // closed, and a non-calendar item throws only when the caller enumerates.
            return arrayOfRealItemsType.Items.Cast<Exchange365WS.CalendarItemType>();
        }
    }
}
