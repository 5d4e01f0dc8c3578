/*
 * License usage of one tenant on a server: agent counts per kind, the customer identifier, a
 * timestamp and the server name. Convert copies the server-side TenantLicenseInfo field by field
 * and adds the server name passed in. TotalCount sums the six counts on each read.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using TenantLicenseInfoRes = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.TenantLicenseInfo;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public sealed class TenantLicenseInfo
    {
        #region [ Properties ]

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

        /// <summary>
        /// Not a DataMember, so it is recomputed rather than serialized. Example: 10 desktop, 2
        /// mobile and 1 Exchange agent with the rest zero give 13.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return
                    DesktopAgentsCount +
                    MobileAgentsCount +
                    LinuxWebGatewayCount +
                    LinuxEmailGatewayCount +
                    LinuxSambaClientsCount +
                    ExchangeAgentsCount;
            }
        }

        [DataMember]
        public string CustomerIdentifier
        {
            get;
            set;
        }

        /// <summary>
        /// Convert copies the server value unchanged, including its DateTime Kind.
        /// </summary>
        [DataMember]
        public DateTime UtcDateTime
        {
            get;
            set;
        }

        [DataMember]
        public string ServerName
        {
            get;
            set;
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// value must not be null. The server name comes from the caller, not from value.
        /// </summary>
        public static TenantLicenseInfo Convert(TenantLicenseInfoRes value, string serverName)
        {
            return new TenantLicenseInfo
            {
                CustomerIdentifier = value.CustomerIdentifier,
                DesktopAgentsCount = value.DesktopAgentsCount,
                ExchangeAgentsCount = value.ExchangeAgentsCount,
                LinuxEmailGatewayCount = value.LinuxEmailGatewayCount,
                LinuxSambaClientsCount = value.LinuxSambaClientsCount,
                LinuxWebGatewayCount = value.LinuxWebGatewayCount,
                MobileAgentsCount = value.MobileAgentsCount,
                UtcDateTime = value.UtcDateTime,
                ServerName = serverName
            };
        }

        #endregion
    }
   
}
