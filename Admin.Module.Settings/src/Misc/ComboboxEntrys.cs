using System;
using System.Collections.ObjectModel;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using ClientParamEMailOptionsModusDLType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientParamEMailOptionsModusDLType;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Misc
{
    /// <summary>
    /// The entries of the settings pages' combo boxes, one entry per value of each enum.
    /// </summary>
    public class ComboboxEntrys
    {
        /// <param name="withUndefined">Adds a null entry to the tray choices.</param>
        public ComboboxEntrys(bool withUndefined = false)
        {
            Tray = new ObservableCollection<TrayIconModeType?>(Values<TrayIconModeType>().Select(v => (TrayIconModeType?)v));
            if (withUndefined)
            {
                Tray.Insert(0, null);
            }
        }

        public ObservableCollection<TrayIconModeType?> Tray { get; }

        public ObservableCollection<RebootModeType> ReBoot { get; } = Values<RebootModeType>();

        public ObservableCollection<GuardParamActionType> Action { get; } = Values<GuardParamActionType>();

        public ObservableCollection<GuardParamActionArchiveType> ActionArchives { get; } = Values<GuardParamActionArchiveType>();

        public ObservableCollection<GuardParamScanMode> ScanModes { get; } = Values<GuardParamScanMode>();

        public ObservableCollection<BehaviourBlockerActionType> Behaviour { get; } = Values<BehaviourBlockerActionType>();

        public ObservableCollection<BeastActionType> Beast { get; } = Values<BeastActionType>();

        public ObservableCollection<ClientParamEMailOptionsModusDLType> EMailModusDL { get; } = Values<ClientParamEMailOptionsModusDLType>();

        /// <summary>
        /// Every value once, in numeric order; a second name for a value adds no entry.
        /// </summary>
        public static ObservableCollection<T> Values<T>()
        {
            return new ObservableCollection<T>(Enum.GetValues(typeof(T)).Cast<T>().Distinct());
        }
    }
}
