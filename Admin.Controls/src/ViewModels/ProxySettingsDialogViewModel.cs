/*
 * Backs a proxy settings dialog: the constructor loads default settings, registers a port rule and
 * binds a new dialog view to itself. Init then swaps in the settings to edit. UseProxy and
 * ProxyPort read and write straight through to that object, so edits change the passed instance
 * itself. IsValid checks only the port rule.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    using System.Windows.Controls;
    using System.ComponentModel.Composition;
    using Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

    /// <summary>
    /// NonShared gives each import its own instance, with its own view and settings object.
    /// </summary>
    [Export(typeof (IProxySettingsDialogViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class ProxySettingsDialogViewModel : ViewDialogModelBase, IProxySettingsDialogViewModel
    {
        #region Fields

        private readonly IAdminServiceProvider _adminService;

        #region Properties

        public Control View { get; private set; }

        public bool IsBusy
        {
            get { return base.GetValue<bool>(); }
            set { base.SetValue(value); }
        }

        public ProxySettings SettingsUpdateProxy
        {
            get { return base.GetValue<ProxySettings>(); }
            set
            {
                // UseProxy and ProxyPort read through this object, so replacing it must announce
                // both, or bound controls would keep showing the old values.
                if (base.SetValue(value))
                {
                    base.NotifyPropertyChanged("UseProxy", "ProxyPort");
                }
            }
        }

        [Rule(typeof (Res), "ServerProxyDialog.ErrorInvalidPort")]
        public string ProxyPort
        {
            get { return SettingsUpdateProxy.Port; }
            set
            {
                if (value != SettingsUpdateProxy.Port)
                {
                    SettingsUpdateProxy.Port = value;
                    NotifyPropertyChanged("ProxyPort");
                }
            }
        }

        public bool? UseProxy
        {
            get { return SettingsUpdateProxy.Enabled; }
            set
            {
                if (SettingsUpdateProxy.Enabled != value)
                {
                    SettingsUpdateProxy.Enabled = value;
                    NotifyPropertyChanged("UseProxy");
                    // The port rule only bites while Enabled is true, so switching the proxy off
                    // re-announces the port, whose rule no longer applies.
                    if (value != null && !value.Value)
                    {
                        NotifyPropertyChanged("ProxyPort");
                    }
                }
            }
        }

        #endregion

        #endregion

        [ImportingConstructor]
        public ProxySettingsDialogViewModel(IAdminServiceProvider adminService)
        {
            _adminService = adminService;
            SettingsUpdateProxy = ProxySettings.GetDefaults();
            // Fails only when Enabled is true and Port equals the empty string; Enabled null or
            // false passes, and a port of " " passes too.
            AddRule("ProxyPort", new ValidateRule(() =>
                {
                    if (SettingsUpdateProxy.Enabled.HasValue)
                    {
                        if (SettingsUpdateProxy.Enabled.Value)
                        {
                            return SettingsUpdateProxy.Port != string.Empty;
                        }
                    }
                    return true;
                }));
            // The view is created here, so each instance owns exactly one view bound to it.
            View = new ProxySettingsDialog();
            View.DataContext = this;
        }

        public void Init(ProxySettings settings)
        {
            // A null argument yields a plain new ProxySettings rather than GetDefaults.
            SettingsUpdateProxy = settings ?? new ProxySettings();
        }

        public bool IsValid()
        {
            return Validate("ProxyPort");
        }
    }
}
