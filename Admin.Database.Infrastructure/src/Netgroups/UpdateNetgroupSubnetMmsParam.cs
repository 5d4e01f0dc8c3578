/*
 * Request data that links a set of netgroups to a server netgroup given by its id.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    [DataContract]
    public class UpdateNetgroupSubnetMmsParam
    {
        [DataMember]
        public IDsParamElem NetgroupIDs { get; set; }

        [DataMember]
        public int ServerNetgroupID { get; set; }
    }
}
