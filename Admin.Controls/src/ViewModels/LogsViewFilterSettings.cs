/*
 * Applies saved filter settings to the log grid. It sets the model's temporary time range from the
 * notification bar setting, then builds filter data under the grid's settings name that limits the
 * log type column to the info and error display strings, and loads that data into the grid.
 */
using System.Windows.Threading;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace  Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    internal static class LogsViewFilterSettings
    {
        public static void Update(IAdminSettings adminSettings, RadGridViewSettings gridViewSettings,
            LogsViewModel model)
        {
            // The stored setting is cast to TimeRangeItem and applied as a temporary range.
            model.SetTempTimeRange((TimeRangeItem)adminSettings.NotificationBarTimeRange);
            var settingsData = new GridFilterSettings(adminSettings, gridViewSettings.SettingsName);
            // The column name comes from the LogTypeString property expression, and the values are
            // the converter's strings for the two log types.
            settingsData.Add(PropertyNameHelper.GetPropertyName<ServerLogItemViewModel>(u => u.LogTypeString),
                    Controls.Converters.ServerLogTypeToStringConverter.Convert(Server.Infrastructure.Models.TabServerlog.LogType.ltInfo),
                    Controls.Converters.ServerLogTypeToStringConverter.Convert(Server.Infrastructure.Models.TabServerlog.LogType.ltError)
                    );
            // Null is passed as the second argument.
            gridViewSettings.LoadSettings(settingsData.GridSettings, null);
        }
    }
}
