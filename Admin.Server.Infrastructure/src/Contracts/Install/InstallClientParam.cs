using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    /// <summary>
    /// The install client param.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class InstallClientParam
    {
        /// <summary>
        /// Gets or sets the AdditionalFeatures.
        /// </summary>
        [DataMember]
        public int AdditionalFeatures { get; set; }
        /// <summary>
        /// Gets or sets the LanguageCode.
        /// </summary>
        [DataMember]
        public string LanguageCode { get; set; }
        /// <summary>
        /// Gets or sets the NetgroupIds.
        /// </summary>
        [DataMember]
        public List<int> NetgroupIds { get; set; }
        /// <summary>
        /// Gets or sets the Password.
        /// </summary>
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [DataMember]
        public int Type { get; set; }
        /// <summary>
        /// Gets or sets the UserName.
        /// </summary>
        [DataMember]
        public string UserName { get; set; }
        /// <summary>
        /// Gets or sets the Capabilities.
        /// </summary>
        [DataMember]
        public int Capabilities { get; set; }
        /// <summary>
        /// Gets or sets the RemoteServerId.
        /// </summary>
        [DataMember]
        public long? RemoteServerId { get; set; }
        /// <summary>
        /// Gets or sets the SelectedHostAddress.
        /// </summary>
        [DataMember]
        public string SelectedHostAddress { get; set; }
    }
}
