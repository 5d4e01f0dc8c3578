using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The exchange basic settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ExchangeBasicSettings
    {
        /// <summary>
        /// Gets or sets the DisableVsapi.
        /// </summary>
        [DataMember]
        public bool? DisableVsapi { get; set; }
        /// <summary>
        /// Gets or sets the EnableProActiveScan.
        /// </summary>
        [DataMember]
        public bool? EnableProActiveScan { get; set; }
    }
}
