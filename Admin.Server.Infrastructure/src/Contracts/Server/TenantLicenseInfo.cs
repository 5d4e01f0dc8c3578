/*
 * License usage counts for each kind of agent and gateway, with a customer identifier and a
 * timestamp.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class TenantLicenseInfo
    {
        [DataMember]
        public int DesktopAgentsCount { get; set; }
        [DataMember]
        public int ExchangeAgentsCount { get; set; }
        [DataMember]
        public int LinuxEmailGatewayCount { get; set; }
        [DataMember]
        public int LinuxSambaClientsCount { get; set; }
        [DataMember]
        public int LinuxWebGatewayCount { get; set; }
        [DataMember]
        public int MobileAgentsCount { get; set; }

        [DataMember]
        public string CustomerIdentifier { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so a missing value deserializes as DateTime.MinValue; this
        /// contract does not fix its Kind either.
        /// </summary>
        [DataMember]
        public DateTime UtcDateTime { get; set; }
    }
}
