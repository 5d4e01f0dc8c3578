using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources;
using TypeDevice = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice.Type;
using TypeDeviceClass = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevicewhitelist.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    /// <summary>
    /// The New Device Rule Dialog ViewModel
    /// </summary>
    [Export(typeof(INewDeviceRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewDeviceRuleDialogViewModel : ViewModel, INewDeviceRuleDialogViewModel
    {
        /// <summary>
        /// The Access Collection.
        /// </summary>
        private readonly List<ClientDeviceWhitelistAccess> _accessCollection =
            new List<ClientDeviceWhitelistAccess>
                {
                    ClientDeviceWhitelistAccess.READ_WRITE,
                    ClientDeviceWhitelistAccess.READ_ONLY,
                    ClientDeviceWhitelistAccess.WRITE_ONLY
                };

        /// <summary>
        /// The Ui visualizer service.
        /// </summary>
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        /// The Admin service settings.
        /// </summary>
        private readonly IAdminServiceSettings _serviceSettings;

        /// <summary>
        /// The selected device type.
        /// </summary>
        private TypeDevice _selectedDeviceType;

        /// <summary>
        /// The available client list.
        /// </summary>
        private IEnumerable<ClientTreeItem> _clientTreeItems;

        /// <summary>
        /// The available tenant list.
        /// </summary>
        private IEnumerable<TenantItem> _tenantItems;

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>
        /// The view.
        /// </value>
        public Control View { get; private set; }

        /// <summary>
        /// Gets or sets the valid server names.
        /// </summary>
        /// <value>The server names available.</value>
        public IEnumerable<string> ValidServerNames
        {
            get
            {
                // Filtered again on every enumeration. Servers for which IsAzureEnvironment
                // returns true are never offered to the hardware selector.
                return _serviceSettings.ConnectedServers.Where(s => 
                { 
                    return !_serviceSettings.IsAzureEnvironment(s); 
                });
            }
        }

        /// <summary>
        /// Gets the select hardware id command.
        /// </summary>
        public ICommand SelectHardwareIDCommand { get; private set; }

        /// <summary>
        /// Gets or sets the device types.
        /// </summary>
        public List<TypeDevice> DeviceTypes
        {
            get
            {
                // A new list on every read. This order is the order the device types are offered
                // in.
                return new List<TypeDevice>
                {
                    TypeDevice.CDDVD,
                    TypeDevice.WPD,
                    TypeDevice.CDDVD,
                    TypeDevice.Floppy,
                    TypeDevice.Disk,
                };
            }
        }

        /// <summary>
        /// Gets or sets the devices type.
        /// </summary>
        public TypeDevice SelectedDeviceType
        {
            get
            {
                return _selectedDeviceType;
            }

            set
            {
                if (value == _selectedDeviceType)
                {
                    return;
                }

                _selectedDeviceType = value;
                // Also writes the type into Entry, so Entry must be assigned before this setter
                // runs. Init sets Entry first for that reason.
                Entry.DeviceType = value;
                NotifyPropertyChanged("SelectedDeviceType");// $NON-NLS-1$

                // Notify the command.
                ((DelegateCommand)SelectHardwareIDCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the access levels available.
        /// </summary>
        public List<ClientDeviceWhitelistAccess> AccessCollection
        {
            get
            {
                return _accessCollection;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device exception
        /// rule applies to all users or specific users.
        /// </summary>
        public bool SpecifyUsers 
        { 
            get 
            { 
                return GetValue<bool>("SpecifyUsers");// $NON-NLS-1$
            } 

            set 
            { 
                // Clear Identities after Setter.
                if (this.SetValue("SpecifyUsers", value) && !value)// $NON-NLS-1$
                {
                    // Runs only when SetValue reports a change to false. Switching back to all
                    // users discards any identities already entered.
                    this.Entry.Identities = string.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the new entry
        /// </summary>
        public DeviceExceptionItemViewModel Entry { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewDeviceRuleDialogViewModel"/> class.
        /// </summary>
        /// <param name="uiVisualizer">The UI visualizer service.</param>
        /// <param name="serviceSettings">The admin service.</param>
        [ImportingConstructor]
        public NewDeviceRuleDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings)
        {
            _uiVisualizer = uiVisualizer;
            _serviceSettings = serviceSettings;

            SelectHardwareIDCommand = new DelegateCommand(this.OnSelectHardwareID);

            // NonShared creation gives every import its own view bound to its own view model.
            View = new NewDeviceRuleDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Initializes the specified whitelist item view model.
        /// </summary>
        /// <param name="whitelistItemViewModel">The whitelist item view model.</param>
        /// <param name="clientTreeItems">The client tree items.</param>
        /// <param name="tenantItems">The tenant items.</param>
        public void Init(DeviceExceptionItemViewModel whitelistItemViewModel, 
            IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems)
        {
            // The sequences are kept as given and handed to the hardware selector each time it
            // opens, so a lazy sequence is enumerated again on each open.
            this._clientTreeItems = clientTreeItems;
            this._tenantItems = tenantItems;
            this.Entry = whitelistItemViewModel;

            // Must follow the Entry assignment, because turning SpecifyUsers off clears
            // Entry.Identities. An empty or null Identities string yields false.
            this.SpecifyUsers = !string.IsNullOrEmpty(whitelistItemViewModel.Identities);

            if (null != whitelistItemViewModel)
            {
                // If the type equals the current selection, nothing happens, including the command
                // refresh.
                this.SelectedDeviceType = whitelistItemViewModel.DeviceType;
            }
        }

        /// <summary>
        /// Called when [select hardware identifier].
        /// </summary>
        /// <param name="obj">The object.</param>
        private void OnSelectHardwareID(object obj)
        {
            // The selector is seeded with the current device type, the entry's exception type, the
            // non-Azure servers, and the stored clients and tenants.
            _uiVisualizer.ShowDialogModel<IHardwareSelectorViewModel>(
                this, 
                new DialogOptions()
                {
                    Title = ResHelper<Res>.Get("HardwareSelector.Title"),
                    Init = (object o) => 
                    {
                        (o as HardwareSelectorViewModel).UpdateView(
                                this.SelectedDeviceType, 
                                this.Entry.ExceptionType,
                                this.ValidServerNames,
                                this._clientTreeItems,
                                this._tenantItems);                        
                    },
                    Click = (object o, DialogButton b) =>
                    {
                        // Cancel leaves Entry untouched.
                        if (!b.IsCommit())
                        {
                            // No commit only close
                            return true;
                        }

                        // The dialog model must be a HardwareSelectorViewModel; any other type
                        // makes vmodel null and the next line throws.
                        var vmodel = o as HardwareSelectorViewModel;
                        if (null != vmodel.SelectedDeviceInfoItem)
                        {
                            // Disk drives are identified by hardware ID. Every other filter type
                            // uses the volume ID.
                            if (TypeDeviceClass.HardwareID == vmodel.FilterType)
                            {
                                this.Entry.ExceptionID = vmodel.SelectedDeviceInfoItem.HardwareID;
                            }
                            else
                            {
                                // The volume ID is written as lowercase hex with at least two
                                // digits: 10 gives "0x0a", 255 gives "0xff", 4096 gives "0x1000".
                                this.Entry.ExceptionID = "0x" + string.Format("{0:x02}", vmodel.SelectedDeviceInfoItem.VolumeID);
                            }

                            return true;
                        }

                        // Committing with no device selected returns false and leaves ExceptionID
                        // unchanged.
                        return false;
                    }
                });
        }

        /// <summary>
        /// Determines whether the validated entry instance is valid.
        /// </summary>
        /// <returns><c>true</c> if instance is valid; otherwise, <c>false</c></returns>
        public bool IsValid
        {
            get
            {
                // Requires Init to have set Entry, or this throws.
                return this.Entry.IsValid();
            }
        }
    }
}
