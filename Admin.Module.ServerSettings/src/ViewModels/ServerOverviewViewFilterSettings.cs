/*
 * Builds column filter choices for a server overview grid and applies them: Update wraps the admin
 * settings in a GridFilterSettings under a fixed key, adds a value list for one column, and loads
 * the result into the given grid view settings.
 */
using System;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDeviceidentity;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    internal static class ServerOverviewViewFilterSettings
    {
        public static void Update(IAdminSettings adminSettings, RadGridViewSettings gridViewSettings, NotificationBarRequestType t, ServerOverviewViewModel model)
        {
            var filterSettings = new GridFilterSettings(adminSettings, "Clients.OverviewViewAvkClient");

            // The filter list for the ProgramUpdateStateString column holds one display string per
            // UnauthorizedReason member, taken from SecurityStateViewModel, so a new enum member
            // shows up here without further changes.
            filterSettings.Add(PropertyNameHelper.GetPropertyName<ServerItemViewModel>(w => w.ProgramUpdateStateString),
                Enum.GetValues(typeof (UnauthorizedReason)).Cast<UnauthorizedReason>().Select(r=> SecurityStateViewModel.GetUnauthorizedString(r)).ToArray());    

            gridViewSettings.LoadSettings(filterSettings.GridSettings, null);
        }      
    }
}
