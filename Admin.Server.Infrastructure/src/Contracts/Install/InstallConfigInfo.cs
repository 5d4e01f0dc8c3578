/*
 * Wraps an InstallConfig together with typed enum values from the TabInstallinfo and TabNetgroup
 * model classes. The using static directives bring those classes' nested types into scope
 * unqualified.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class InstallConfigInfo
    {
        [DataMember]
        public AdditionalFeatures AdditionalFeatures { get; set; }

        [DataMember]
        public InstallConfig InstallConfig { get; set; }

        /// <summary>
        /// Only this enum member is nullable, so it can be omitted; the other two always carry a
        /// value, their default when unset.
        /// </summary>
        [DataMember]
        public InstallType? InstallInfoType { get; set; }

        [DataMember]
        public NetgroupType NetgroupType { get; set; }
    }
}
