/*
 * Edits a single firewall rule in a dialog, working directly on the FirewallRule object passed to
 * Init. Init copies the rule's UseCase flags, time window and address strings into bindable
 * properties. The three commands open child dialogs that either edit the same rule object or
 * replace its address type. ApplyChanges then writes the bindable state back into the rule's flags
 * and fields. Name writes through to the rule at once, while the other editable values are held by
 * the base class until ApplyChanges, so Init must run before anything that reads FirewallRule.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    [Export(typeof(INewRuleDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NewRuleDialogViewModel : ViewDialogModelBase, INewRuleDialogViewModel
    {
        private readonly IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// Enum values are read once per instance and exposed as the choices for the direction and
        /// access selectors.
        /// </summary>
        private readonly TabPolicy.Direction[] _direction = (TabPolicy.Direction[])typeof(TabPolicy.Direction).GetEnumValues();
        private readonly TabPolicy.Access[] _access = (TabPolicy.Access[])typeof(TabPolicy.Access).GetEnumValues();
        private IEnumerable<ClientTreeItem> _clientTreeItems;
        private IEnumerable<TenantItem> _tenantItems;

        public Control View { get; private set; }

        public ICommand AttachApplicationsCommand { get; private set; }

        public ICommand AttachServiceCommand { get; private set; }

        public ICommand SelectAddressTypeCommand { get; private set; }

        public IEnumerable<TabPolicy.Direction> DirectionItems => _direction;

        public IEnumerable<TabPolicy.Access> AccessItems => _access;

        public FirewallRule FirewallRule { get; set; }
        
        public static Dictionary<TabPolicy.Protocol, string> ProtocolCollection => ProtocolExtensions.Items;
        
        public bool SpecifyProtocol
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool SpecifyTimeWindow
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public DateTime StartTime
        {
            get { return GetValue(DateTimeEx.MinValue); }
            set { SetValue(value); }
        }

        public DateTime EndTime
        {
            get { return GetValue(DateTimeEx.MinValue); }
            set { SetValue(value); }
        }

        public Days Days
        {
            get { return GetValue<Days>(); }
            set { SetValue(value); }
        }

        public bool SpecifyAddress
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// True only when the address type is a literal IPv4 or IPv6 address; WINS, gateway and DNS
        /// types have no typed address to enter.
        /// </summary>
        public bool IPRangeEnabled => FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv4) || FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv6);

        [LocalizableRequired(typeof(Controls.Resources.Res), "Common.ErrorName")]
        public string Name
        {
            get { return FirewallRule.Name; }
            set
            {
                if (FirewallRule.Name == value) return;
                FirewallRule.Name = value;
                NotifyPropertyChanged(nameof(Name));
            }
        }

        [Rule(typeof(Controls.Resources.Res), "Common.Error")]
        public string IPRangeStart
        {
            // For IPv4/IPv6 the stored text is returned; otherwise a localized label is shown for
            // WINS, then gateway, then DNS, checked in that order, and null if none is set. For
            // example, a UseCase holding Gateway but neither IPv4 nor IPv6 yields the gateway
            // label, while the setter still stores whatever is typed.
            get
            {
                return FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv4) || FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv6)
                                                     ? GetValue<string>()
                                                     : FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.Wins) ? ResHelper<Resources.Res>.Get("SelectAddressTypeDialog.cmbxWINSServer")
                                                     : FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.Gateway) ? ResHelper<Resources.Res>.Get("SelectAddressTypeDialog.cmbxItemGateway") :
                                                      FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.DNS) ? ResHelper<Resources.Res>.Get("SelectAddressTypeDialog.cmbxItemDNS") : null;
            }
            set { SetValue(value); }
        }

        public bool SpecifyAddressTo
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        [Rule(typeof(Controls.Resources.Res), "Common.Error")]
        public string IPRangeEnd
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        public bool IsEditable
        {
            // Defaults to true until Init sets it from the rule.
            get { return GetValue(true); }
            private set { SetValue(value); }
        }

        [ImportingConstructor]
        public NewRuleDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            AttachApplicationsCommand = new DelegateCommand(OnAttachApplications);
            AttachServiceCommand = new DelegateCommand(OnAttachService);
            SelectAddressTypeCommand = new DelegateCommand(OnSelectAddressType);

            // Registering the validators under these property names lets the Validate call in
            // IsValid run them.
            AddRule(nameof(IPRangeStart), new ValidateRule(IsIPRangeStartValid));
            AddRule(nameof(IPRangeEnd), new ValidateRule(IsIPRangeEndValid));

            // Each instance creates its own view and binds it to itself, which fits the NonShared
            // creation policy.
            View = new NewRuleDialog();
            View.DataContext = this;
        }

        public void Init(FirewallRule item, IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems)
        {
            FirewallRule = item;
            _clientTreeItems = clientTreeItems;
            _tenantItems = tenantItems;
            // The result is true only when item is non-null and PreventEditing is false; a null
            // item gives false.
            IsEditable = item?.PreventEditing == false;
            var useCase = item?.UseCase;
            SpecifyProtocol = useCase.HasFlag(TabPolicy.UseCase.Protocol);
            SpecifyTimeWindow = useCase.HasFlag(TabPolicy.UseCase.TimeWindow);
            // A missing time or the DateTimeEx.MinValue sentinel is skipped, so the property keeps
            // its stored value, which on a fresh instance is the MinValue default.
            if (FirewallRule.StartTime.HasValue && FirewallRule.StartTime != DateTimeEx.MinValue) StartTime = FirewallRule.StartTime.Value;
            if (FirewallRule.EndTime.HasValue && FirewallRule.EndTime != DateTimeEx.MinValue) EndTime = FirewallRule.EndTime.Value;
            Days = FirewallRule.Days;

            // Any of the five address kinds turns on the address section, but only RangeIp also
            // turns on the "to" part.
            SpecifyAddress = useCase.HasFlag(TabPolicy.UseCase.IPRange) || useCase.HasFlag(TabPolicy.UseCase.RangeIp) || useCase.HasFlag(TabPolicy.UseCase.Gateway) || useCase.HasFlag(TabPolicy.UseCase.DNS) || useCase.HasFlag(TabPolicy.UseCase.Wins);
            SpecifyAddressTo = useCase.HasFlag(TabPolicy.UseCase.RangeIp);
            // Only non-null strings are copied, so a rule without addresses leaves the fields at
            // their defaults.
            if (FirewallRule.IPRangeStart != null) IPRangeStart = FirewallRule.IPRangeStart;
            if (FirewallRule.IPRangeEnd != null) IPRangeEnd   = FirewallRule.IPRangeEnd;
        }

        private void OnAttachService(object obj)
        {
            // The port dialog gets a FirewallRuleViewModel wrapping this same rule, so on commit
            // UpdateItem writes ports into the shared rule. A non-commit result returns true
            // without writing anything, and a view model of the wrong type returns false.
            _uiVisualizer.ShowDialogModel<IPortNumbersDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                Title = ResHelper<Resources.Res>.Get("NewRuleDialog.lblPortNumbers"),
                Init = o =>
                {
                    var port = o as PortNumbersDialogViewModel;
                    // Throws if the dialog supplies a view model that is not the concrete port
                    // dialog type.
                    if (!(o is PortNumbersDialogViewModel)) throw new ArgumentNullException(nameof(o));
                    port.Init(new FirewallRuleViewModel(FirewallRule));
                },
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var viewModel = o as PortNumbersDialogViewModel;
                    if (viewModel == null) return false;
                    viewModel.UpdateItem();
                    return true;
                }
            });
        }

        private void OnAttachApplications(object obj)
        {
            // Uses the same pattern as the port dialog, also passing the client tree and tenant
            // lists kept from Init.
            _uiVisualizer.ShowDialogModel<IApplicationDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                Title = ResHelper<Resources.Res>.Get("NewRuleDialog.ApplicationsDialogTitle"),
                Init = o =>
                {
                    var dialogViewModel = o as ApplicationDialogViewModel;
                    dialogViewModel.Init(
                        new FirewallRuleViewModel(FirewallRule), _clientTreeItems, _tenantItems);
                },
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var dialogViewModel = o as ApplicationDialogViewModel;
                    dialogViewModel.UpdateItem();
                    return true;
                }
            });
        }

        private void OnSelectAddressType(object obj)
        {
            // The child dialog starts from the current UseCase. On commit the rule's whole UseCase
            // is replaced by the dialog's value, and change notices make IPRangeStart switch
            // between typed text and a label and refresh IPRangeEnabled.
            _uiVisualizer.ShowDialogModel<ISelectAddressTypeDialogViewModel>(this, new DialogOptions
            {
                IsGlobalScrollViewerEnabled = false,
                Title = ResHelper<Resources.Res>.Get("SelectAddressTypeDialog.Title"),
                Init = o =>
                {
                    var dialogViewModel = o as SelectAddressTypeDialogViewModel;
                    dialogViewModel.UseCase = FirewallRule.UseCase;
                },
                Click = (o, b) =>
                {
                    if (!b.IsCommit()) return true;
                    var dialogViewModel = o as SelectAddressTypeDialogViewModel;
                    FirewallRule.UseCase = dialogViewModel.UseCase;
                    NotifyPropertyChanged("IPRangeMask", nameof(IPRangeStart), nameof(IPRangeEnabled));
                    return true;
                }
            });
        }

        public bool IsValid()
        {
            // Runs the rules for Name and both address fields and returns the base class's
            // combined result.
            return Validate(nameof(Name), nameof(IPRangeEnd), nameof(IPRangeStart));
        }

        public void ApplyChanges()
        {
            // Turning the protocol off also clears the application names, the referenced
            // applications and the port range.
            if (SpecifyProtocol)
                FirewallRule.UseCase |= TabPolicy.UseCase.Protocol;
            else
            {
                FirewallRule.UseCase &= ~TabPolicy.UseCase.Protocol;
                FirewallRule.ApplicationNames = null;
                FirewallRule.ReferenceApplications = null;
                FirewallRule.StartPort = null;
                FirewallRule.EndPort = null;
            }
            // With the time window off, both times become null and Days becomes 0, so no stale
            // schedule remains on the rule.
            if (SpecifyTimeWindow)
            {
                FirewallRule.UseCase |= TabPolicy.UseCase.TimeWindow;
                FirewallRule.StartTime = StartTime;
                FirewallRule.EndTime = EndTime;
                FirewallRule.Days = Days;
            }
            else
            {
                FirewallRule.StartTime = null;
                FirewallRule.EndTime = null;
                FirewallRule.Days = 0;
                FirewallRule.UseCase &= ~TabPolicy.UseCase.TimeWindow;
            }
            if (SpecifyAddress)
            {
                // Address values are parsed only for IPv4/IPv6 types; for WINS, gateway or DNS
                // only the IPRange and RangeIp flags are removed.
                if (FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv4) || FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv6))
                {
                    IPAddress address;
                    FirewallRule.UseCase |= TabPolicy.UseCase.IPRange;
                    // From here on the rule never keeps a null address string.
                    if (FirewallRule.IPRangeStart == null) FirewallRule.IPRangeStart = string.Empty;
                    if (FirewallRule.IPRangeEnd   == null) FirewallRule.IPRangeEnd   = string.Empty;

                    if (IPAddress.TryParse(IPRangeStart.Replace("_", String.Empty).Trim(), out address))
                    {
                        FirewallRule.IPRangeStart = address.ToString();
                        if (address.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            FirewallRule.UseCase &= ~TabPolicy.UseCase.IPv4;
                            FirewallRule.UseCase |= TabPolicy.UseCase.IPv6;
                        }
                        else
                        {
                            FirewallRule.UseCase &= ~TabPolicy.UseCase.IPv6;
                            FirewallRule.UseCase |= TabPolicy.UseCase.IPv4;
                        }

                        if (SpecifyAddressTo)
                        {
                            FirewallRule.UseCase |= TabPolicy.UseCase.RangeIp;
                            // An end that does not parse leaves the previously stored end
                            // unchanged while RangeIp is still set.
                            if (IPAddress.TryParse(
                                IPRangeEnd.Replace("_", String.Empty).Trim(), out address))
                                FirewallRule.IPRangeEnd = address.ToString();
                        }
                        else
                        {
                            // A single address clears the range flag and empties the end.
                            FirewallRule.UseCase &= ~TabPolicy.UseCase.RangeIp;
                            FirewallRule.IPRangeEnd = string.Empty;
                        }
                    }
                }
                else
                    FirewallRule.UseCase &= ~(TabPolicy.UseCase.IPRange | TabPolicy.UseCase.RangeIp);
            }
            else
            {
                // Every address-kind flag is cleared. If a protocol is specified, IPv4 is then set
                // back, so Protocol with no address ends as Protocol plus IPv4.
                FirewallRule.UseCase &= ~(TabPolicy.UseCase.IPRange | TabPolicy.UseCase.RangeIp | TabPolicy.UseCase.IPv4 | TabPolicy.UseCase.IPv6
                                          | TabPolicy.UseCase.DNS | TabPolicy.UseCase.Gateway | TabPolicy.UseCase.Wins);
                if (SpecifyProtocol) FirewallRule.UseCase |= TabPolicy.UseCase.IPv4;
            }
        }

        /// <summary>
        /// Passes when the address section is off or the type is not IPv4/IPv6; otherwise the text
        /// must parse after underscore removal and trimming. Validating also sets the IPRange flag
        /// and fills a null start with an empty string on the rule.
        /// </summary>
        private bool IsIPRangeStartValid()
        {
            if (!SpecifyAddress) return true;
            if (!FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv4) && !FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv6)) return true;

            FirewallRule.UseCase |= TabPolicy.UseCase.IPRange;
            if (FirewallRule.IPRangeStart == null) FirewallRule.IPRangeStart = string.Empty;

            IPAddress address;
            return IPRangeStart != null && IPAddress.TryParse(IPRangeStart.Replace("_", String.Empty).Trim(), out address);
        }

        private bool IsIPRangeEndValid()
        {
            // Checked only when both the address section and the "to" part are on; like the start
            // check, it sets RangeIp on the rule and fills a null end.
            if (!SpecifyAddress || !SpecifyAddressTo) return true;
            if (!FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv4) && !FirewallRule.UseCase.HasFlag(TabPolicy.UseCase.IPv6)) return true;

            if (FirewallRule.IPRangeEnd == null) FirewallRule.IPRangeEnd = string.Empty;
            FirewallRule.UseCase |= TabPolicy.UseCase.RangeIp;

            IPAddress address;
            return IPRangeEnd != null && IPAddress.TryParse(IPRangeEnd.Replace("_", String.Empty).Trim(), out address);
        }
    }
}
