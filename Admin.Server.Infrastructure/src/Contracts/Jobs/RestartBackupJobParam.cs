/*
 * Request naming the jobs to restart by Id and whether the restart is a full backup; an omitted
 * Ids list deserializes as null, not empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class RestartBackupJobParam
    {
        [DataMember]
        public List<int> Ids { get; set; }

        [DataMember]
        public bool IsFullBackup { get; set; }
    }
}
