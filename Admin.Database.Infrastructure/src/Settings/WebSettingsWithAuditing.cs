/*
 * Reports web protection settings as two audit entries: one for the bank guard switch, and one for
 * the web protection size limits, port and extended client options. Each entry adds only values
 * that are set.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class WebSettingsWithAuditing : SettingsWithAuditing
    {
        [DataMember]
        public WebSettings WebSettings { get; set; }

        /// <summary>
        /// WebSettings must be assigned before GetAuditingData runs, because both builders read it
        /// without a null check. An entry that gains no values is dropped by WriteAuditingData.
        /// </summary>
        protected override void WriteImplementationAuditingDataToList()
        {
            this.WriteAuditingData(this.GetBankGuardAuditingData());
            this.WriteAuditingData(this.GetWebProtectionAuditingData());
        }

        private AuditingData GetBankGuardAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.BankGuard);

            if (this.WebSettings.EnableBankGuard.HasValue)
                result.Data.Add("Enabled", this.WebSettings.EnableBankGuard.Value.ToString());

            return result;
        }

        private AuditingData GetWebProtectionAuditingData()
        {
            var result = this.CreateAuditingData(AuditingDataType.WebProtection);

            if (this.WebSettings.AVAuditSizeLimitSize.HasValue)
                result.Data.Add("AVAuditSizeLimitSize", this.WebSettings.AVAuditSizeLimitSize.Value.ToString());

            if (this.WebSettings.HttpPort != null)
                result.Data.Add("HttpPort", this.WebSettings.HttpPort);

            // Without extended client settings, the entry returns holding only the size limit and
            // port, if either is set.
            if (this.WebSettings.ClientExtendedSettings == null)
                return result;

            // The extended flags are each added only when they have a value.
            if (this.WebSettings.ClientExtendedSettings.AuditHttp.HasValue)
                result.Data.Add("AuditHttp", this.WebSettings.ClientExtendedSettings.AuditHttp.Value.ToString());

            if (this.WebSettings.ClientExtendedSettings.AvoidTimeout.HasValue)
                result.Data.Add("AvoidTimeout", this.WebSettings.ClientExtendedSettings.AvoidTimeout.Value.ToString());

            if (this.WebSettings.ClientExtendedSettings.AVAuditSizeLimit.HasValue)
                result.Data.Add("AVAuditSizeLimit", this.WebSettings.ClientExtendedSettings.AVAuditSizeLimit.Value.ToString());

            return result;
        }
    }
}
