/*
 * Serializable license summary for one server, built from the server's GetLicenseInfoResult
 * contract through Convert, with the per-tenant details converted at the same time.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public int? LicenseCount { get; set; }

        [DataMember]
        public int? MaxLicenses { get; set; }

        [DataMember]
        public DateTime? ExpirationDate { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public bool ShowAllClientTypes { get; set; }

        [DataMember]
        public TenantLicenseInfo[] TenantLicenseInfos { get; set; }

        /// <summary>
        /// The caller supplies the server name, and it is stamped both on the summary and on every
        /// tenant entry.
        /// </summary>
        public static LicenseInfo Convert(Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server.GetLicenseInfoResult value, string serverName)
        {
            // IsAllClientTypesVisible is carried over as ShowAllClientTypes; TenantLicenseInfos
            // must be non-null, since Select throws ArgumentNullException on null, and ToArray
            // places the converted tenant entries in a new array.
            return new LicenseInfo
            {
                ExpirationDate = value.ExpirationDate,
                ServerName = serverName,
                Guid = value.Guid,
                LicenseCount = value.LicenseCount,
                MaxLicenses = value.MaxLicenses,
                ShowAllClientTypes = value.IsAllClientTypesVisible,
                TenantLicenseInfos = value.TenantLicenseInfos.Select(l => TenantLicenseInfo.Convert(l, serverName)).ToArray()
            };
        }
    }
}
