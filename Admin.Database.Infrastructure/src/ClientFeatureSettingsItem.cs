/*
 * Data contract of per-client feature settings, with on/off switches as nullable bools and four
 * control features as nullable UserType values. Every member is nullable, so a caller can leave
 * any single setting unset, which is distinct from false or from any UserType value.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ClientFeatureSettingsItem
    {
        [DataMember]
        public bool? EnableGuard { get; set; }

        [DataMember]
        public bool? EnableHttp { get; set; }

        [DataMember]
        public bool? EnableFirewall { get; set; }

        [DataMember]
        public UserType? ApplicationControl { get; set; }

        [DataMember]
        public UserType? DeviceControl { get; set; }

        [DataMember]
        public UserType? ContentControl { get; set; }

        [DataMember]
        public UserType? AccessControl { get; set; }

        [DataMember]
        public bool? EnableBackgroundScan { get; set; }
    }
}
