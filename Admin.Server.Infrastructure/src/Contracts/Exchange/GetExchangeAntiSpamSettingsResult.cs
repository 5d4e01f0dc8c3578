using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The get exchange anti spam settings result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class GetExchangeAntiSpamSettingsResult
    {
        /// <summary>
        /// Gets or sets the Settings.
        /// </summary>
        [DataMember]
        public ExchangeAntiSpamSettings Settings { get; set; }
        /// <summary>
        /// Gets or sets the ConflictSettings.
        /// </summary>
        [DataMember]
        public ExchangeAntiSpamConflictSettings ConflictSettings { get; set; }
        /// <summary>
        /// Gets or sets the ConflictingClients.
        /// </summary>
        [DataMember]
        public List<DiffNetgroupItem> ConflictingClients { get; set; }
    }
}
