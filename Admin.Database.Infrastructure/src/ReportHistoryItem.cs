/*
 * Identifies one stored report run by id, date and server name. Convert fills it from a server
 * result and takes the server name as a separate argument. IDParam combines server name and id; it
 * is built once on first read, cached, and not serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportdocumentconfig;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ReportHistoryItem
    {
        #region [ Properties ]

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public int ID { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam => _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
        private IDParam? _idParam;

        [DataMember]
        public string ServerName { get; set; }

        #endregion


        #region [ Methods ]

        public static ReportHistoryItem Convert(ReportHistoryResult source, string serverName)
        {
            return new ReportHistoryItem
            {
                ID = source.ReportHistoryId,
                Date = source.Date,
                ServerName = serverName
            };
        }

        #endregion
    }
}
