/*
 * Serializable import request. It carries the file content as raw bytes, the kind of import, the
 * target server and netgroup, and whether to apply the import recursively.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ImportParam
    {
        [DataMember]
        public ImportType ImportType { get; set; }

        [DataMember]
        public byte[] File { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public bool ApplyRecursive { get; set; }
    }
}
