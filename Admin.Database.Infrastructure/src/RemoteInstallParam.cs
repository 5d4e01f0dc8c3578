/*
 * Data contract collecting everything a remote install request sends in one object. It holds the
 * account, capabilities, language code, target netgroup ids, a free-form parameter string, install
 * type, extra features and an optional remote scan server and host address.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabInstallinfo;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class RemoteInstallParam
    {
        #region [ Properties ]

        [DataMember] 
        public AccountParam Account { get; set; }

        [DataMember]
        public Capabilities Capabilities { get; set; }

        [DataMember] 
        public string LanguageCode { get; set; }

        [DataMember] 
        public IDsParam NetgroupIds { get; set; }

        [DataMember]
        public string Param { get; set; }

        [DataMember] 
        public InstallType InstallType { get; set; }

        [DataMember]
        public AdditionalFeatures Features { get; set; }

        /// <summary>
        /// Nullable, so a request with no remote scan server selected stays distinct from any id.
        /// </summary>
        [DataMember]
        public int? SelectedRemoteScanServerId { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }

        #endregion
    }

}
