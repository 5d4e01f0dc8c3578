/*
 * Data contract for one server log entry together with the tenant it belongs to. The constructor
 * sets strings to empty, the date to DateTimeEx.MinValue, the log type to None and the source to
 * General, so a new item starts with no null strings.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServerlog;
using EndPointState = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServerlog.State;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog
{
    [DataContract]
    public class ServerLogItem
    {
        private IDParam? _idParam;

        public ServerLogItem()
        {
            MachineName = string.Empty;
            ServerName = string.Empty;
            Date = DateTimeEx.MinValue;
            LogType = LogType.None;
            Message = string.Empty;
            Source = Source.General;
        }

        /// <summary>
        /// Built from ServerName and ID on first read and cached in _idParam. Later changes to
        /// either property do not update it. Kept out of both XML and data contract serialization.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;

        [DataMember] public string MachineName { get; set; }

        [DataMember] public int ID { get; set; }

        [DataMember] public string ServerName { get; set; }

        [DataMember] public bool IsRead { get; set; }

        [DataMember] public EndPointState State { get; set; }

        [DataMember] public DateTime Date { get; set; }

        [DataMember] public LogType LogType { get; set; }

        [DataMember] public string Message { get; set; }

        [DataMember] public Source Source { get; set; }

        [DataMember] public TenantItem Tenant { get; set; }
    }
}
