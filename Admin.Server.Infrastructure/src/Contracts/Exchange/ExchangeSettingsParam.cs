using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The exchange settings param.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ExchangeSettingsParam
    {
        /// <summary>
        /// Gets or sets the ProxySettings.
        /// </summary>
        [DataMember]
        public ProxySettings ProxySettings { get; set; }
        /// <summary>
        /// Gets or sets the ScanParam.
        /// </summary>
        [DataMember]
        public ScanParam ScanParam { get; set; }
        /// <summary>
        /// Gets or sets the ExchangeBasicSettingsParam.
        /// </summary>
        [DataMember]
        public ExchangeBasicSettings ExchangeBasicSettingsParam { get; set; }
        /// <summary>
        /// Gets or sets the OnAccessLowerAgeLimit.
        /// </summary>
        [DataMember]
        public int? OnAccessLowerAgeLimit { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateSigs.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateSigs { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateProgramData.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateProgramData { get; set; }
    }
}
