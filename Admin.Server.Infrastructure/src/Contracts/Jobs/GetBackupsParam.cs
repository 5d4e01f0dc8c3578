/*
 * Request that identifies backups by a NetgroupId, an Id and an IsGroupJob flag, serialized in
 * alphabetical member order.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetBackupsParam
    {
        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public bool IsGroupJob { get; set; }
    }
}
