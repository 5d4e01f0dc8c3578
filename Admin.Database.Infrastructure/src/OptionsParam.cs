/*
 * Holds seven client option settings as nullable values: tray icon mode, password protection,
 * quarantine and scan job permissions, and three prompts about blocked items. A null means the
 * option is undefined rather than false. GetDefault supplies a fully defined set, the copy
 * constructor duplicates another instance, and HasUndef reports whether any option is still unset.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class OptionsParam
    {
        [DataMember]
        public TrayIconModeType? TrayIconMode { get; set; }

        [DataMember]
        public bool? PasswordProtection { get; set; }

        [DataMember]
        public bool? AllowQuarantine { get; set; }

        [DataMember]
        public bool? AllowScanjob { get; set; }

        [DataMember]
        public bool? AskNotifyBlockedApplication { get; set; }

        [DataMember]
        public bool? AskNotifyBlockedContent { get; set; }

        [DataMember]
        public bool? AskNotifyBlockedDevice { get; set; }

        public OptionsParam()
        {}

        /// <summary>
        /// A null argument is accepted and leaves all seven options null, so HasUndef is then true.
        /// </summary>
        public OptionsParam(OptionsParam? other)
        {
            if (other is not null)
            {
                this.TrayIconMode = other.TrayIconMode;
                this.PasswordProtection = other.PasswordProtection;
                this.AllowQuarantine = other.AllowQuarantine;
                this.AllowScanjob = other.AllowScanjob;
                this.AskNotifyBlockedApplication = other.AskNotifyBlockedApplication;
                this.AskNotifyBlockedContent = other.AskNotifyBlockedContent;
                this.AskNotifyBlockedDevice = other.AskNotifyBlockedDevice;
            }
        }

        /// <summary>
        /// Sets all seven options, so HasUndef on the result is false. Each call returns a new
        /// instance that callers may change freely.
        /// </summary>
        public static OptionsParam GetDefault() // PRQA S 4050
        {
            return new()
            {
                AllowQuarantine = false,
                AllowScanjob = false,
                AskNotifyBlockedApplication = true,
                AskNotifyBlockedContent = true,
                AskNotifyBlockedDevice = true,
                PasswordProtection = false,
                TrayIconMode = TrayIconModeType.Ever,
            };
        }

        /// <summary>
        /// Not serialized; computed on every read. It returns true as soon as any one of the seven
        /// options has no value, e.g. when only AllowScanjob is null.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public bool HasUndef
        {
            get
            {
                if(!this.TrayIconMode.HasValue)
                    return true;
                if(!this.PasswordProtection.HasValue)
                    return true;
                if(!this.AllowQuarantine.HasValue)
                    return true;
                if(!this.AllowScanjob.HasValue)
                    return true;
                if(!this.AskNotifyBlockedApplication.HasValue)
                    return true;
                if(!this.AskNotifyBlockedContent.HasValue)
                    return true;
                if(!this.AskNotifyBlockedDevice.HasValue)
                    return true;
                return false;
            }
        }
    }
}
