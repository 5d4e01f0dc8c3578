/*
 * Wraps one ServerBackupSettingsItem for editing: each property reads from and writes through to
 * the wrapped item, and raises a change notification only when the value really changes. The
 * backup folder list is built lazily into a collection of BackupFolderItemViewModel wrappers, and
 * any change to that collection rebuilds the item's own folder list. The constructor registers
 * validation rules for the client and server quota pairs, and IsValid runs those rules on demand.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class ServerBackupSettingsItemViewModel : ValidationViewModel
    {
        /// <summary>
        /// Stays null until BackupFolders is first read, so the wrappers and the change handler are
        /// created once per view model.
        /// </summary>
        private ObservableCollectionEx<BackupFolderItemViewModel> _backupFolders;

        #region Properties

        public ServerBackupSettingsItem ServerBackupSettingsItem
        {
            get { return GetValue<ServerBackupSettingsItem>(); }
            private set { SetValue(value); }
        }

        public ObservableCollectionEx<BackupFolderItemViewModel> BackupFolders
        {
            get
            {
                if (_backupFolders == null)
                {
                    // When the item has no folder list, an empty collection is used, so callers
                    // never get null.
                    if (ServerBackupSettingsItem.BackupFolder != null)
                    {
                        _backupFolders =
                            new ObservableCollectionEx<BackupFolderItemViewModel>(
                                ServerBackupSettingsItem.BackupFolder.Select(o => new BackupFolderItemViewModel(o)));
                    }
                    else
                    {
                        _backupFolders = new ObservableCollectionEx<BackupFolderItemViewModel>();
                    }

                    // After any add, remove or replace, the handler assigns the item a new list of
                    // each wrapper's BackupFolderItem, in collection order. Edits made inside a
                    // wrapper that don't change the collection itself are not copied back here.
                    _backupFolders.CollectionChanged += (o, e) =>
                                                        ServerBackupSettingsItem.BackupFolder =
                                                        BackupFolders.Select(f => f.BackupFolderItem).ToList();
                }

                return _backupFolders;
            }
        }

        public string BackupPass
        {
            get { return ServerBackupSettingsItem.BackupPass; }
            set
            {
                if (ServerBackupSettingsItem.BackupPass != value)
                {
                    ServerBackupSettingsItem.BackupPass = value;
                    NotifyPropertyChanged("BackupPass");
                }
            }
        }

        [Rule(typeof(Res), "BackupSettingsView.WarnLowerError")]
        public int? ClientQuotaError
        {
            get { return ServerBackupSettingsItem.ClientQuotaError; }
            set
            {
                if (ServerBackupSettingsItem.ClientQuotaError != value)
                {
                    ServerBackupSettingsItem.ClientQuotaError = value;
                    NotifyPropertyChanged("ClientQuotaError");
                }
}
}

[Rule(typeof(Res), "BackupSettingsView.WarnLowerError")]
public int? ClientQuotaWarn
{
get { return ServerBackupSettingsItem.ClientQuotaWarn; }
set
{
if (ServerBackupSettingsItem.ClientQuotaWarn != value)
{
ServerBackupSettingsItem.ClientQuotaWarn = value;
NotifyPropertyChanged("ClientQuotaWarn");
}
}
}

/// <summary>
/// The equality check compares List references, so assigning the same list instance raises nothing,
/// while a different list with equal contents still notifies.
/// </summary>
public List<string> ServerNames
{
get { return ServerBackupSettingsItem.ServerNames; }
set
{
if (ServerBackupSettingsItem.ServerNames != value)
{
ServerBackupSettingsItem.ServerNames = value;
NotifyPropertyChanged("ServerNames");
}
}
}

[Rule(typeof(Res), "BackupSettingsView.WarnLowerError")]
public int? ServerQuotaError
{
get { return ServerBackupSettingsItem.ServerQuotaError; }
set
{
if (ServerBackupSettingsItem.ServerQuotaError != value)
{
ServerBackupSettingsItem.ServerQuotaError = value;
NotifyPropertyChanged("ServerQuotaError");
}
}
}

[Rule(typeof(Res), "BackupSettingsView.WarnLowerError")]
public int? ServerQuotaWarn
{
get { return ServerBackupSettingsItem.ServerQuotaWarn; }
set
{
if (ServerBackupSettingsItem.ServerQuotaWarn != value)
{
ServerBackupSettingsItem.ServerQuotaWarn = value;
NotifyPropertyChanged("ServerQuotaWarn");
}
}
}

#endregion

/// <summary>
/// The item must be stored before any rule runs or BackupFolders is read, since every property
/// reads through it.
/// </summary>
public ServerBackupSettingsItemViewModel(ServerBackupSettingsItem item)
{
    ServerBackupSettingsItem = item;
    // A pair passes if either value is null, if both are 0, or if the warn value is strictly
    // greater than the error value. For example, warn 90 and error 80 pass, warn 80 and error 90
    // fail, and warn 80 and error 80 fail. The same check is registered under both names, so
    // editing either field validates the pair.
    AddRule("ClientQuotaWarn",
            new ValidateRule(
                () =>
                !(ClientQuotaWarn.HasValue && ClientQuotaError.HasValue) ||
                ClientQuotaWarn == 0 && ClientQuotaError == 0 ||
                ClientQuotaWarn > ClientQuotaError));
    AddRule("ClientQuotaError",
            new ValidateRule(
                () =>
                !(ClientQuotaWarn.HasValue && ClientQuotaError.HasValue) ||
                ClientQuotaWarn == 0 && ClientQuotaError == 0 ||
                ClientQuotaWarn > ClientQuotaError));
    // Server pair: the same rule as the client pair, on the server values.
    AddRule("ServerQuotaWarn",
            new ValidateRule(
                () =>
                !(ServerQuotaWarn.HasValue && ServerQuotaError.HasValue) ||
                ServerQuotaWarn == 0 && ServerQuotaError == 0 ||
                ServerQuotaWarn > ServerQuotaError));
    AddRule("ServerQuotaError",
            new ValidateRule(
                () =>
                !(ServerQuotaWarn.HasValue && ServerQuotaError.HasValue) ||
                ServerQuotaWarn == 0 && ServerQuotaError == 0 ||
                ServerQuotaWarn > ServerQuotaError));
}

/// <summary>
/// Returns the combined result of validating the four quota properties, then raises notifications
/// for all four so bound controls re-read them after the check.
/// </summary>
public bool IsValid()
{
    bool res = Validate("ClientQuotaError", "ClientQuotaWarn", "ServerQuotaError", "ServerQuotaWarn");
    NotifyPropertyChanged("ClientQuotaError", "ClientQuotaWarn", "ServerQuotaError", "ServerQuotaWarn");
    return res;
}
}
}
