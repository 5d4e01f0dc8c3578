/*
 * Holds the web protection options of a client group as a data contract, with a copy constructor
 * and a default factory. Most options are nullable so that unset can be told apart from false or
 * zero. The copy constructor gives the new object its own ClientExtendedParam, so changing the
 * nested options on a copy leaves the source untouched.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// Web protection options of a client group. Nullable members mean "not set".
    /// </summary>
    [DataContract]
    public class WebSettings
    {
        [DataMember] public int? AVAuditSizeLimitSize { get; set; }

        [DataMember] public bool? EnableBankGuard { get; set; }

        [DataMember] public bool? WebExtensionEnabled { get; set; }

        /// <summary>
        /// Unlike the nullable switches, this flag always has a value, and an unset instance reads
        /// false.
        /// </summary>
        [DataMember] public bool HasWebExtensionCapability { get; set; }

        /// <summary>
        /// The port is held as a string rather than a number.
        /// </summary>
        [DataMember] public string HttpPort { get; set; }

        [DataMember] public bool? UseWebContent { get; set; }

        [DataMember] public bool? UseWebTime { get; set; }

        [DataMember] public ClientExtendedParam ClientExtendedSettings { get; set; }

        public WebSettings()
        {
        }

        /// <summary>
        /// The copy gets its own ClientExtendedSettings.
        /// </summary>
        public WebSettings(WebSettings other)
        {
            // A null source leaves every member unset, with ClientExtendedSettings null.
            if (other == null)
            {
                return;
            }
            AVAuditSizeLimitSize = other.AVAuditSizeLimitSize;
            EnableBankGuard = other.EnableBankGuard;
            WebExtensionEnabled = other.WebExtensionEnabled;
            HasWebExtensionCapability = other.HasWebExtensionCapability;
            HttpPort = other.HttpPort;
            UseWebContent = other.UseWebContent;
            UseWebTime = other.UseWebTime;
            ClientExtendedSettings = other.ClientExtendedSettings == null ? null : new ClientExtendedParam(other.ClientExtendedSettings);
        }

        /// <summary>
        /// BankGuard on and the default extended options; the rest stays unset.
        /// </summary>
        public static WebSettings GetDefault() =>
            new WebSettings
            {
                EnableBankGuard = true,
                ClientExtendedSettings = ClientExtendedParam.GetDefault()
            };
    }
}
