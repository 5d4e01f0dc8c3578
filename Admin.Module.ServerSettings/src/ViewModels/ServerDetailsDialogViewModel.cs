/*
 * Backs the server details dialog, showing one ServerItem held in MmsItem and the clients assigned
 * to it. UpdateView sets the item, which refreshes every derived label, and then loads the client
 * list from the admin service into AssignedClients. BindClientCommand opens a child dialog. On
 * commit it sends the chosen clients' netgroup IDs to the service, then rebuilds AssignedClients
 * locally instead of reloading it. The bind flow reads MmsItem, so UpdateView must supply the item
 * before the command is used. IsBusy is true while either service call is pending.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// NonShared creation gives every import its own instance, so each dialog has separate MmsItem,
    /// client list and View.
    /// </summary>
    [Export(typeof(IServerDetailsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ServerDetailsDialogViewModel : ViewModel, IServerDetailsDialogViewModel, IDialogViewModel
    {
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;
        private readonly IUISyncContext _uiSync;

        /// <summary>
        /// The view is built once per instance and bound to this view model, so all of its bindings
        /// resolve against these properties.
        /// </summary>
        public Control View { get; private set; }
        public ICommand BindClientCommand { get; private set; }

        [ImportingConstructor]
        public ServerDetailsDialogViewModel(IUIVisualizerService uiVisualizer, IAdminServiceSettings serviceSettings, IAdminServiceProvider adminService, IUISyncContext uiSync)
        {
            _serviceSettings = serviceSettings;
            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            _uiSync = uiSync;

            // The command is built with only an execute delegate; whether binding is allowed is
            // exposed separately as IsBindClientEnabled.
            BindClientCommand = new DelegateCommand(OnAssignClients);

            // The view is created last, so the injected services and the command already exist
            // when the DataContext is assigned.
            View = new ServerDetailsDialog {DataContext = this};
        }

        private void OnAssignClients(object obj)
        {
            _uiVisualizer.ShowDialogModel<IServerBindClientDialogViewModel>(this, new DialogOptions
            {
                AllowResize = true,
                Title = ResHelper<Res>.Get(@"ServerBindClientDialog.lblDlgTitel") + " - " + MmsItem.ServerName,
                Init = o =>
                {
                    // Init hands the current server to the child model so it can show clients
                    // relative to that server.
                    var model = o as IServerBindClientDialogViewModel;
                    if (model != null)
                        model.Init(MmsItem);
                },
                Click = (o, b) =>
                {
                    // Any button other than commit closes the flow without contacting the service.
                    if (!b.IsCommit())
                        return true;

                    // The cast is to the concrete class, which exposes SelectedClients and
                    // ClientMapping for the request and the local refresh.
                    var model = o as ServerBindClientDialogViewModel;
                    
                    var idParam = new IDsParamElem(MmsItem.ServerName, model.SelectedClients.Select(item => item.NetgroupID));
                    // With an empty selection no request is sent, IsBusy stays unchanged and
                    // AssignedClients keeps its current contents.
                    if (idParam.IDs.Any())
                    {
                        IsBusy = true;
                        _adminService.InvokeAsync(b0 => b0.BeginAssignSubnetMms, e => e.EndAssignSubnetMms, 
                            new UpdateNetgroupSubnetMmsParam
                            {
                                NetgroupIDs = idParam,
                                ServerNetgroupID = MmsItem.NetgroupID
                            }, () =>
                            {
                                // The list is rebuilt from clients whose BindServerName matches
                                // this server's Name under EqualsI, united with the newly selected
                                // clients, each reduced to its ClientName. For example, two
                                // already-bound clients plus one new selection give three rows.
                                // Union relies on the item type's equality, so an already-bound
                                // client that is selected again may appear twice.
                                IsBusy = false;
                                
                                //refresh UI
                                AssignedClients.ReplaceRange(
                                //NOTE: inital set of already known clients (for performance sake)
                                model.ClientMapping.Where(item => item.BindServerName.EqualsI(MmsItem.Name)).Union(model.SelectedClients).Select(
                                    item => new NetgroupMmsItem {MachineName = item.ClientName}));
                            });
                    }
                    // Commit also returns true, both after starting the request and when the
                    // selection was empty.
                    return true;
                }
            });
        }

        /// <summary>
        /// Setting MmsItem first raises change notifications for every derived label before the
        /// client list arrives. A null or empty result empties AssignedClients.
        /// </summary>
        public void UpdateView(ServerItem serverItem)
        {
            // IsBusy is raised before the request and cleared only inside the completion callback.
            IsBusy = true;
            MmsItem = serverItem;
            _adminService.InvokeAsync<IDParam, System.Collections.Generic.List<NetgroupMmsItem>>(b => b.BeginGetAssignedClients, e => e.EndGetAssignedClients, serverItem.NetgroupIDParam, r =>
                {
                    if (r != null && r.Any())
                        AssignedClients.ReplaceRange(r);
                    else
                        AssignedClients.Clear();

                    // IsBusy is cleared after the list is updated, so the busy state lasts until
                    // the new rows are in place.
                    IsBusy = false;
                });
        }

        #region MmsItem

        /// <summary>
        /// The value is stored in the base class property store under the key "MmsItem".
        /// </summary>
        public ServerItem MmsItem
        {
            get { return GetValue<ServerItem>("MmsItem"); }
            set
            {
                SetValue("MmsItem", value);
                // Every getter below derives from MmsItem and has no notification of its own. A
                // new derived property needs its name added here, or its binding will not refresh.
                NotifyPropertyChanged("EngineB", "EngineA", "IsBindClientEnabled", "ServerUpdateStatus", "ServerVersion","CurrentServerType", "LastAccess", 
                    "ClientUpdateVersion", "LblEngineA", "IsBindClientEnabled", "IsEngineBVisible");
            }
        }

        public string LblEngineA
        {
            get
            {
                // The single-engine label is used only when an item is set, the settings contain
                // its ServerName and that entry is single-engine. Every other case falls back to
                // the standard label.
                if (MmsItem == null || !_serviceSettings.Server.ContainsKey(MmsItem.ServerName) ||
                    !_serviceSettings.Server[MmsItem.ServerName].IsSingleEngine)
                    return ResHelper<Res>.Get(@"ServerDetailsDialog.lblEngineA");

                return ResHelper<Res>.Get(@"ServerDetailsDialog.lblEngineASEVersion");
            }
        }

        public Visibility IsEngineBVisible
        {
            get
            {
                // This uses the same test as LblEngineA. Engine B collapses only for a known
                // single-engine server and stays visible when the item or its settings entry is
                // missing.
                if (MmsItem == null || !_serviceSettings.Server.ContainsKey(MmsItem.ServerName) ||
                    !_serviceSettings.Server[MmsItem.ServerName].IsSingleEngine)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        #endregion

        
        #region AssignedClients Property

        /// <summary>
        /// The collection is created once and never replaced, so a binding to it stays valid. All
        /// updates go through ReplaceRange or Clear.
        /// </summary>
        private readonly ObservableCollection<NetgroupMmsItem> _assignedClients = new ObservableCollection<NetgroupMmsItem>();
        public ObservableCollection<NetgroupMmsItem> AssignedClients
        {
            get { return _assignedClients; }
        }

        #endregion


        public bool IsBusy
        {
            get { return GetValue<bool>("IsBusy"); }
            set { SetValue("IsBusy", value); }
        }

        #region IsBindClientEnabled Property

        public bool IsBindClientEnabled
        {
            get
            {
                // All four must hold: an item is set, its type is not Server, it is authorized and
                // the settings grant write mode for its ServerName.
                return MmsItem != null
                       && MmsItem.ServerType != NetgroupType.Server
                       && MmsItem.Authorized
                       && _serviceSettings.HasWriteMode(MmsItem.ServerName);
            }
        }

        #endregion 

        #region ServerUpdateStatus Property

        public string ServerUpdateStatus
        {
            get
            {
                // Only Subnetwork items report an update status. Every other type, and a missing
                // item, yields an empty string.
                if (MmsItem == null || MmsItem.ServerType != NetgroupType.Subnetwork)
                    return string.Empty;

                if (!MmsItem.Authorized)
                    return ResHelper<Controls.Resources.Res>.Get(@"Common.NotYetAuthorized");

                return ProgramUpdateStateConverter.Convert(MmsItem.ProgramUpdateState);
            }
        }

        #endregion

        #region ServerVersion Property

        public string ServerVersion
        {
            get
            {
                if (MmsItem == null)
                    return string.Empty;
                    
                // Underscores become spaces, so "10_5" is shown as "10 5". A null or empty version
                // shows the no-value label.
                return !string.IsNullOrEmpty(MmsItem.ProgramVersion)
                    ? MmsItem.ProgramVersion.Replace('_', ' ')
                    : ResHelper<Res>.Get(@"ServerDetailsDialog.lblNoValue");
            }
        }
        #endregion

        #region CurrentServerType Property
        public NetgroupType? CurrentServerType
        {
            // Returning null when no item is set lets bindings tell "no server" apart from any
            // real type.
            get { return MmsItem == null ? (NetgroupType?)null : MmsItem.ServerType; }
        }
        #endregion

        #region LastAccess Property

            public string LastAccess
            {            
            get
            {
                if (MmsItem == null)
                    return string.Empty;

                // The min-value test comes first and shows the no-value label. A null time gives
                // an empty string, and any other time is converted from UTC to local time.
                if (MmsItem.LastAccessUtc.IsMinValue())
                    return ResHelper<Res>.Get(@"ServerDetailsDialog.lblNoValue");

                return MmsItem.LastAccessUtc.HasValue
                    ? TimeZoneInfo.ConvertTime(MmsItem.LastAccessUtc.Value, TimeZoneInfo.Utc, TimeZoneInfo.Local).ToString()
                    : string.Empty;
            }
        }
        #endregion

        #region ClientUpdateVersion Property
        public string ClientUpdateVersion
        {
            get
            {
                if (MmsItem == null)
                    return string.Empty;

                return !string.IsNullOrEmpty(MmsItem.ClientUpdateVersion)
                    ? MmsItem.ClientUpdateVersion.Replace('_', ' ')
                    : ResHelper<Res>.Get(@"ServerDetailsDialog.lblNoValue");
            }
        }
        #endregion

        #region EngineA Property

        public string EngineA
        {
            get
            {
                if (MmsItem == null)
                    return string.Empty;

                // Each engine version is formatted by BuildEngineString and joined with ", "; an
                // empty version list yields an empty join.
                return MmsItem.Engine1Versions.Select(version => BuildEngineString(version)).Join(@", ", false);
            }
        }
        #endregion

        #region EngineB Property

        public string EngineB
        {
            get
            {
                if (MmsItem == null)
                    return string.Empty;

                return MmsItem.Engine2Versions.Select(version => BuildEngineString(version)).Join(@", ", false);
            }
        }

        /// <summary>
        /// The string is split on '_', and only the first two parts are shown, joined by a space,
        /// when there are at least three. For example, "A_B_C" gives "A B", while "A_B" gives an
        /// empty string. A null or empty input gives the no-value label.
        /// </summary>
        public string BuildEngineString(string engine)
        {
            var sb = new System.Text.StringBuilder();
            if (!string.IsNullOrEmpty(engine))
            {
                var tmpVersionInfo = engine.Split('_');
                if (tmpVersionInfo.Count() >= 3)
                {
                    sb.Append(tmpVersionInfo[0]);
                    sb.Append(@" ");
                    sb.Append(tmpVersionInfo[1]);
                }
            }
            else
            {
                sb.Append(ResHelper<Res>.Get(@"ServerDetailsDialog.lblNoValue"));
            }
            return sb.ToString();
        }
        #endregion
    }
}
