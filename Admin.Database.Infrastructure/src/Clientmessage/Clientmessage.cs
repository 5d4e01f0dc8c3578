/*
 * Defines the serializable shapes for client messages: a single message with its sender, report
 * link, read flag, date, type and tenant; the values for creating a message; and a paged, filtered
 * query with its result page and total count. ClientMessageItem also derives an IDParam key from
 * ServerName and ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientmessage;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage
{
    [DataContract]
    public sealed class ClientMessageItem
    {
        /// <summary>
        /// Caches the key built by IDParam. It stays null until the property is first read and is
        /// excluded from serialization along with the property.
        /// </summary>
        private IDParam? _idParam;
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                // Builds the key from ServerName and ID on first access only. Later changes to
                // either property do not change the cached key. For example, reading IDParam with
                // ID 5 and then setting ID to 6 still returns the key for 5.
                return this._idParam ?? (this._idParam = new IDParam(this.ServerName, this.ID)).Value;
            }
        }
        [DataMember]
        public string? MachineName { get; set; }
        [DataMember]
        public string? Comment { get; set; }
        [DataMember]
        public int ID { get; set; }
        [DataMember]
        public string? ServerName { get; set; }
        [DataMember]
        public string? UserName { get; set; }
        [DataMember]
        public int? ReportID { get; set; }
        [DataMember]
        public string? Message { get; set; }
        [DataMember]
        public bool? IsMessageRead { get; set; }
        [DataMember]
        public DateTime? MessageDate { get; set; }
        [DataMember]
        public MessageType Type { get; set; }
        [DataMember]
        public long? TenantId { get; set; }
    }
    [DataContract]
    public sealed class ClientMessageParam
    {
        [DataMember]
        public string? Message { get; set; }
        [DataMember]
        public string? Username { get; set; }
        [DataMember]
        public int? ReportId { get; set; }
        [DataMember]
        public MessageType Type { get; set; }
        /// <summary>
        /// Has no parameterless constructor, so code that needs one cannot create this type
        /// directly.
        /// </summary>
        public ClientMessageParam(string message,
                                string username,
                                int? reportId,
                                MessageType type)
        {
            this.Message = message;
            this.Username = username;
            this.ReportId = reportId;
            this.Type = type;
        }
    }
    [DataContract]
    public sealed class GetClientMessagesParam
    {
        /// <summary>
        /// Holds the group filter for the query. PageSize is nullable while PageIndex is not, so a
        /// page index is always sent even when no page size is set.
        /// </summary>
        [DataMember]
        public IDsParam? NetgroupIds { get; set; }
        [DataMember]
        public int? PageSize { get; set; }
        [DataMember]
        public int PageIndex { get; set; }
        [DataMember]
        public bool ShowOnlyReadMessages { get; set; }
        [DataMember]
        public bool ShowOnlyUnreadMessages { get; set; }
    }
    [DataContract]
    public sealed class GetClientMessagesResult
    {
        /// <summary>
        /// Gives the count of all matching messages, which can be larger than the number of Items
        /// in the current page.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
        [DataMember]
        public List<ClientMessageItem>? Items { get; set; }
    }
}
