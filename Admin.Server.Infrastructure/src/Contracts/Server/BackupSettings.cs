/*
 * Backup configuration: the folder list, warning and error quota values for server and client, and
 * the backup password as a plain string.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class BackupSettings
    {
        [DataMember]
        public List<BackupFolderItem> BackupFolder { get; set; }
        /// <summary>
        /// The quotas are nullable ints with no unit or order enforced here, so a warn value above
        /// its error value is not rejected.
        /// </summary>
        [DataMember]
        public int? ServerQuotaWarn { get; set; }
        [DataMember]
        public int? ServerQuotaError { get; set; }
        [DataMember]
        public int? ClientQuotaError { get; set; }
        [DataMember]
        public int? ClientQuotaWarn { get; set; }
        [DataMember]
        public string BackupPass { get; set; }
    }
}
