/*
 * Pairs a netgroup identifier with a ClientFeatureSettingsItem so that both travel as one
 * serializable request.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ClientFeatureSettingsParam
    {
        [DataMember]
        public IDParam NetgroupID { get; set; }

        [DataMember]
        public ClientFeatureSettingsItem Settings { get; set; }
    }
}
