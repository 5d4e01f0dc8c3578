/*
 * Carries the settings for generating a LiMa install script as a data contract and maps them onto
 * the server-side contract of the same name. Convert builds a fresh contract object, copies the
 * fields across and stores the Type enum as its integer value in LiMaInstallScriptType, so both
 * sides must agree on the enum's numbering.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    [DataContract]
    public sealed class CreateLiMaInstallScriptParam
    {
        [DataMember]
        public int? RssPort { get; set; }

        [DataMember]
        public int? SelectedRemoteScanServerId { get; set; }

        [DataMember]
        public LiMaInstallScriptType Type { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public int TrustPeriodDays { get; set; }

        [DataMember]
        public string SelectedHostAddress { get; set; }

        /// <summary>
        /// Returns a new object on each call; the nullable port, remote scan server id and tenant
        /// id pass through unchanged, so an unset value stays null on the server-side contract.
        /// </summary>
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install.CreateLiMaInstallScriptParam Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.Install.CreateLiMaInstallScriptParam()
            {
                RssPort = RssPort,
                LiMaInstallScriptType = (int)Type,
                SelectedRemoteScanServerId = SelectedRemoteScanServerId,
                SelectedHostAddress = SelectedHostAddress,
                TenantId = TenantId,
                TrustPeriodDays = TrustPeriodDays,
            };
        }
    }
}
