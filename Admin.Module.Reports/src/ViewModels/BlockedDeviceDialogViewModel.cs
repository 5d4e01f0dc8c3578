/*
 * Drives a WPF dialog that lists the devices recorded in one blocked-device report and lets the
 * administrator unblock them or deny them on the machines picked in an embedded client selector.
 * Init parses the report's extended XML into the device list and prefills the users. UnblockMode
 * filters that list by which identifier a device carries. Unblock and Deny first validate the
 * client selection and users, then open a message dialog. Only when that dialog is committed is
 * the chosen server call made and the device removed from the list. UnblockMode, Access,
 * SelectedTimeSpan and SpecifyUsers reset one another, so the order in which they are set matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Data;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevicewhitelist;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice;
using Access = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice.Access;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevicewhitelist.Type;
using TabDevice = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using TabClientmessage = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientmessage;
using Report = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;


namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof(IBlockedDeviceDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BlockedDeviceDialogViewModel : ViewDialogModelBase, IBlockedDeviceDialogViewModel
    {
        // ReSharper disable once InconsistentNaming
        private static readonly Dictionary<Access, AccessComboboxItem> _accessCollection =
            new Dictionary<Access, AccessComboboxItem>
            {
                {Access.READ, new AccessComboboxItem { Text = ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.cmbxItemRead"), Source = Application.Current.FindResource("Vellenia-Glyph-Arrowup").ToString() } },
                {Access.NONE, new AccessComboboxItem { Text = ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.cmbxItemReadWrite"), Source = Application.Current.FindResource("Vellenia-Glyph-Arrowup").ToString() +Application.Current.FindResource("Vellenia-Glyph-Arrowdown").ToString()} },
             };
        public class AccessComboboxItem { public string Text { get; set; } public string Source { get; set; } }
        private Report.ReportItem _report;
        private IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private DeviceExtendedData _selectedDeviceItem;
        private Access _accessType;
        private readonly ObservableCollectionEx<DeviceExtendedData> _devices = new ObservableCollectionEx<DeviceExtendedData>();
        /// <summary>
        /// Offered exception durations. Entry 0 is a zero span, which the unblock call turns into
        /// "no duration" (null); the rest run from 10 minutes to 24 hours.
        /// </summary>
        private readonly ObservableCollectionEx<TimeSpan> _timeSpanItems = new ObservableCollectionEx<TimeSpan>
            {
               new TimeSpan(0),
               new TimeSpan(0,10,0),
               new TimeSpan(0,30,0),
               new TimeSpan(1,0,0),
               new TimeSpan(2,0,0),
               new TimeSpan(3,0,0),
               new TimeSpan(6,0,0),
               new TimeSpan(8,0,0),
               new TimeSpan(12,0,0),
               new TimeSpan(24,0,0),
           };

        /// <summary>
        /// Starts as VOLUME. The setter's switch never runs for this starting value, so the
        /// constructor applies the matching VOLUME filter itself.
        /// </summary>
        private Report.UnblockType _unblockType = Report.UnblockType.VOLUME;
        public Control View { get; private set; }

        public IUISyncContext UISync { get; private set; }

        public static Dictionary<Access, AccessComboboxItem> AccessCollection => _accessCollection;

        public ObservableCollectionEx<TimeSpan> TimeSpanItems => _timeSpanItems;

        public TimeSpan SelectedTimeSpan
        {
            get { return GetValue(() => new TimeSpan(0) ); }
            // In DEVICE mode, picking any nonzero duration turns SpecifyUsers off, and that in
            // turn clears Users. Other modes keep the user list whatever the duration.
            set
            {
                    if (UnblockMode == Report.UnblockType.DEVICE && value.TotalMinutes > 0)  //exception duration for devices enabled
                    {
                        SpecifyUsers = false;
                    }

                SetValue(value);
            }
        }

        public ICommand UnblockCommand { get; private set; }

        public ICommand DenyCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        [Rule(typeof(Res), "Common.WarningSelectClient")]
        public Control CSView { get; private set; }

        /// <summary>
        /// Null when CSView is not a ClientSelector or its DataContext is not a
        /// ClientSelectorViewModel. That null fails the CSView rule unless the selector is still
        /// busy.
        /// </summary>
        public IDsParam SelectedMachines => ((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel)?.SelectedNetgroupIDs;

        [Rule(typeof(Res), "Common.FieldMayNotBeEmpty")]
        public string Users
        {
            get { return GetValue(() => string.Empty); }
            set { SetValue(value); }
        }

        public bool SpecifyUsers
        {
            get { return GetValue(() => false); }
            // Only a real change to false clears Users. Setting true, or setting the current value
            // again, leaves the list as it is.
            set
            {
                if (!SetValue(value) || value)
                    return;

                Users = string.Empty;
            }
        }

        public DeviceExtendedData SelectedDeviceItem
        {
            get { return _selectedDeviceItem; }
            set
            {
                // Both commands can run only with a selection, so any change to it re-queries
                // their CanExecute.
                if (ReferenceEquals(value, _selectedDeviceItem)) return;
                _selectedDeviceItem = value;
                NotifyPropertyChanged("SelectedDeviceItem");
                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Cached once, so raising the change does not build a new args object each time.
        /// </summary>
        private static readonly PropertyChangedEventArgs _unblockTypeChangedArgs = Helper.CreateArgs<BlockedDeviceDialogViewModel>(x => x.UnblockMode);

        public Report.UnblockType UnblockMode
        {
            get { return _unblockType; }
            set
            {
                if (_unblockType == value) return;

                _unblockType = value;
                NotifyPropertyChanged(_unblockTypeChangedArgs);

                // Filters read the device fields and ignore null items. HARDWARE keeps devices
                // with a hardware ID and VOLUME keeps those with a volume ID. Both reset the
                // duration to the zero entry. DEVICE shows every device and turns SpecifyUsers
                // off, which clears Users.
                switch (_unblockType)
                {
                    case Report.UnblockType.HARDWARE:
                        _deviceItems.View.Filter = item => item != null && !string.IsNullOrEmpty(((DeviceExtendedData)item).HardwareID);
                        SelectedTimeSpan = TimeSpanItems.First();
                        break;
                    case Report.UnblockType.VOLUME:
                        _deviceItems.View.Filter = item => item != null && !string.IsNullOrEmpty(((DeviceExtendedData)item).VolumeID);
                        SelectedTimeSpan = TimeSpanItems.First();
                        break;
                    case Report.UnblockType.DEVICE:
                        _deviceItems.View.Filter = item => true;
                        SpecifyUsers = false;
                        break;
                }
                
        }
        }
        private static readonly PropertyChangedEventArgs _accessTypeChangedArgs = Helper.CreateArgs<BlockedDeviceDialogViewModel>(x => x.Access);

        public Access Access
        {
            get { return _accessType; }
            set
            {
                if (_accessType == value) return;
                _accessType = value;
                // Any access other than NONE resets the duration to the zero entry, so a timed
                // exception is kept only with NONE.
                if (_accessType != Access.NONE)
                {
                    SelectedTimeSpan = TimeSpanItems[0];
                }
                NotifyPropertyChanged(_accessTypeChangedArgs);
            }
        }
        public CollectionViewSource DeviceItems => _deviceItems;

        private readonly CollectionViewSource _deviceItems = new CollectionViewSource();
        /// <summary>
        /// Runs under MEF. Each dialog gets its own non-shared instance, wired to the injected
        /// client selector's view.
        /// </summary>
        [ImportingConstructor]
        public BlockedDeviceDialogViewModel(IAdminServiceProvider adminService, IUIVisualizerService visualizer, IUISyncContext uiSync,
            IClientSelectorViewModel csViewModel)
        {

            CSView = csViewModel.View;

            UnblockCommand = new DelegateCommand(OnUnblock, arg => SelectedDeviceItem != null);

            DenyCommand = new DelegateCommand(OnDeny, arg => SelectedDeviceItem != null);

            CloseCommand = new DelegateCommand(OnClose);

            _adminService = adminService;
            _uiVisualizer = visualizer;
            UISync = uiSync;

            // The client rule passes while the selector is still loading, or once at least one
            // machine or group is selected. The users rule passes whenever SpecifyUsers is off, or
            // when Users is non-empty.
            AddRule(() => CSView, new ValidateRule(() => ((ClientSelectorViewModel)CSView.DataContext).IsBusy || (SelectedMachines != null && SelectedMachines.ExtendedCount() > 0)));
            AddRule(() => Users, new ValidateRule(() => !SpecifyUsers || (!string.IsNullOrEmpty(Users))));

            // CollectionViewSource creates its View only once Source is set, so the filter must be
            // assigned after this line.
            _deviceItems.Source = _devices;
            _deviceItems.View.Filter = item => item != null && !string.IsNullOrEmpty(((DeviceExtendedData)item).VolumeID);

            // The view is created here and bound to this instance, so the dialog is usable as soon
            // as the constructor returns.
            View = new Dialogs.BlockedDeviceDialog();
            View.DataContext = this;

        }

        private void OnClose(object obj)
        {
            // Passes true to the base close request; no server call is made when closing.
            RaiseCloseRequest(true);
        }

        /// <summary>
        /// Must be called before Unblock or Deny, because the message dialog reads _report.UserName
        /// and _report.ID.
        /// </summary>
        public void Init(Report.ReportItem report)
        {
            _report = report;
            // An empty or null ExtendedData yields an empty list, and both commands then stay
            // disabled.
            _devices.ReplaceRange(ParseDeviceExtendedData(report.ExtendedData));
            Users = report.UserName;
            // Users is set first. SpecifyUsers starts false, so setting it false again changes
            // nothing and does not wipe the name just copied.
            SpecifyUsers = !string.IsNullOrEmpty(Users);

            // Starts the client selector loading the report's server and netgroup, limited to
            // Windows nodes. The CSView rule counts as valid until that load finishes.
            _adminService.InvokeAsync(((CSView as ClientSelector)?.DataContext as ClientSelectorViewModel)?.InitTask(new IDParam(report.ServerName, report.NetgroupId),
                                                                                            ClientSelectorViewModel.WindowsNodes, null), null);
            UnblockCommand.RaiseCanExecuteChanged();
            DenyCommand.RaiseCanExecuteChanged();
        }
        private void OnUnblock(object obj)
        {
            if (Validate())
            {
                // The exception is only sent inside the message callback, after the administrator
                // commits the message dialog. If that dialog is cancelled, no exception is sent
                // and the device stays listed.
                // Read now so the exception and the removal below use the item the message names.
                var deviceItem = SelectedDeviceItem;
                SendMessage(false,
                    () =>
                    {
                        // DEVICE mode unblocks by device type rather than by one identifier. With
                        // users named, it uses a wildcard whitelist entry restricted to those
                        // users. Without users, it enables the whole device type with the chosen
                        // access. A zero duration is sent as null.
                        if (UnblockMode == Report.UnblockType.DEVICE)
                        {
                            //add an exceptionfor that device

                            
                            if (!string.IsNullOrEmpty(Users))
                            {
                                FakeDeviceException(deviceItem);
                            }
                            else
                            {
                                // create device exception
                                _adminService.InvokeAsync(
                                    ad =>
                                        ad.BeginEnableDeviceType,
                                    ad => ad.EndEnableDeviceType,
                                    new NetgroupIDSettingsContainer<Report.EnableDeviceTypeParam>
                                    {
                                        Param = new Report.EnableDeviceTypeParam(deviceItem.DeviceType,
                                                Access,
                                                SelectedTimeSpan.Ticks != 0 ? SelectedTimeSpan :(TimeSpan?) null),
                                        NetgroupIDs = SelectedMachines
                                    });


                            }
                        }
                        else
                        {
                            // create device exception
                            _adminService.InvokeAsync(
                                ad =>
                                    ad.BeginEnableDeviceViaWhitelistEntry,
                                ad => ad.EndEnableDeviceViaWhitelistEntry,
                                new NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam>
                                {
                                    Param = new EnableDeviceViaWhitelistEntryParam()
                                    {
                                        ExceptionID = UnblockMode == Report.UnblockType.VOLUME ? deviceItem.VolumeID : deviceItem.HardwareID,
                                        Type = UnblockMode == Report.UnblockType.VOLUME ? Type.VolumeID : Type.HardwareID,
                                        Flag = new ClientDeviceWhitelistAccessParam() { Active = true, Access = Access == Access.NONE ? ClientDeviceWhitelistAccess.None : ClientDeviceWhitelistAccess.ReadWrite },
                                        Users =
                                            Users != null
                                                ? Users.Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries).Join("|", false)
                                                : string.Empty,
                                        DeviceType = deviceItem.DeviceType,
                                    },
                                    NetgroupIDs = SelectedMachines
                                });
                        }


                        // Removed only after the server call has been started, inside the commit
                        // callback.
                        _devices.Remove(deviceItem);
                        
                    });

                // These refresh calls run right after SendMessage starts the dialog; the device
                // leaves the list only later, when the callback fires.
                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// add a devicetype exception faking the device unblocking
        /// </summary>
        private void FakeDeviceException(DeviceExtendedData deviceItem)
        {
            // create device exception
            _adminService.InvokeAsync(
                ad =>
                    ad.BeginEnableDeviceViaWhitelistEntry,
                ad => ad.EndEnableDeviceViaWhitelistEntry,
                new NetgroupIDSettingsContainer<EnableDeviceViaWhitelistEntryParam>
                {
                    Param = new EnableDeviceViaWhitelistEntryParam()
                    {
                        ExceptionID = "*",
                        Type = Type.HardwareID,
                        Flag = new ClientDeviceWhitelistAccessParam() { Active = true, Access = Access == Access.NONE ? ClientDeviceWhitelistAccess.None : ClientDeviceWhitelistAccess.ReadWrite },
                        Users =
                            Users != null
                                ? Users.Split(new[] { '\r', '\n', ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Join("|", false)
                                : string.Empty,
                        DeviceType = deviceItem.DeviceType,
                    },
                    NetgroupIDs = SelectedMachines
                });
        }
        /// <summary>
        /// Denying makes no server call of its own. It only sends a warning message to the selected
        /// machines and drops the device from the list once that message is committed.
        /// </summary>
        private void OnDeny(object obj)
        {
            if (Validate())
            {
                var deviceItem = SelectedDeviceItem;
                SendMessage(true, () =>
                { _devices.Remove(deviceItem); });
                UnblockCommand.RaiseCanExecuteChanged();
                DenyCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Hands the task sequence to the admin service and always reports true, whatever the user
        /// later chooses in the dialog.
        /// </summary>
        private bool SendMessage(bool deny, Action action)
        {
            _adminService.InvokeAsync(SendMessageTask(deny, action), null);
            return true;
        }
        /// <summary>
        /// Iterator consumed by InvokeAsync, so the body runs only when enumeration starts. The
        /// text is built from SelectedDeviceItem at that moment, not from the item the caller
        /// captured.
        /// </summary>
        private IEnumerable<Task> SendMessageTask(bool deny, Action action)
        {
            string msg;
            if (deny)
            {
                // VOLUME mode names the medium by its label, falling back to the volume ID when
                // the label is empty. The other modes use the friendly name. Each text starts with
                // the current local time.
                if (UnblockMode == Report.UnblockType.VOLUME)
                {
                    msg = $"{DateTime.Now}\n\n{ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.DenyMediumMessage")}\n\n{(string.IsNullOrEmpty(SelectedDeviceItem.VolumeLabel) ? SelectedDeviceItem.VolumeID : SelectedDeviceItem.VolumeLabel)}";
                }
                else
                {
                    msg = $"{DateTime.Now}\n\n{ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.DenyMessage")}\n\n{SelectedDeviceItem.FriendlyName}";
                }
            }
            else
            {
                if (UnblockMode == Report.UnblockType.VOLUME)
                {
                    msg = $"{DateTime.Now}\n\n{ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.AllowMediumMessage")}\n\n{(string.IsNullOrEmpty(SelectedDeviceItem.VolumeLabel) ? SelectedDeviceItem.VolumeID : SelectedDeviceItem.VolumeLabel)}";
                }
                else
                {
                    msg = $"{DateTime.Now}\n\n{ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.AllowMessage")}\n\n{SelectedDeviceItem.FriendlyName}";
                }
            }
            yield return _uiVisualizer.ShowDialogModel<INewMessageDialogViewModel>(this, new DialogOptions
            {
                Load = o => (o as NewMessageDialogViewModel)?.Init(SelectedMachines, msg, _report.UserName),
                Title = ResHelper<Module.Reports.Resources.Res>.Get("BlockedDeviceDialog.Message"),
                Click = (o, b) =>
                {
                    // A cancelled dialog sends nothing and never runs the action. A commit sends a
                    // Warn message for deny and an Info message for allow, tagged with the report
                    // ID, and runs the action as that send's callback.
                    if (!b.IsCommit()) return true;
                    (o as NewMessageDialogViewModel)?.SendMessage(deny? TabClientmessage.MessageType.Warn : TabClientmessage.MessageType.Info,
                        () => action?.Invoke(), _report.ID);
                    return true;
                }
            });
        }


        /// <summary>
        /// Scans the XML with a regex rather than an XML parser. '.' does not match newlines here,
        /// so an item that spans lines is not matched. Only items holding a type-1 data element
        /// become devices.
        /// </summary>
        public static List<DeviceExtendedData> ParseDeviceExtendedData(string xmlData)
        {
            var items = new List<DeviceExtendedData>();

            if (string.IsNullOrEmpty(xmlData))
            {
                return items;
            }

            var regex = new Regex(@"<item>.*?</item>");
            var matches = regex.Matches(xmlData);

            var dataStartTag = "<data type=\"1\">";
            foreach (Match match in matches)
            {
                // check if specific extended data found in XML string
                if (!match.Value.Contains(dataStartTag)) continue;
                var acd = new DeviceExtendedData();

                // A missing or non-numeric value leaves the field at its default; integerData is
                // reused for all three numeric fields.
                if (int.TryParse(Helper.GetPropertyFromXmlString("accesstype", match.Value), out int integerData))
                {
                    acd.AccessType = integerData;
                }

                if (int.TryParse(Helper.GetPropertyFromXmlString("bustype", match.Value), out integerData))
                {
                    acd.BusType = (BusType)integerData;
                }

                if (int.TryParse(Helper.GetPropertyFromXmlString("devicetype", match.Value), out integerData))
                {
                    acd.DeviceType = (TabDevice.Type)integerData;
                }

                acd.FriendlyName = Helper.GetPropertyFromXmlString("friendlyname", match.Value);
                acd.HardwareID = Helper.GetPropertyFromXmlString("hardwareid", match.Value);
                // IsAdmin is true only for the exact string "1"; "true" or "01" give false.
                acd.IsAdmin = Helper.GetPropertyFromXmlString("isadmin", match.Value) == "1";
                acd.UserSid = Helper.GetPropertyFromXmlString("userSID", match.Value);
                acd.VolumeID = Helper.GetPropertyFromXmlString("volumeid", match.Value);
                acd.VolumeLabel = Helper.GetPropertyFromXmlString("volumelabel", match.Value);
                items.Add(acd);
            }

            return items;
        }

        /// <summary>
        /// Checks the client selection and users rules together. It then raises change
        /// notifications for both properties so the view shows or clears their errors before the
        /// result is returned.
        /// </summary>
        public bool Validate()
        {
            var result = Validate("CSView", "Users");
            NotifyPropertyChanged(() => CSView, () => Users);
            return result;
        }
    }
}
