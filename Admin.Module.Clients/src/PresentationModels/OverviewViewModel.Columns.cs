/*
 * Builds the client overview grid's column list and context menu, and reads each column's saved
 * visibility. SetColumns fills UsedColumns with a base set of ClientItemViewModel property paths.
 * It adds more columns for the Windows/Linux/Mac/Android view, adds the last-active-user column
 * when a connected server enables it, and then sorts the list. IsColumnVisible looks up a column
 * in the grid settings stored under GridSettingsName, matching on the name PropertyNameHelper
 * derives from an expression. CreateCurrentMenu assembles the menu tree from the platform flags,
 * server settings and super-user mode, then raises change notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
	public sealed partial class OverviewViewModel : PagingGridViewModel<ClientItemViewModel>, IOverviewViewModel, IAttachable
	{
        /// <summary>
        /// Column entries are property names or dotted property paths of ClientItemViewModel,
        /// derived from lambdas so they stay tied to the real property names.
        /// </summary>
        private void SetColumns()
        {
            // The base set passed to ReplaceRange holds the columns shown for every platform.
            // "Tenant.Name" is written as a literal dotted path into the nested Tenant object
            // instead of being derived.
            UsedColumns.ReplaceRange(new List<string>
            {
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.ServerName),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Alias),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.DisplayName),
                "Tenant.Name",
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Engine1Version),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Engine2Version),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.ProgramVersion),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.LastAccess),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SignatureState),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.ProgramDataState),
                PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Group)
            });

            // The platform-specific columns cover OS, network adapter and security details and are
            // appended after the base set.
            if (IsWinLinuxMacAndroid)
            {
                // The security state column is a nested path built by joining the
                // ClientItemViewModel property name and the SecurityStateViewModel property name
                // with a dot, giving a path such as "SecurityState.State".
                UsedColumns.AddRange(new List<string>
                {
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.DisplayName),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.DisplayType),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.LanguageString),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.OSString),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SubnetMms),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.ScanServer),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SecurityState) + "." + PropertyNameHelper.GetPropertyName((SecurityStateViewModel u) => u.State),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Domain),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.NetworkInterfaceName),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.MacAddress),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.IPv4),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.IPv6),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SubnetMask),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Gateway),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.Dns),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.DhcpServer),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.PrimaryWins),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SecondaryWins),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.IsRebootRequired),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.OsSpFeatureVersion),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.LastHeartbeat),
                    PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.SysSecVersion)
                });
            }

            // Any is true as soon as one connected server has ShowLastActiveUser set. With no
            // connected servers it is false, so the column is left out.
            if (_serviceSettings.ConnectedServers.Any(server => _serviceSettings.Server[server].ShowLastActiveUser))
            {
                UsedColumns.Add(PropertyNameHelper.GetPropertyName((ClientItemViewModel u) => u.LastActiveUser));
            }
            // Sorting by the column name itself means the final order follows the names, not the
            // order in which the groups above were added.
            UsedColumns.Sort(column => column);
        }

        /// <summary>
        /// Returns the saved IsVisible flag only when all three lookups succeed: grid settings
        /// exist, an entry exists for GridSettingsName, and a column with the matching UniqueName
        /// exists. Any miss yields defaultValue, so with no saved settings the result is false
        /// unless the caller passes true.
        /// </summary>
        public bool IsColumnVisible<T>(Expression<Func<T, object>> a, bool defaultValue = false)
        {
            // Find out if this column should be visible by looking in the settings
            if (_settings.GridSettings != null && _settings.GridSettings.TryGetValue(GridSettingsName, out GridViewSettings grid))
            {
                string uniqueName = PropertyNameHelper.GetPropertyName(a);
                // The UniqueName is compared with the name derived from the expression, so a saved
                // column matches only if it was stored under the same property name. Find returns
                // the first match.
                GridViewSettings.Column col = grid.ColumnSettings.Find(c => c.UniqueName == uniqueName);
                if (col != null)
                {
                    return col.IsVisible;
                }
            }

            // This is reached when there are no settings, no entry for this grid, or no matching
            // column.
            return defaultValue;
        }

        // MenuItemModel für den Start erstellen, ID erlaubt es innerhalb MenuItems eindeutige Positionen zu finden
		void CreateCurrentMenu()
		{
			// Each argument is either a menu item or null when its condition fails. The install
			// item needs IsWinLinuxMac and at least one server that is not a secondary MMS. All
			// returns true for an empty server set, so with no servers the install item is
			// omitted. For example, servers {A primary, B secondary} make All false, so the item
			// is shown. Signature update items are hidden for Android and light agents, while
			// program data items are hidden only for Android. The three reboot-mode entries share
			// the group "RebootMode" and each passes its RebootModeType to
			// ChangeRebootModeCommand.
			CurrentMenu = new MenuItemModel("Id-DefaultView.mnuItemClientSettings", ResHelper<Res>.Get("DefaultView.mnuItemClientSettings"),
				(IsWinLinuxMac && !_serviceSettings.Server.All(s => s.Value.IsSecondaryMms))
					? new MenuItemModel("Id-Common.mnuItemInstallClient", ResHelper<Controls.Resources.Res>.Get("Common.mnuItemInstallClient"), InstallClientCommand)
					: null,
				IsWinLinuxMac ? new MenuItemModel("Id-Common.mnuItemUninstallClient", ResHelper<Res>.Get("Common.mnuItemUninstallClient"), UninstallClientCommand) : null,
				IsWinLinuxMac ? new MenuItemModel("Id-Common.mnuClientInstallStatus", ResHelper<Controls.Resources.Res>.Get("Common.mnuClientInstallStatus"), ShowClientInstallStatusCommand) : null,
                IsWinLinuxMac ? new MenuItemModel() : null,
                IsWinLinuxMacAndroid ? new MenuItemModel("Id-Common.mnuItemResetToGroupDefaults", ResHelper<Res>.Get("Common.mnuItemResetToGroupDefaults"), ResetToGroupDefaultsCommand) : null,
                (!IsSquidPostfix) ? new MenuItemModel() : null,
				(!IsSquidPostfix) ? new MenuItemModel("Id-Common.mnuItemMoveClient", ResHelper<Controls.Resources.Res>.Get("Common.mnuItemMoveClient"), MoveClientCommand) : null,
			    (!IsSquidPostfix) ? new MenuItemModel() : null,
                (IsAndroid) ? new MenuItemModel() : null,
                (IsWinLinuxMac && _settings.IsSuperUserMode) ? new MenuItemModel("Id-Common.mnuItemAssignSubnetServer", ResHelper<Res>.Get("Common.mnuItemAssignSubnetServer"), AssignSubnetServerCommand) : null,
                (IsWinLinuxMac && _settings.IsSuperUserMode) ? new MenuItemModel() : null,
                (!IsAndroid && !IsLightAgent) ? new MenuItemModel("Id-Common.mnuItemUpdateSignaturesNow", ResHelper<Res>.Get("Common.mnuItemUpdateSignaturesNow"), UpdateSignaturesNowCommand) : null,
                (IsAndroid || IsLightAgent) ? null : new MenuItemModel("Id-Common.mnuItemUpdateSignaturesAuto", ResHelper<Res>.Get("Common.mnuItemUpdateSignaturesAuto"), UpdateSignaturesAutoCommand)
                {
                    IsCheckable = true,
                    Tag = "AutoUpdateSigs",
                    CommandParameterIsInstance = true
				},
                (!IsAndroid) ? new MenuItemModel("Id-Common.mnuItemUpdateProgramDataNow", ResHelper<Res>.Get("Common.mnuItemUpdateProgramDataNow"), UpdateProgramDataNowCommand) : null,
                (IsAndroid) ? null : new MenuItemModel("Id-Common.mnuItemUpdateProgramDataAuto", ResHelper<Res>.Get("Common.mnuItemUpdateProgramDataAuto"), UpdateProgramDataAutoCommand)
                {
                    IsCheckable = true,
                    Tag = "AutoUpdateProgram",
                    CommandParameterIsInstance = true
                },
                IsWinLinuxMac ? new MenuItemModel("Id-Common.mnuItemRebootAfterProgrammUpdate", ResHelper<Res>.Get("Common.mnuItemRebootAfterProgrammUpdate"),
                    new MenuItemModel("Id-Common.mnuItemShowInfoOnClient", ResHelper<Res>.Get("Common.mnuItemShowInfoOnClient"), ChangeRebootModeCommand)
                    {
                        IsCheckable = true,
                        CommandParameter = RebootModeType.DisplayMessageWindow,
                        Group = "RebootMode"
                    },
                    new MenuItemModel("Id-Common.mnuItemCreateReport", ResHelper<Res>.Get("Common.mnuItemCreateReport"), ChangeRebootModeCommand)
                    {
                        IsCheckable = true,
                        CommandParameter = RebootModeType.Report,
                        Group = "RebootMode"
                    },
                    new MenuItemModel("Id-Common.mnuItemReboot", ResHelper<Res>.Get("Common.mnuItemReboot"), ChangeRebootModeCommand)
                    {
                        IsCheckable = true,
                        CommandParameter = RebootModeType.Force,
                        Group = "RebootMode"
                    }) : null,
                IsWinLinuxMac ? new MenuItemModel() : null
            );
			// Both names are raised so that bindings to either the menu model or the context menu
			// pick up the rebuilt tree.
			NotifyPropertyChanged(nameof(CurrentMenu), nameof(ContextMenu));
        }

        /// <summary>
        /// Delegates entirely to the service settings, which decide whether the named server allows
        /// write operations.
        /// </summary>
        private bool IsWriteMode(string serverName)
        {
            return _serviceSettings.HasWriteMode(serverName);
        }
    }
}
