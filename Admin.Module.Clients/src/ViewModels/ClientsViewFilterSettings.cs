using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels
{
    /// <summary>
    /// Presets the security state filter of the clients overview grid for the notification-bar
    /// entry that was clicked.
    /// </summary>
    internal static class ClientsViewFilterSettings
    {
        /// <summary>
        /// Without a model the grid keeps its settings name. Request types not listed here add no
        /// filter; the saved grid settings then apply without their filters.
        /// </summary>
        public static void Update(IAdminSettings adminSettings, RadGridViewSettings gridViewSettings, NotificationBarRequestType requestType, OverviewViewModel model)
        {
            if (model != null)
            {
                gridViewSettings.SettingsName = model.GridSettingsName;
            }

            var filter = new GridFilterSettings(adminSettings, gridViewSettings.SettingsName);
            var column = PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SecurityState) + "." +
                         PropertyNameHelper.GetPropertyName((SecurityStateViewModel u) => u.State);
            switch (requestType)
            {
                case NotificationBarRequestType.ObsoleteClients:
                    // Clients that no longer report: both texts of an offline client.
                    filter.Add(column, SecurityStateViewModel.GetStateStrings("Offline").ToArray());
                    break;

                case NotificationBarRequestType.OldSignatures:
                    // An online client with outdated signatures shows the error text.
                    filter.Add(column, ResHelper<ControlsRes>.Get("ClientDetailsDialog.SecurityStatusError"));
                    break;
            }

            gridViewSettings.LoadSettings(filter.GridSettings, null);
        }
    }
}
