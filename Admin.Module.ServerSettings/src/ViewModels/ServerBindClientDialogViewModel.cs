/*
 * Backs a dialog listing a server's client bindings. The dialog view is created in the constructor
 * with this object as its data context. Init clears the list, marks the model busy, asks the admin
 * service for the client-server mapping of the given server, and fills ClientMapping when the
 * asynchronous reply arrives.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// NonShared makes the container build a new instance, with its own dialog view, for each
    /// import.
    /// </summary>
    [Export(typeof(IServerBindClientDialogViewModel))]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared)]
    public class ServerBindClientDialogViewModel : ViewModel, IServerBindClientDialogViewModel, IDialogViewModel
    {
        #region Fields

        /// <summary>
        /// Used only for the asynchronous mapping request in Init.
        /// </summary>
        private readonly IAdminServiceProvider _adminService;

        /// <summary>
        /// Is cleared at the start of each Init and refilled from the service reply.
        /// </summary>
        private readonly ObservableCollectionEx<BindingClientEntry> _clientMapping =
            new ObservableCollectionEx<BindingClientEntry>();

        /// <summary>
        /// Nothing in this class writes to this collection; it is exposed only through
        /// SelectedClients.
        /// </summary>
        private readonly ObservableCollectionEx<BindingClientEntry> _selectedClients =
            new ObservableCollectionEx<BindingClientEntry>();

        #endregion

        #region Properties

        /// <summary>
        /// The dialog control, created once per instance and bound to this view model.
        /// </summary>
        public System.Windows.Controls.Control View { get; private set; }

        public bool IsBusy
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        public ObservableCollectionEx<BindingClientEntry> ClientMapping
        {
            get { return _clientMapping; }
        }

        public ObservableCollectionEx<BindingClientEntry> SelectedClients
        {
            get { return _selectedClients; }
        }

        #endregion

        [ImportingConstructor]
        public ServerBindClientDialogViewModel(IAdminServiceProvider adminService)
        {
            _adminService = adminService;
            // The view is created here rather than lazily, so every instance owns exactly one
            // dialog whose DataContext is this object.
            View = new ServerBindClientDialog();
            View.DataContext = this;
        }

        public void Init(ServerItem serverItem)
        {
            // A null server leaves both the busy flag and the current list unchanged.
            if(serverItem == null)
                return;
            // Stays true from the request until the reply callback has filled the list.
            IsBusy = true;
            // The list is emptied before the request goes out, so it stays empty while IsBusy is
            // true.
            _clientMapping.Clear();
            // The request passes serverItem.ServerName, while the filter in the callback compares
            // against serverItem.Name.
            _adminService.InvokeAsync<string, List<NetgroupMmsItem>>(
                c => c.BeginGetClientServerMapping, c => c.EndGetClientServerMapping, serverItem.ServerName, r => {
                                                                                                                // Each NetgroupMmsItem becomes a BindingClientEntry
                                                                                                                // holding its server, machine name, netgroup ID and
                                                                                                                // assigned server, with ReadOnly, IsBindOrig and
                                                                                                                // IsBindNew all false. An entry is added only when
                                                                                                                // EqualsI of its assigned server against
                                                                                                                // serverItem.Name is false. For example, if
                                                                                                                // serverItem.Name is S1, a client assigned to S1 is
                                                                                                                // dropped and a client assigned to S2 is kept.
                                                                                                                foreach (
                                                                                                                    var
                                                                                                                        entry
                                                                                                                    in
                                                                                                                    r.Select(
                                                                                                                        ng
                                                                                                                        =>
                                                                                                                        new BindingClientEntry
                                                                                                                        {
                                                                                                                            ServerName = ng.ServerName,
                                                                                                                            ClientName = ng.MachineName,
                                                                                                                            NetgroupID = ng.NetgroupID,
                                                                                                                            BindServerName = ng.AssignedServer,
                                                                                                                            ReadOnly = false,
                                                                                                                            IsBindOrig = false,
                                                                                                                            IsBindNew = false
                                                                                                                        }))
                                                                                                                    if (!entry.BindServerName.EqualsI(serverItem.Name))
                                                                                                                        _clientMapping.Add(entry);
                                                                                                                // Refresh runs once after all entries are added.
                                                                                                                _clientMapping.Refresh();
                                                                                                                // Cleared only here in the success callback, so if
                                                                                                                // no reply arrives, the model stays busy.
                                                                                                                IsBusy = false;
                                                                                                            });
        }
}
}
