using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The get client feature settings result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetClientFeatureSettingsResult
    {
        /// <summary>
        /// Gets or sets the EnableGuard.
        /// </summary>
        [DataMember]
        public bool? EnableGuard { get; set; }
        /// <summary>
        /// Gets or sets the EnableFirewall.
        /// </summary>
        [DataMember]
        public bool? EnableFirewall { get; set; }
        /// <summary>
        /// Gets or sets the EnableHttp.
        /// </summary>
        [DataMember]
        public bool? EnableHttp { get; set; }
        /// <summary>
        /// Gets or sets the EnableBackgroundScan.
        /// </summary>
        [DataMember]
        public bool? EnableBackgroundScan { get; set; }
        /// <summary>
        /// Gets or sets the DeviceControl.
        /// </summary>
        [DataMember]
        public int DeviceControl { get; set; }
        /// <summary>
        /// Gets or sets the ContentControl.
        /// </summary>
        [DataMember]
        public int ContentControl { get; set; }
        /// <summary>
        /// Gets or sets the AccessControl.
        /// </summary>
        [DataMember]
        public int AccessControl { get; set; }
        /// <summary>
        /// Gets or sets the ApplicationControl.
        /// </summary>
        [DataMember]
        public int ApplicationControl { get; set; }
    }
}
