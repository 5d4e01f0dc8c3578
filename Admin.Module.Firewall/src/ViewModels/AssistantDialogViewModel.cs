/*
 * Dialog view model for building new firewall rules in one of four ways: an application rule, a
 * port rule, a pick from the built-in default rules, or a copy of an existing policy. The
 * constructor wires the commands, loads the default rules and creates the AssistantDialog view
 * with itself as DataContext. Init must then supply the client tree items and tenant items, which
 * are passed on to the file selector, and the existing policies offered for copying. Apply sets
 * IsApply and asks to close. The caller then reads the result through GetItems, which branches on
 * SelectedActionIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels
{
    /// <summary>
    /// NonShared gives every import its own instance, so values such as Policies and the chosen
    /// action start fresh for each dialog.
    /// </summary>
    [Export(typeof(IAssistantDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AssistantDialogViewModel : ViewDialogModelBase, IAssistantDialogViewModel
    {
        #region fields

        private readonly IUIVisualizerService _uiVisualizer;
        /// <summary>
        /// The order here is the order exposed through DirectionItems.
        /// </summary>
        private readonly TabPolicy.Direction[] _direction = new[] { TabPolicy.Direction.In, TabPolicy.Direction.Out, TabPolicy.Direction.InOut};
        /// <summary>
        /// Read only by GetItems under ActionIndex.Default; this class never adds to it, so its
        /// contents come from whatever binds to SelectedItems.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRuleViewModel>  _selectedItems = new ObservableCollectionEx<FirewallRuleViewModel>();
        private readonly TabPolicy.Access[] _access = new[] { TabPolicy.Access.Deny, TabPolicy.Access.Allow };
        private readonly ObservableCollectionEx<FirewallRuleViewModel> _defaultPolicies = new ObservableCollectionEx<FirewallRuleViewModel>();
        /// <summary>
        /// Filled by Init; these are the candidates for SelectedPolicy when the Copy action is
        /// used.
        /// </summary>
        private readonly ObservableCollectionEx<FirewallRule> _policies = new ObservableCollectionEx<FirewallRule>();
        /// <summary>
        /// Held only to hand on to the file/folder selector in OnSelectApplication; null until Init
        /// runs.
        /// </summary>
        private IEnumerable<ClientTreeItem> _clientTreeItems;
        private IEnumerable<TenantItem> _tenantItems;

        #endregion

        #region properties

        /// <summary>
        /// Set only by OnApply and never reset, so it stays false when the dialog is cancelled or
        /// closed another way.
        /// </summary>
        public bool IsApply { get; private set; }

        public Control View { get; private set; }
        
        public ICommand SelectApplicationCommand { get; private set; }

        public ICommand ApplyCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public IEnumerable<TabPolicy.Direction> DirectionItems
        {
            get { return _direction; }
        }

        public ObservableCollectionEx<FirewallRuleViewModel> SelectedItems
        {
            get { return _selectedItems; }
        }

        public TabPolicy.Direction Direction
        {
            // Until the user picks a value, the direction defaults to Out.
            get { return GetValue("Direction", TabPolicy.Direction.Out); }
            set { SetValue("Direction", value); }
        }

        public IEnumerable<TabPolicy.Access> AccessItems
        {
            get { return _access; }
        }
        
        public TabPolicy.Access Access
        {
            // Until the user picks a value, the access defaults to Deny.
            get { return GetValue("Access", TabPolicy.Access.Deny); }
            set { SetValue("Access", value); }
        }

        public static Dictionary<TabPolicy.Protocol, string> ProtocolItems
        {
            get { return ProtocolExtensions.Items; }
        }

        public Dictionary<int, string> PortItems
        {
            get { return PortNameConverter.Items; }
        }

        /// <summary>
        /// -1 means no action has been chosen. GetItems casts it to ActionIndex, and -1 matches no
        /// case, so it yields an empty array.
        /// </summary>
        public int SelectedActionIndex
        {
            get { return GetValue("SelectedActionIndex", -1); }
            set { SetValue("SelectedActionIndex", value); }
        }

        public bool SpecifyApplication
        {
            get { return GetValue<bool>("SpecifyApplication"); }
            set { SetValue("SpecifyApplication", value); }
        }

        public string ApplicationName
        {
            get { return GetValue<string>("ApplicationName"); }
            set { SetValue("ApplicationName", value); }
        }
       
        public TabPolicy.Protocol Protocol
        {
            get { return GetValue("Protocol", TabPolicy.Protocol.TCP); }
            set { SetValue("Protocol", value); }
        }

        public string Port
        {
            // Free-text port defaulting to "80"; GetItems parses it only when SelectedPort is not
            // positive.
            get { return GetValue("Port", "80"); }
            set { SetValue("Port", value); }
        }
        public int SelectedPort
        {
            // Defaults to 0, which GetItems treats as "fall back to the typed Port text".
            get { return GetValue<int>("SelectedPort"); }
            set { SetValue("SelectedPort", value); }
        }

        public ObservableCollection<FirewallRuleViewModel> DefaultPolicies
        {
            get { return _defaultPolicies; }
        }

        public ObservableCollection<FirewallRule> Policies
        {
            get { return _policies; }
        }

        public FirewallRule SelectedPolicy
        {
            get { return GetValue<FirewallRule>("SelectedPolicy"); }
            set { SetValue("SelectedPolicy", value); }
        } 

        #endregion

        [ImportingConstructor]
        public AssistantDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            _uiVisualizer = uiVisualizer;

            SelectApplicationCommand = new DelegateCommand(OnSelectApplication);
            ApplyCommand = new DelegateCommand(OnApply);
            CancelCommand = new DelegateCommand(OnCancel);

            // The default rules offered under ActionIndex.Default.
            _defaultPolicies.AddRange(RuleEntryHelper.GetDefaultRules().Select(item => item.Key));

            // The view is created last, so its bindings see commands and default policies that
            // already exist.
            View = new AssistantDialog();
            View.DataContext = this;
        }

        #region method
        /// <summary>
        /// Must be called before OnSelectApplication or the Copy action can work. The policies are
        /// appended to the collection rather than replacing it.
        /// </summary>
        public void Init(IEnumerable<ClientTreeItem> clientTreeItems, IEnumerable<TenantItem> tenantItems, IEnumerable<FirewallRule> policies)
        {
            _clientTreeItems = clientTreeItems;
            _tenantItems = tenantItems;
            _policies.AddRange(policies);
        }

        private void OnSelectApplication(object obj)
        {
            // Shows the selector modally. Init configures it with the stored client and tenant
            // items. In Click, returning true lets the dialog close and returning false keeps it
            // open.
            _uiVisualizer.ShowDialogModel<IFileFolderSelectorDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Controls.Resources.Res>.Get("ExcludePathsDialog.lblDlgTitelSeartchApplication"),
                Init = o =>
                {
                    var viewModel = o as FileFolderSelectorDialogViewModel;
                    if (viewModel == null)
                    {
                        // Reached when the supplied dialog model is not the concrete
                        // FileFolderSelectorDialogViewModel.
                        throw new ArgumentNullException("o");
                    }
                    viewModel.Init(ClientItemSelectorType.ClientsOrGroups, _clientTreeItems, _tenantItems, true);
                },

                Click = (o, b) =>
                {
                    // Any click that is not a commit closes the selector without touching
                    // ApplicationName.
                    if (!b.IsCommit())
                        return true;

                    var viewModel = o as FileFolderSelectorDialogViewModel;
                    // A commit with an invalid selection keeps the selector open.
                    if (viewModel == null || !viewModel.IsValid)
                        return false;

                    // A valid commit with no file name closes the selector but keeps the previous
                    // ApplicationName.
                    if (!string.IsNullOrEmpty(viewModel.SelectedFileName))
                    {
                        ApplicationName = viewModel.SelectedFileName;
                    }
                    return true;
                }
            });
        }

        private void OnApply(object obj)
        {
            // IsApply is set before the close request, so code reacting to the close already sees
            // it as true.
            IsApply = true;
            RaiseCloseRequest(true);
        }

        private void OnCancel(object obj)
        {
            RaiseCloseRequest(false);
        }
        
        /// <summary>
        /// Builds the rules for the chosen action and reports that action through index. Every path
        /// that produces nothing returns an empty array, never null.
        /// </summary>
        public IEnumerable<FirewallRule> GetItems(out ActionIndex index)
        {
            index = (ActionIndex)SelectedActionIndex;
            switch (index)
            {
                case ActionIndex.Application:
                    {
                        // With no application name, the case breaks out and the method returns an
                        // empty array.
                        if (!string.IsNullOrEmpty(ApplicationName))
                        {
                            string name;
                            if (ApplicationName.LastIndexOf(@"\", StringComparison.InvariantCulture) >= 0)
                            {
                                // The rule name is the text after the last backslash plus "/" and
                                // a resource string. For example, "C:\Tools\app.exe" gives
                                // "app.exe/" followed by that resource text. A name without a
                                // backslash uses the resource text alone.
                                name = ApplicationName.Substring(ApplicationName.LastIndexOf(@"\", StringComparison.InvariantCulture) + 1) + "/" + ResHelper<Res>.Get("RuleSetsView.strFormatAssistentApplicationRuleName");
                            }
                            else
                            {
                                name = ResHelper<Res>.Get("RuleSetsView.strFormatAssistentApplicationRuleName");
                            }

                            return new[]
                            {
                                new FirewallRule
                                {
                                    Name = name,
                                    ApplicationNames = ApplicationName,
                                    Direction = Direction,
                                    Access = Access,
                                    Protocol = TabPolicy.Protocol.All,
                                    UseCase = TabPolicy.UseCase.FWCase_If_apply,
                                    Description = ResHelper<Res>.Get("RuleSetsView.strDefaultAssistentDescription"),
                                    Active = true,
                                }
                            };
                        }
                    }
                    break;

                case ActionIndex.Port:
                    {
                        int port;
                        // A positive SelectedPort wins; otherwise Port is parsed. For example,
                        // with SelectedPort 0 and Port "8080" the port is 8080. With Port "abc"
                        // the port becomes -1 and StartPort is written as "-1".
                        if (SelectedPort > 0)
                        {
                            port = SelectedPort;
                        }
                        else if (!int.TryParse(Port, out port))
                        {
                            port = -1;
                        }
                        var rule = new FirewallRule
                        {
                            Direction = Direction,
                            Access = Access,
                            Protocol = Protocol,
                            StartPort = port.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            UseCase = TabPolicy.UseCase.FWCase_If_apply,
                            Description = ResHelper<Res>.Get("RuleSetsView.strDefaultAssistentDescription"),
                            Active = true,
                        };

                        string typeString;
                        // Picks the first part of the name: the file name after the last
                        // backslash, the System resource text when no application or no backslash
                        // is given, or the Port resource text when no application is specified.
                        if (SpecifyApplication)
                        {
                            if (string.IsNullOrEmpty(ApplicationName))
                            {
                                typeString = ResHelper<Res>.Get("RuleSetsView.strSystem");
                            }
                            else
                            {
                                // The application is attached only when SpecifyApplication is on
                                // and a name is present.
                                rule.ApplicationNames = ApplicationName;
                                if (ApplicationName.LastIndexOf(@"\", StringComparison.InvariantCulture) >= 0)
                                {
                                    typeString = ApplicationName.Substring(
                                        ApplicationName.LastIndexOf(@"\", StringComparison.InvariantCulture) + 1);
                                }
                                else
                                {
                                    typeString = ResHelper<Res>.Get("RuleSetsView.strSystem");
                                }
                            }
                        }
                        else
                        {
                            typeString = ResHelper<Res>.Get("RuleSetsView.strPort");
                        }

                        // The name has the form "type/port (protocol)". For example, with an
                        // application "C:\app.exe" and port 443 it is "app.exe/" followed by
                        // PortNameConverter's text for 443 and then the protocol text in
                        // parentheses.
                        rule.Name = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}/{1} ({2})",
                            typeString, PortNameConverter.Convert(port), ProtocolExtensions.ConvertToString(Protocol));

                        return new[]
                        {
                            rule
                        };
                    }

                case ActionIndex.Default:
                    // Returns the rules wrapped by the selected default-rule view models.
                    return SelectedItems.Select(rule => rule.FirewallRule).ToArray();

                case ActionIndex.Copy:
                    {
                        if (SelectedPolicy != null)
                        {
                            // The copy starts from SelectedPolicy. Its ID is cleared so it does
                            // not carry the source rule's ID, its name gets the "copy of" prefix,
                            // and it is forced active.
                            var rule = new FirewallRule(SelectedPolicy);
                            rule.ID = null;
                            rule.Name = ResHelper<Res>.Get("RuleSetsView.CopyOf") + " " + SelectedPolicy.Name;
                            rule.Active = true;
                            return new[] { rule };
                        }
                    }
                    break;
            }

            // Reached for an unknown index (including -1), an empty application name, or Copy with
            // nothing selected.
            return Array.Empty<FirewallRule>();
        }
        #endregion

        /// <summary>
        /// The integer values match SelectedActionIndex, which GetItems casts directly to this
        /// enum.
        /// </summary>
        public enum ActionIndex
        {
            Application = 0,
            Port = 1,
            Default = 2,
            Copy = 3,
        }
    }
}
