/*
 * License summary: an optional expiry date, the license count and maximum, a GUID string, a flag
 * for client type visibility, and an array of TenantLicenseInfo entries.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class GetLicenseInfoResult
    {
        /// <summary>
        /// A DateTime has no Kind fixed by this contract, so whether the value is UTC or local is
        /// up to the producer.
        /// </summary>
        [DataMember]
        public DateTime? ExpirationDate { get; set; }
        [DataMember]
        public string Guid { get; set; }
        [DataMember]
        public int? LicenseCount { get; set; }
        [DataMember]
        public int? MaxLicenses { get; set; }
        [DataMember]
        public bool IsAllClientTypesVisible { get; set; }

        [DataMember]
        public TenantLicenseInfo[] TenantLicenseInfos { get; set; }
    }
}
