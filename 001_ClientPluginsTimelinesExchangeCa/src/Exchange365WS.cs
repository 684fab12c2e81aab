// The Exchange Web Services reference, in the form svcutil generates it, with only the types and
// members that the calendar calls use and that their responses need to be read.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml.Serialization;

namespace Exchange365WS
{
	/// <summary>
	/// Request and response bodies belong to the Messages namespace. Headers, item types and the
	/// response class belong to Types.
	/// </summary>
	internal static class Ews
	{
		public const string Messages = "http://schemas.microsoft.com/exchange/services/2006/messages";
		public const string Types = "http://schemas.microsoft.com/exchange/services/2006/types";
	}

	/// <summary>
	/// ConfigurationName names the contract for configuration files. The client below takes its
	/// binding and address from its constructor instead.
	/// </summary>
	[ServiceContract(Namespace = Ews.Messages, ConfigurationName = "Exchange365WS.ExchangeServicePortType")]
	public interface ExchangeServicePortType
	{
		/// <summary>
		/// ReplyAction "*" accepts a reply whatever its action header. XmlSerializerFormat is
		/// needed because these types carry XmlSerializer attributes, not data contracts.
		/// </summary>
		[OperationContract(Action = Ews.Messages + "/FindItem", ReplyAction = "*")]
		[XmlSerializerFormat(SupportFaults = true)]
		FindItemResponse FindItem(FindItemRequest request);
	}

	public class ExchangeServicePortTypeClient : ClientBase<ExchangeServicePortType>, ExchangeServicePortType
	{
		public ExchangeServicePortTypeClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
		{
		}

		public FindItemResponse FindItem(FindItemRequest request)
		{
			return Channel.FindItem(request);
		}
	}

	/// <summary>
	/// Unwrapped, so the FindItem element sits directly under the SOAP Body.
	/// </summary>
	[MessageContract(IsWrapped = false)]
	public class FindItemRequest
	{
		[MessageHeader(Namespace = Ews.Types)]
		public ExchangeImpersonationType ExchangeImpersonation;

		[MessageHeader(Namespace = Ews.Types)]
		public MailboxCultureType MailboxCulture;

		[MessageHeader(Namespace = Ews.Types)]
		public RequestServerVersion RequestVersion;

		[MessageHeader(Namespace = Ews.Types)]
		public TimeZoneContextType TimeZoneContext;

		[MessageHeader(Namespace = Ews.Types)]
		public DateTimePrecisionType DateTimePrecision;

		[MessageHeader(Namespace = Ews.Types)]
		public ManagementRoleType ManagementRole;

		[MessageBodyMember(Namespace = Ews.Messages, Order = 0)]
		[XmlElement(Namespace = Ews.Messages)]
		public FindItemType FindItem;

		public FindItemRequest()
		{
		}

		public FindItemRequest(ExchangeImpersonationType ExchangeImpersonation, MailboxCultureType MailboxCulture, RequestServerVersion RequestVersion,
			TimeZoneContextType TimeZoneContext, DateTimePrecisionType DateTimePrecision, ManagementRoleType ManagementRole, FindItemType FindItem)
		{
			this.ExchangeImpersonation = ExchangeImpersonation;
			this.MailboxCulture = MailboxCulture;
			this.RequestVersion = RequestVersion;
			this.TimeZoneContext = TimeZoneContext;
			this.DateTimePrecision = DateTimePrecision;
			this.ManagementRole = ManagementRole;
			this.FindItem = FindItem;
		}
	}

	[MessageContract(IsWrapped = false)]
	public class FindItemResponse
	{
		/// <summary>
		/// The field can't be named FindItemResponse, because C# forbids a member named like its
		/// enclosing type. The element name restores it.
		/// </summary>
		[MessageBodyMember(Name = "FindItemResponse", Namespace = Ews.Messages, Order = 0)]
		[XmlElement("FindItemResponse", Namespace = Ews.Messages)]
		public FindItemResponseType FindItemResponse1;
	}

	/// <summary>
	/// With no members, a set instance serializes as an empty header element.
	/// </summary>
	[XmlType(Namespace = Ews.Types)]
	public class ExchangeImpersonationType
	{
	}

	[XmlType(Namespace = Ews.Types)]
	public class MailboxCultureType
	{
	}

	[XmlType(AnonymousType = true, Namespace = Ews.Types)]
	public class RequestServerVersion
	{
	}

	[XmlType(Namespace = Ews.Types)]
	public class TimeZoneContextType
	{
	}

	[XmlType(Namespace = Ews.Types)]
	public class ManagementRoleType
	{
	}

	[XmlType(Namespace = Ews.Types)]
	public enum DateTimePrecisionType
	{
		Default,
		Seconds,
		Milliseconds
	}

	[XmlType(Namespace = Ews.Messages)]
	public class FindItemType
	{
		public ItemResponseShapeType ItemShape;

		/// <summary>
		/// Only a CalendarViewType may be assigned here. XmlSerializer refuses any other type when
		/// it writes the request.
		/// </summary>
		[XmlElement("CalendarView", typeof(CalendarViewType))]
		public object Item;

		[XmlArrayItem("DistinguishedFolderId", typeof(DistinguishedFolderIdType), Namespace = Ews.Types, IsNullable = false)]
		public BaseFolderIdType[] ParentFolderIds;

		/// <summary>
		/// There is no Specified partner, so Traversal is always written, as Shallow when left
		/// unset.
		/// </summary>
		[XmlAttribute]
		public ItemQueryTraversalType Traversal;
	}

	[XmlType(Namespace = Ews.Types)]
	public class ItemResponseShapeType
	{
		public DefaultShapeNamesType BaseShape;
	}

	[XmlType(Namespace = Ews.Types)]
	public enum DefaultShapeNamesType
	{
		IdOnly,
		Default,
		AllProperties
	}

	[XmlType(Namespace = Ews.Types)]
	public enum ItemQueryTraversalType
	{
		Shallow,
		SoftDeleted,
		Associated
	}

	[XmlType(Namespace = Ews.Types)]
	public class CalendarViewType
	{
		[XmlAttribute]
		public int MaxEntriesReturned;

		/// <summary>
		/// XmlSerializer writes MaxEntriesReturned only while this is true. Setting the count alone
		/// sends nothing.
		/// </summary>
		[XmlIgnore]
		public bool MaxEntriesReturnedSpecified;

		/// <summary>
		/// The dates are always written, with an offset that follows DateTime.Kind: Utc gives "Z",
		/// Local gives the local offset, and Unspecified gives none.
		/// </summary>
		[XmlAttribute]
		public DateTime StartDate;

		[XmlAttribute]
		public DateTime EndDate;
	}

	/// <summary>
	/// Without XmlInclude, a DistinguishedFolderIdType held in a BaseFolderIdType array could not
	/// be serialized.
	/// </summary>
	[XmlInclude(typeof(DistinguishedFolderIdType))]
	[XmlType(Namespace = Ews.Types)]
	public abstract class BaseFolderIdType
	{
	}

	[XmlType(Namespace = Ews.Types)]
	public class DistinguishedFolderIdType : BaseFolderIdType
	{
		[XmlAttribute]
		public DistinguishedFolderIdNameType Id;
	}

	[XmlType(Namespace = Ews.Types)]
	public enum DistinguishedFolderIdNameType
	{
		/// <summary>
		/// Lower case on purpose: XmlSerializer writes the enum name as it stands, and the schema
		/// value is "calendar".
		/// </summary>
		calendar
	}

	[XmlType(Namespace = Ews.Messages)]
	public class FindItemResponseType
	{
		public ArrayOfResponseMessagesType ResponseMessages;
	}

	[XmlType(Namespace = Ews.Messages)]
	public class ArrayOfResponseMessagesType
	{
		/// <summary>
		/// Only FindItemResponseMessage elements are read. XmlSerializer skips other elements.
		/// </summary>
		[XmlElement("FindItemResponseMessage", typeof(FindItemResponseMessageType))]
		public ResponseMessageType[] Items;
	}

	[XmlInclude(typeof(FindItemResponseMessageType))]
	[XmlType(Namespace = Ews.Messages)]
	public class ResponseMessageType
	{
		public string MessageText;

		/// <summary>
		/// The schema's ResponseCodeType, kept as its text.
		/// </summary>
		public string ResponseCode;

		/// <summary>
		/// A missing attribute leaves this at Success, the enum's zero value.
		/// </summary>
		[XmlAttribute]
		public ResponseClassType ResponseClass;
	}

	[XmlType(Namespace = Ews.Types)]
	public enum ResponseClassType
	{
		Success,
		Warning,
		Error
	}

	[XmlType(Namespace = Ews.Messages)]
	public class FindItemResponseMessageType : ResponseMessageType
	{
		public FindItemParentType RootFolder;
	}

	[XmlType(Namespace = Ews.Types)]
	public class FindItemParentType
	{
		[XmlElement("Items", typeof(ArrayOfRealItemsType))]
		public ArrayOfRealItemsType Item;
	}

	[XmlType(Namespace = Ews.Types)]
	public class ArrayOfRealItemsType
	{
		/// <summary>
		/// Plain Item elements arrive as ItemType and CalendarItem elements as CalendarItemType, so
		/// readers must check the type before casting.
		/// </summary>
		[XmlElement("Item", typeof(ItemType))]
		[XmlElement("CalendarItem", typeof(CalendarItemType))]
		public ItemType[] Items;
	}

	[XmlInclude(typeof(CalendarItemType))]
	[XmlType(Namespace = Ews.Types)]
	public class ItemType
	{
		public string Subject;
	}

	[XmlType(Namespace = Ews.Types)]
	public class CalendarItemType : ItemType
	{
		public DateTime Start;

		[XmlIgnore]
		public bool StartSpecified;

		public DateTime End;

		[XmlIgnore]
		public bool EndSpecified;
	}
}
