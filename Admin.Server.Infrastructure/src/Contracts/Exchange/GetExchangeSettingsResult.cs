using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The get exchange settings result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetExchangeSettingsResult
    {
        /// <summary>
        /// Gets or sets the AutoUpdateProgramData.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateProgramData { get; set; }
        /// <summary>
        /// Gets or sets the AutoUpdateSigs.
        /// </summary>
        [DataMember]
        public bool? AutoUpdateSigs { get; set; }
        /// <summary>
        /// Gets or sets the Basic.
        /// </summary>
        [DataMember]
        public ExchangeBasicSettings Basic { get; set; }
        /// <summary>
        /// Gets or sets the IsCloseGap.
        /// </summary>
        [DataMember]
        public bool IsCloseGap { get; set; }
        /// <summary>
        /// Gets or sets the OnAccessLowerAgeLimit.
        /// </summary>
        [DataMember]
        public int? OnAccessLowerAgeLimit { get; set; }
        /// <summary>
        /// Gets or sets the Proxy.
        /// </summary>
        [DataMember]
        public ProxySettings Proxy { get; set; }
        /// <summary>
        /// Gets or sets the ScanParam.
        /// </summary>
        [DataMember]
        public ScanParam ScanParam { get; set; }
        /// <summary>
        /// Gets or sets the ConflictSettings.
        /// </summary>
        [DataMember]
        public ExchangeConflictSettings ConflictSettings { get; set; }
        /// <summary>
        /// Gets or sets the ConflictClients.
        /// </summary>
        [DataMember]
        public List<DiffNetgroupItem> ConflictClients { get; set; }
    }
}
