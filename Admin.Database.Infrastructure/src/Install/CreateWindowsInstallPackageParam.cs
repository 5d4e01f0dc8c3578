/*
 * Carries the settings for building a Windows install package, including default group names,
 * language and trust period, and maps them onto the server-side contract of the same name. Convert
 * builds a fresh contract object, copies the fields across and stores the Type enum as its integer
 * value in WindowsInstallPackageType, so both sides depend on the same enum numbering.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    [DataContract]
    public sealed class CreateWindowsInstallPackageParam
    {
        [DataMember]
        public string DefaultGroup { get; set; }

        [DataMember]
        public string LocalizedDefaultGroup { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int TrustPeriodDays { get; set; }

        [DataMember]
        public int? SelectedRemoteScanServerId { get; set; }

        [DataMember]
        public WindowsInstallPackageType Type { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }

        /// <summary>
        /// The nullable remote scan server id and tenant id are passed through unchanged, null
        /// included, and the string fields are handed over as the same references.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install.CreateWindowsInstallPackageParam Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.Install.CreateWindowsInstallPackageParam()
            {
                DefaultGroup = DefaultGroup,
                LocalizedDefaultGroup = LocalizedDefaultGroup,
                Language = Language,
                TrustPeriodDays = TrustPeriodDays,
                WindowsInstallPackageType = (int)Type,
                SelectedRemoteScanServerId = SelectedRemoteScanServerId,
                TenantId = TenantId,
                SelectedHostAddress = SelectedHostAddress,
            };
        }
    }
}
