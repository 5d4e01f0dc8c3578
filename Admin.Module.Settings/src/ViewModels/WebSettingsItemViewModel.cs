/*
 * Wraps one WebSettings object so a view can bind to its fields, several of which live on its
 * nested ClientExtendedSettings object. Each property other than WebSettingsItem reads and writes
 * straight through to the wrapped object. Each raises its own name only when the new value
 * differs. The constructor stores the object without notification. The wrapped object must not be
 * null, and ClientExtendedSettings must not be null for the four properties that read through it.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;


namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    public sealed class WebSettingsItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by every property below, so replacing it through WebSettingsItem changes what
        /// they all return.
        /// </summary>
        private WebSettings _webSettingsItem;

        #region Properties

        public WebSettings WebSettingsItem
        {
            get
            {
                return _webSettingsItem;
            }
            set
            {
                // Uses the type's != operator. Only the name WebSettingsItem is raised, and the
                // other properties read the new object on their next get.
                if (_webSettingsItem != value)
                {
                    _webSettingsItem = value;
                    NotifyPropertyChanged("WebSettingsItem");
                }
            }
        }


        /// <summary>
        /// Lives on WebSettings itself, while the AVAuditSizeLimit flag below lives on
        /// ClientExtendedSettings.
        /// </summary>
        public int? AVAuditSizeLimitSize
        {
            get
            {
                return _webSettingsItem.AVAuditSizeLimitSize;
            }
            set
            {
                if (_webSettingsItem.AVAuditSizeLimitSize != value)
                {
                    _webSettingsItem.AVAuditSizeLimitSize = value;
                    NotifyPropertyChanged("AVAuditSizeLimitSize");
                }
            }
        }

        public ClientExtendedParam ClientExtendedSettings
        {
            get
            {
                return _webSettingsItem.ClientExtendedSettings;
            }
            set
            {
                // Replacing the nested object raises only ClientExtendedSettings. AuditHttp,
                // AVAuditSizeLimit, AvoidTimeout and UseAntiSpam then read from the new object on
                // their next get.
                if (_webSettingsItem.ClientExtendedSettings != value)
                {
                    _webSettingsItem.ClientExtendedSettings = value;
                    NotifyPropertyChanged("ClientExtendedSettings");
                }
            }
        }

        public bool? AuditHttp
        {
            get
            {
                // Reads through two levels, so it throws NullReferenceException when
                // ClientExtendedSettings is null.
                return _webSettingsItem.ClientExtendedSettings.AuditHttp;
            }
            set
            {
                // For bool? the comparison treats null, false and true as three distinct values,
                // so switching from null to false is stored and raised.
                if (_webSettingsItem.ClientExtendedSettings.AuditHttp != value)
                {
                    _webSettingsItem.ClientExtendedSettings.AuditHttp = value;
                    NotifyPropertyChanged("AuditHttp");
                }
            }
        }

        public bool? AVAuditSizeLimit
        {
            get
            {
                return _webSettingsItem.ClientExtendedSettings.AVAuditSizeLimit;
            }
            set
            {
                if (_webSettingsItem.ClientExtendedSettings.AVAuditSizeLimit != value)
                {
                    _webSettingsItem.ClientExtendedSettings.AVAuditSizeLimit = value;
                    NotifyPropertyChanged("AVAuditSizeLimit");
                }
            }
        }

        public bool? AvoidTimeout
        {
            get
            {
                return _webSettingsItem.ClientExtendedSettings.AvoidTimeout;
            }
            set
            {
                if (_webSettingsItem.ClientExtendedSettings.AvoidTimeout != value)
                {
                    _webSettingsItem.ClientExtendedSettings.AvoidTimeout = value;
                    NotifyPropertyChanged("AvoidTimeout");
                }
            }
        }

        public bool? UseAntiSpam
        {
            get
            {
                return _webSettingsItem.ClientExtendedSettings.UseAntiSpam;
            }
            set
            {
                if (_webSettingsItem.ClientExtendedSettings.UseAntiSpam != value)
                {
                    _webSettingsItem.ClientExtendedSettings.UseAntiSpam = value;
                    NotifyPropertyChanged("UseAntiSpam");
                }
            }
        }

        /// <summary>
        /// Kept as a string, so no numeric check happens here. The comparison is ordinal string
        /// equality.
        /// </summary>
        public string HttpPort
        {
            get
            {
                return _webSettingsItem.HttpPort;
            }
            set
            {
                if (_webSettingsItem.HttpPort != value)
                {
                    _webSettingsItem.HttpPort = value;
                    NotifyPropertyChanged("HttpPort");
                }
            }
        }

        public bool? EnableBankGuard
        {
            get
            {
                return _webSettingsItem.EnableBankGuard;
            }
            set
            {
                // Nullable comparison as above, so null and false are different values here.
                if (_webSettingsItem.EnableBankGuard != value)
                {
                    _webSettingsItem.EnableBankGuard = value;
                    NotifyPropertyChanged("EnableBankGuard");
                }
            }
        }

        public bool? WebExtensionEnabled
        {
            get
            {
                return _webSettingsItem.WebExtensionEnabled;
            }
            set
            {
                if (_webSettingsItem.WebExtensionEnabled != value)
                {
                    _webSettingsItem.WebExtensionEnabled = value;
                    NotifyPropertyChanged("WebExtensionEnabled");
                }
            }
        }


        #endregion

        #region CTOR

        /// <summary>
        /// Assigns the field directly, bypassing the setter, so construction raises no
        /// notification. A null item makes every property getter but WebSettingsItem throw.
        /// </summary>
        public WebSettingsItemViewModel(WebSettings item)
        {
            _webSettingsItem = item;
        }

        #endregion

    }
}
