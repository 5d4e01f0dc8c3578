/*
 * Backs the dialog where the user picks which client sections and network fields go into a printed
 * client report, and whether to print every client or only the current selection. Init must run
 * first: it stores the selected and full parameter sets and picks the default scope. Print(bool)
 * then asks the admin service for paginator data items asynchronously. In the callback it builds a
 * PrintHelper around a ClientsPaginator that also receives this view model, then either opens a
 * preview dialog or prints directly, and finally requests that this dialog close. The Print* flags
 * are plain change-notifying booleans that the view binds to.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels {
    /// <summary>
    /// With MEF, the NonShared creation policy gives each import its own instance, so flag choices,
    /// the stored parameter sets and the scope are never shared between two open dialogs.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(IPrintClientsDialogViewModel))]
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class PrintClientsDialogViewModel : Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels.ViewDialogModelBase, Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels.IPrintClientsDialogViewModel, Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels.IDialogViewModel {
        /// <summary>
        /// Used only by Print(bool), to fetch the paginator data items through its Begin/End pair.
        /// </summary>
        private readonly Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.IAdminServiceProvider _adminService;
        /// <summary>
        /// Used only on the preview path, to open the print preview dialog with this view model as
        /// owner.
        /// </summary>
        private readonly Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService.IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// Defaults: VirusDatabase and Client start true, and so does every detail flag under
        /// Guard, EmailSettings and NetInfos. All top-level section flags other than those two
        /// start false. A fresh dialog therefore has the detail options already ticked whenever the
        /// user turns a section on.
        /// </summary>
        private bool _printVirusDatabase = true;
        private bool _printClient = true;
        private bool _printSymbol;
        private bool _printUserAccount;
        private bool _printReboot;
        private bool _printClientFunctions;
        private bool _printExcludes;
        private bool _printGuard;
        private bool _printGuardEngines = true;
        private bool _printGuardSettings = true;
        private bool _printGuardObjects = true;
        private bool _printGuardExcludes = true;
        private bool _printGuardAction = true;
        private bool _printGuardActionArchive = true;
        private bool _printEmail;
        private bool _printEmailSettings;
        private bool _printEmailSettingsScanOptions = true;
        private bool _printEmailSettingsAction = true;
        private bool _printEmailSettingsReports = true;
        private bool _printNetInfos;
        private bool _printDomain = true;
        private bool _printNetworkInterfaceName = true;
        private bool _printMacAddress = true;
        private bool _printIPv4 = true;
        private bool _printIPv6 = true;
        private bool _printSubnetMask = true;
        private bool _printGateway = true;
        private bool _printDns = true;
        private bool _printDhcpServer = true;
        private bool _printPrimaryWins = true;
        private bool _printSecondaryWins = true;
        /// <summary>
        /// Set by Init from the chosen scope and exposed so the view can tell whether a selection
        /// exists to restrict printing to.
        /// </summary>
        private bool _printOnlySelectionEnabled;
        /// <summary>
        /// Stored by Init. Print reads both fields to choose the request parameter, and after
        /// starting a request it clears _items.
        /// </summary>
        private Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam _selected;
        private Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam _items;

        /// <summary>
        /// One cached PropertyChangedEventArgs per flag, built once per type from a property
        /// expression and shared by all instances. Each setter passes its own entry. Adding a flag
        /// therefore needs a field, an args entry and a property, and a mismatched entry would
        /// announce the wrong property to bindings.
        /// </summary>
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printVirusDatabaseChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintVirusDatabase);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printClientChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintClient);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printSymbolChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintSymbol);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printUserAccountChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintUserAccount);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printRebootChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintReboot);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printClientFunctionsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintClientFunctions);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printExcludesChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintExcludes);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuard);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardEnginesChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardEngines);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardSettingsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardSettings);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardObjectsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardObjects);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardExcludesChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardExcludes);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardActionChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardAction);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGuardActionArchiveChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGuardActionArchive);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printEmailChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintEmail);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printEmailSettingsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintEmailSettings);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printEmailSettingsScanOptionsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintEmailSettingsScanOptions);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printEmailSettingsActionChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintEmailSettingsAction);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printEmailSettingsReportsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintEmailSettingsReports);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printNetInfosChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintNetInfos);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printDomainChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintDomain);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printNetworkInterfaceNameChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintNetworkInterfaceName);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printMacAddressChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintMacAddress);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printIPv4ChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintIPv4);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printIPv6ChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintIPv6);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printSubnetMaskChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintSubnetMask);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printGatewayChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintGateway);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printDnsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintDns);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printDhcpServerChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintDhcpServer);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printPrimaryWinsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintPrimaryWins);
        private static readonly System.ComponentModel.PropertyChangedEventArgs _printSecondaryWinsChangedArgs = Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers.Helper.CreateArgs<PrintClientsDialogViewModel>(x => x.PrintSecondaryWins);

        /// <summary>
        /// MEF supplies both services through this constructor, so it runs for every instance the
        /// container creates.
        /// </summary>
        [System.ComponentModel.Composition.ImportingConstructor]
        public PrintClientsDialogViewModel(Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.IAdminServiceProvider adminService, Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService.IUIVisualizerService uiVisualizer) {
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            // The view is created here and its DataContext is set to this instance, so the
            // dialog's bindings resolve against the Print* flags, Type and IsBusy declared below.
            View = new Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs.PrintClientsDialog();
            View.DataContext = this;
        }
        public System.Windows.Controls.Control View {
            get;
            private set;
        }
        /// <summary>
        /// Kept in the base class's keyed value store rather than a field. A read before any write
        /// yields PrintType.All. Print compares it to PrintType.Selection when choosing which
        /// parameter set to send.
        /// </summary>
        public PrintType Type {
            get {
                return base.GetValue<PrintType>("Type", PrintType.All);
            }
            set {
                base.SetValue<PrintType>("Type", value);
            }
        }
        public bool PrintVirusDatabase {
            get { return _printVirusDatabase; }
            set {
                // Each flag setter follows this pattern: it writes and notifies only when the
                // value actually changes, so rebinding the same value raises no PropertyChanged.
                if (_printVirusDatabase != value) {
                    _printVirusDatabase = value;
                    base.NotifyPropertyChanged(_printVirusDatabaseChangedArgs);
                }
            }
        }
        public bool PrintClient {
            get { return _printClient; }
            set {
                if (_printClient != value) {
                    _printClient = value;
                    base.NotifyPropertyChanged(_printClientChangedArgs);
                }
            }
        }
        public bool PrintSymbol {
            get { return _printSymbol; }
            set {
                if (_printSymbol != value) {
                    _printSymbol = value;
                    base.NotifyPropertyChanged(_printSymbolChangedArgs);
                }
            }
        }
        public bool PrintUserAccount {
            get { return _printUserAccount; }
            set {
                if (_printUserAccount != value) {
                    _printUserAccount = value;
                    base.NotifyPropertyChanged(_printUserAccountChangedArgs);
                }
            }
        }
        public bool PrintReboot {
            get { return _printReboot; }
            set {
                if (_printReboot != value) {
                    _printReboot = value;
                    base.NotifyPropertyChanged(_printRebootChangedArgs);
                }
            }
        }
        public bool PrintClientFunctions {
            get { return _printClientFunctions; }
            set {
                if (_printClientFunctions != value) {
                    _printClientFunctions = value;
                    base.NotifyPropertyChanged(_printClientFunctionsChangedArgs);
                }
            }
        }
        public bool PrintExcludes {
            get { return _printExcludes; }
            set {
                if (_printExcludes != value) {
                    _printExcludes = value;
                    base.NotifyPropertyChanged(_printExcludesChangedArgs);
                }
            }
        }
        /// <summary>
        /// Top-level switch for the guard section. The five PrintGuard* detail flags after it keep
        /// their own values whether this is on or off.
        /// </summary>
        public bool PrintGuard {
            get { return _printGuard; }
            set {
                if (_printGuard != value) {
                    _printGuard = value;
                    base.NotifyPropertyChanged(_printGuardChangedArgs);
                }
            }
        }
        public bool PrintGuardEngines {
            get { return _printGuardEngines; }
            set {
                if (_printGuardEngines != value) {
                    _printGuardEngines = value;
                    base.NotifyPropertyChanged(_printGuardEnginesChangedArgs);
                }
            }
        }
        public bool PrintGuardSettings {
            get { return _printGuardSettings; }
            set {
                if (_printGuardSettings != value) {
                    _printGuardSettings = value;
                    base.NotifyPropertyChanged(_printGuardSettingsChangedArgs);
                }
            }
        }
        public bool PrintGuardObjects {
            get { return _printGuardObjects; }
            set {
                if (_printGuardObjects != value) {
                    _printGuardObjects = value;
                    base.NotifyPropertyChanged(_printGuardObjectsChangedArgs);
                }
            }
        }
        public bool PrintGuardExcludes {
            get { return _printGuardExcludes; }
            set {
                if (_printGuardExcludes != value) {
                    _printGuardExcludes = value;
                    base.NotifyPropertyChanged(_printGuardExcludesChangedArgs);
                }
            }
        }
        public bool PrintGuardAction {
            get { return _printGuardAction; }
            set {
                if (_printGuardAction != value) {
                    _printGuardAction = value;
                    base.NotifyPropertyChanged(_printGuardActionChangedArgs);
                }
            }
        }
        public bool PrintGuardActionArchive {
            get { return _printGuardActionArchive; }
            set {
                if (_printGuardActionArchive != value) {
                    _printGuardActionArchive = value;
                    base.NotifyPropertyChanged(_printGuardActionArchiveChangedArgs);
                }
            }
        }
        /// <summary>
        /// Top-level switch for the email section. PrintEmailSettings and its three detail flags
        /// are separate properties with their own defaults.
        /// </summary>
        public bool PrintEmail {
            get { return _printEmail; }
            set {
                if (_printEmail != value) {
                    _printEmail = value;
                    base.NotifyPropertyChanged(_printEmailChangedArgs);
                }
            }
        }
        public bool PrintEmailSettings {
            get { return _printEmailSettings; }
            set {
                if (_printEmailSettings != value) {
                    _printEmailSettings = value;
                    base.NotifyPropertyChanged(_printEmailSettingsChangedArgs);
                }
            }
        }
        public bool PrintEmailSettingsScanOptions {
            get { return _printEmailSettingsScanOptions; }
            set {
                if (_printEmailSettingsScanOptions != value) {
                    _printEmailSettingsScanOptions = value;
                    base.NotifyPropertyChanged(_printEmailSettingsScanOptionsChangedArgs);
                }
            }
        }
        public bool PrintEmailSettingsAction {
            get { return _printEmailSettingsAction; }
            set {
                if (_printEmailSettingsAction != value) {
                    _printEmailSettingsAction = value;
                    base.NotifyPropertyChanged(_printEmailSettingsActionChangedArgs);
                }
            }
        }
        public bool PrintEmailSettingsReports {
            get { return _printEmailSettingsReports; }
            set {
                if (_printEmailSettingsReports != value) {
                    _printEmailSettingsReports = value;
                    base.NotifyPropertyChanged(_printEmailSettingsReportsChangedArgs);
                }
            }
        }
        /// <summary>
        /// Top-level switch for the network information section. Each of the eleven flags from
        /// PrintDomain to PrintSecondaryWins selects one field and starts true.
        /// </summary>
        public bool PrintNetInfos {
            get { return _printNetInfos; }
            set {
                if (_printNetInfos != value) {
                    _printNetInfos = value;
                    base.NotifyPropertyChanged(_printNetInfosChangedArgs);
                }
            }
        }
        public bool PrintDomain {
            get { return _printDomain; }
            set {
                if (_printDomain != value) {
                    _printDomain = value;
                    base.NotifyPropertyChanged(_printDomainChangedArgs);
                }
            }
        }
        public bool PrintNetworkInterfaceName {
            get { return _printNetworkInterfaceName; }
            set {
                if (_printNetworkInterfaceName != value) {
                    _printNetworkInterfaceName = value;
                    base.NotifyPropertyChanged(_printNetworkInterfaceNameChangedArgs);
                }
            }
        }
        public bool PrintMacAddress {
            get { return _printMacAddress; }
            set {
                if (_printMacAddress != value) {
                    _printMacAddress = value;
                    base.NotifyPropertyChanged(_printMacAddressChangedArgs);
                }
            }
        }
        public bool PrintIPv4 {
            get { return _printIPv4; }
            set {
                if (_printIPv4 != value) {
                    _printIPv4 = value;
                    base.NotifyPropertyChanged(_printIPv4ChangedArgs);
                }
            }
        }
        public bool PrintIPv6 {
            get { return _printIPv6; }
            set {
                if (_printIPv6 != value) {
                    _printIPv6 = value;
                    base.NotifyPropertyChanged(_printIPv6ChangedArgs);
                }
            }
        }
        public bool PrintSubnetMask {
            get { return _printSubnetMask; }
            set {
                if (_printSubnetMask != value) {
                    _printSubnetMask = value;
                    base.NotifyPropertyChanged(_printSubnetMaskChangedArgs);
                }
            }
        }
        public bool PrintGateway {
            get { return _printGateway; }
            set {
                if (_printGateway != value) {
                    _printGateway = value;
                    base.NotifyPropertyChanged(_printGatewayChangedArgs);
                }
            }
        }
        public bool PrintDns {
            get { return _printDns; }
            set {
                if (_printDns != value) {
                    _printDns = value;
                    base.NotifyPropertyChanged(_printDnsChangedArgs);
                }
            }
        }
        public bool PrintDhcpServer {
            get { return _printDhcpServer; }
            set {
                if (_printDhcpServer != value) {
                    _printDhcpServer = value;
                    base.NotifyPropertyChanged(_printDhcpServerChangedArgs);
                }
            }
        }
        public bool PrintPrimaryWins {
            get { return _printPrimaryWins; }
            set {
                if (_printPrimaryWins != value) {
                    _printPrimaryWins = value;
                    base.NotifyPropertyChanged(_printPrimaryWinsChangedArgs);
                }
            }
        }
        public bool PrintSecondaryWins {
            get { return _printSecondaryWins; }
            set {
                if (_printSecondaryWins != value) {
                    _printSecondaryWins = value;
                    base.NotifyPropertyChanged(_printSecondaryWinsChangedArgs);
                }
            }
        }
        public bool PrintOnlySelectionEnabled {
            get { return _printOnlySelectionEnabled; }
            set {
                // Unlike the flag setters, this one has no equality check and uses the
                // string-array overload. It notifies on every assignment, including when Init
                // writes the same value again.
                _printOnlySelectionEnabled = value;
                base.NotifyPropertyChanged(new string[] { "PrintOnlySelectionEnabled" });
            }
        }
        /// <summary>
        /// Also kept in the keyed value store. Print sets it to true just before the asynchronous
        /// request, and the callback sets it back to false before any printing or preview starts.
        /// </summary>
        public bool IsBusy {
            get {
                return base.GetValue<bool>("IsBusy");
            }
            set {
                base.SetValue<bool>("IsBusy", value);
            }
        }
        /// <summary>
        /// Starts the report and reports whether a request was made. With no stored items (Init
        /// never called, or a request already started) it returns true and does nothing. Otherwise
        /// it starts the request and returns false, and the dialog close is requested later, from
        /// the callback.
        /// </summary>
        public bool Print(bool preview) {
            if (_items == null) {
                return true;
            }
            // Uses the selection only when it exists and the scope is Selection. For example,
            // after Init with a two-element selection the scope is Selection and _selected is
            // sent. If the user switches to All, _items is sent. A null selection always falls
            // back to _items.
            Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam param = _selected != null && Type == PrintType.Selection ? _selected : _items;
            IsBusy = true;
            // The request runs through the service's Begin/End method pair. The callback gets the
            // list of data items, or null, and the param captured above, so it does not depend on
            // the fields that are cleared below.
            _adminService.InvokeAsync<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam, System.Collections.Generic.List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PaginatorClientSettingsDataItem>>(
                service => service.BeginGetPaginatorClientSettingsDataItems,
                service => service.EndGetPaginatorClientSettingsDataItems,
                param,
                result => {
                    IsBusy = false;
                    // A null result skips both printing and preview, but the close request below
                    // still runs.
                    if (result != null) {
                        Print(preview, result);
                    }
                    // The close is requested with true whether or not anything was printed. In the
                    // preview case this happens after the preview dialog's ShowDialogModel call
                    // returns.
                    RaiseCloseRequest(true);
                });
            // Cleared right after the request starts, so a second Print before another Init hits
            // the null check above and returns true without sending a duplicate request.
            _items = null;
            return false;
        }
        /// <summary>
        /// Builds a portrait PrintHelper titled from the Clients resource "DefaultView.Title". The
        /// ClientsPaginator receives the fetched items together with this view model, which carries
        /// the Print* flags. The same printer object serves both the preview and the direct print
        /// path.
        /// </summary>
        private void Print(bool preview, System.Collections.Generic.IList<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PaginatorClientSettingsDataItem> items) {
            Dalnolio.AntiVirus.Business.Admin.Controls.Printing.PrintHelper printer = new Dalnolio.AntiVirus.Business.Admin.Controls.Printing.PrintHelper(Dalnolio.AntiVirus.Business.Admin.Controls.Printing.PageOrientation.Portrait, Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources.Res>.Get("DefaultView.Title"), new Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing.ClientsPaginator(items, this));
            // Preview path: opens the simple print preview dialog resizable and maximized, with no
            // dialog buttons, and titled with the two joined resource strings. The printer is
            // handed over in the Init callback.
            if (preview) {
                _uiVisualizer.ShowDialogModel<Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels.ISimplePrintPreviewDialogViewModel>(this, new Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService.DialogOptions {
                    AllowResize = true,
                    OpenMaximized = true,
                    Buttons = null,
                    Title = Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.PrintPreview") + " - " + Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.ClientsTitle"),
                    Init = o => {
                        // The created dialog model arrives as an object. If it does not implement
                        // the preview interface, the printer is never passed to it and the preview
                        // has nothing to show.
                        Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels.ISimplePrintPreviewDialogViewModel previewModel = o as Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels.ISimplePrintPreviewDialogViewModel;
                        if (previewModel != null) {
                            previewModel.Init(printer);
                        }
                    }
                });
                // Returning here keeps the preview path from also sending the document straight to
                // the printer.
                return;
            }
            // Direct path, taken only when preview is false.
            printer.Print();
        }
        /// <summary>
        /// Must be called before Print. It picks the scope and stores both parameter sets; the
        /// caller's objects themselves are kept, not duplicated. A null selection, or one with zero
        /// elements, gives All; one or more elements give Selection.
        /// </summary>
        public void Init(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam selected, Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParam items) {
            if (selected == null || !System.Linq.Enumerable.Any<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.IDsParamElem>(selected)) {
                Type = PrintType.All;
            } else {
                Type = PrintType.Selection;
            }
            // Whether restricting to the selection is offered follows the scope chosen above. For
            // example, an empty selection gives All and false, and a one-element selection gives
            // Selection and true.
            PrintOnlySelectionEnabled = Type == PrintType.Selection;
            _selected = selected;
            // Setting _items again re-arms Print after an earlier request has cleared it.
            _items = items;
        }
        /// <summary>
        /// All sends the full parameter set. Selection sends the selected set, but only when one
        /// was stored; otherwise Print falls back to the full set.
        /// </summary>
        public enum PrintType {
            All,
            Selection
        }
    }
}
