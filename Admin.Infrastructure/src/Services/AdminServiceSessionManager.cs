/*
 * Shared part that owns one RequestManager for the admin console and turns its request errors into
 * per-server state and events. The constructor wires two event sources: the admin settings'
 * master-admin change updates the request service's IsMasterAdmin flag, and the request service's
 * error handler records the error for that server in the shared IAdminServiceSettings map. After
 * recording the error, it drops the server's login and publishes an AdminServiceEvent. Login
 * errors are ignored here.
 */
using System;
using System.ComponentModel.Composition;
using System.Security;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Database;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using static Dalnolio.AntiVirus.Business.Admin.Database.ServiceManager;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services {
    [Export(typeof(IAdminServiceSessionManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class AdminServiceSessionManager : IAdminServiceSessionManager {
        /// <summary>
        /// Created once in the constructor and returned as-is by GetDb, so every caller works with
        /// the same request manager and login state.
        /// </summary>
        private readonly RequestManager _db;
        private readonly IMessenger _messenger;
        private readonly IAdminServiceSettings _serviceSettings;

        [ImportingConstructor]
        public AdminServiceSessionManager(IMessenger messenger, IAdminServiceSettings serviceSettings, IAdminSettings adminSettings) {
            _messenger = messenger;
            _serviceSettings = serviceSettings;
            adminSettings.SetMasterAdmin += SetMasterAdmin;
            _db = new RequestManager(null);
            _db.Service.ErrorHandler += OnRequestErrorHandler;
            // Only the starting value; later changes arrive through SetMasterAdmin.
            _db.Service.IsMasterAdmin = adminSettings.IsMasterAdmin;
        }

        public RequestManager GetDb() {
            return _db;
        }

        public void Register(bool useTestLinks)
        {
            // Not Supported
        }

        public void Unregister()
        {
            // Not Supported
        }

        private void SetMasterAdmin(object sender, EventArgs e)
        {
            // The flag is read from the sender's string form; any text other than a true/false
            // word leaves masterAdmin false.
            bool.TryParse(sender.ToString(), out bool masterAdmin);
            _db.Service.IsMasterAdmin = masterAdmin;
        }

        private void OnRequestErrorHandler(object sender, ErrorEventHandlerArgs args) {
            // Login failures return early, so they neither mark the server as failed nor remove
            // its login.
            if(args.Error == MmsRequestError.Login)
            {
                return;
            }
            // An existing entry only has its Error replaced, keeping its other settings; an
            // unknown server gets a minimal entry holding just its name and the error.
            if (_serviceSettings.Server.ContainsKey(args.Server)) {
                _serviceSettings.Server[args.Server].Error = args.Error;
            } else {
                _serviceSettings.Server[args.Server] = new CommonServerSettings {
                    ServerName = args.Server,
                    Error = args.Error,
                };
            }

            // The login is removed before the event is published.
            _db.RemoveLogin(args.Server);
            _messenger.Publish(new AdminServiceEvent(args.Server, args.Error), false);
        }
    }

}
