/*
 * Clean-up options, grouped as pairs of a nullable enabled flag and a nullable int interval, one
 * pair for each kind of data: logs, scan logs, quarantine files, protocol, patch files, report
 * history and clients.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class CleanUpSettings
    {
        [DataMember]
        public bool? DelLogEnabled { get; set; }
        [DataMember]
        public int? DelLogInterval { get; set; }
        [DataMember]
        public bool? DelScanLogEnabled { get; set; }
        /// <summary>
        /// DelQuarantineFilesEnabled is declared among the scan log members, while its interval
        /// comes last. DataContractSerializer orders members without an explicit Order
        /// alphabetically, so declaration order does not change the wire layout.
        /// </summary>
        [DataMember]
        public bool? DelQuarantineFilesEnabled { get; set; }
        [DataMember]
        public int? DelScanLogInterval { get; set; }
        [DataMember]
        public bool? DelProtocolEnabled { get; set; }
        [DataMember]
        public int? DelProtocolInterval { get; set; }
        [DataMember]
        public bool? DelPatchFilesEnabled { get; set; }
        [DataMember]
        public int? DelPatchFilesInterval { get; set; }
        [DataMember]
        public bool? DelReportHistoryEnabled { get; set; }
        [DataMember]
        public int? DelReportHistoryInterval { get; set; }
        [DataMember]
        public bool? DelClientsEnabled { get; set; }
        [DataMember]
        public int? DelClientsInterval { get; set; }
        [DataMember]
        public int? DelQuarantineFilesInterval { get; set; }
    }
}
