/*
 * Drives a dialog for choosing or typing a server machine name. UpdateView fetches computer and
 * static-folder nodes asynchronously, fills ServerList sorted by display name and preselects the
 * first entry. That selection copies the entry's name into ComputerName through the SelServerValue
 * setter. ComputerName is checked by a validation rule registered in the constructor, and IsValid
 * runs that rule on demand, while IsInstallEnable only requires a non-empty name.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IInstallServerDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class InstallServerDialogViewModel : ValidationViewModel, IInstallServerDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;

        public ObservableCollectionEx<ClientTreeItem> ServerList { get; } = new ObservableCollectionEx<ClientTreeItem>();

        [ImportingConstructor]
        public InstallServerDialogViewModel(IAdminServiceProvider adminService, IUISyncContext uiSync)
        {
            _adminService = adminService;
            
            View = new Controls.Dialogs.InstallServerDialog { DataContext = this };

            // The rule reads the backing field each time it is evaluated, so it checks the current
            // name. Its error message comes from the Rule attribute on ComputerName.
            AddRule(nameof(ComputerName), new ValidateRule(() => IsValidMachineName(_computerName)));
        }

        public bool IsBusy
        {
            get { return GetValue<bool>(nameof(IsBusy)); }
            set { SetValue(nameof(IsBusy), value); }
        }

        private ClientTreeItem _selServerValue;
        public ClientTreeItem SelServerValue
        {
            get
            {
                return _selServerValue;
            }
            set
            {
                if (_selServerValue != value)
                {
                    _selServerValue = value;
                    // Setting the selection to null leaves the typed ComputerName unchanged.
                    if (value != null)
                        ComputerName = value.Name;
                    NotifyPropertyChanged(nameof(SelServerValue));
                }
            }
        }

        private string _computerName;
        [Rule(typeof(Controls.Resources.Res), "Common.ErrorInvalidServer")]
        public string ComputerName
        {
            get
            {
                return _computerName;
            }
            set
            {
                if (_computerName != value)
                {
                    _computerName = value;
                    // IsInstallEnable is derived from the name, so it is notified together with
                    // it.
                    NotifyPropertyChanged(nameof(ComputerName),nameof(IsInstallEnable));
                }
            }
        }
        
        public bool IsInstallEnable => !string.IsNullOrEmpty(_computerName);

        public Control View { get; }

        public void UpdateView(string serverName)
        {
            IsBusy = true;

            _adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(
            srv => srv.BeginGetNodes,
            srv => srv.EndGetNodes,
            new GetNodesParam
            {
                ServerNames = new List<string> { serverName },
                IncludeActiveDirectory = true,
                NodeTypes = new List<NetgroupType>
                {
                    NetgroupType.COMPUTER,
                    NetgroupType.FOLDER_STATIC
                }
            }, 
            list =>
            {
                // A null result leaves the previous list and selection as they were, but IsBusy is
                // still reset below so the dialog does not stay busy.
                if(list != null)
                {
                    ServerList.ReplaceRange(list.OrderBy(x => x.DisplayName));

                    if (ServerList.Any())
                    {
                        SelServerValue = ServerList.First();
                    }
                }

                IsBusy = false;
                // Raises both names again after the callback, whether or not the list or selection
                // changed.
                NotifyPropertyChanged(nameof(SelServerValue), nameof(ServerList));
            });
        }

        public bool IsValid()
        {
            return Validate(nameof(ComputerName));
        }

        /// <summary>
        /// Accepts host names and IP literals in canonical form. Input that is empty, whitespace
        /// only, longer than 255 characters or contains a space fails at once.
        /// </summary>
        private  bool IsValidMachineName(string machineName)
        {
            if (string.IsNullOrWhiteSpace(machineName) || machineName.Length > 255)
                return false;

            if (machineName.Contains(' '))
                return false;

            IPAddress ip;
            if (IPAddress.TryParse(machineName, out ip))
                return ip.ToString() == machineName;

            // Reached only when IP parsing failed, so dotted-digit strings such as 1.2.3.4.5 are
            // rejected rather than taken as host names.
            if (machineName.Replace(".", "").ToArray().All(Char.IsDigit))
                return false;

            // Valid IPv6 forms such as ::1 have already returned above, so any other text with a
            // colon is refused.
            if (machineName.Contains(':'))
                return false;
            
            return true;
        }
    }
}
