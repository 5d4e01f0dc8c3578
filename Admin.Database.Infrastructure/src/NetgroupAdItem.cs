/*
 * Holds a netgroup's Active Directory link settings as a data contract: the AD server, domain and
 * assignment root group, remote account name and password, install language, and whether clients
 * are set up automatically.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class NetgroupAdItem
    {
        [DataMember]
        public IDParam ID { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public bool AutoClientSetup { get; set; }

        [DataMember]
        public string AdServer { get; set; }

        [DataMember]
        public string AdDomain { get; set; }

        [DataMember]
        public string RemoteUsername { get; set; }

        [DataMember]
        public string RemotePassword { get; set; }

        [DataMember]
        public string InstallLanguageCode { get; set; }

        [DataMember]
        public string AdAssignmentRootGroupName { get; set; }
    }
}
