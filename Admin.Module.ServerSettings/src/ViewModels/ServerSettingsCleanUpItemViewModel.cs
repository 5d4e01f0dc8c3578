/*
 * Exposes seven cleanup categories of a server settings item (log, protocol, patch files, clients,
 * scan log, report history and quarantine files) as fourteen bindable properties. Each getter
 * reads the wrapped item. Each setter compares, writes to the item, then raises a change
 * notification by name. The single field is the only state, shared by the Settings property and
 * all fourteen accessors, so whichever item it holds is the one every read and write reaches.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// Wraps a cleanup settings item and writes every edit straight through to it, so the item
    /// passed in is changed in place. Each cleanup category is an Enabled and Interval pair, and
    /// both may be null.
    /// </summary>
    public class ServerSettingsCleanUpItemViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Set by the constructor and replaced only through Settings. The accessors cache nothing
        /// and go to this field on every call.
        /// </summary>
        private ServerSettingsCleanUpItem _serverSettingsCleanUpItem;
        #endregion

        #region Properties
        /// <summary>
        /// Raises only one change notification when the item is swapped. The per-field properties
        /// read from whichever item is current on their next read.
        /// </summary>
        public ServerSettingsCleanUpItem Settings
        {
            get { return _serverSettingsCleanUpItem; }
            set
            {
                // Assigning the item already held returns without notifying.
                if (_serverSettingsCleanUpItem != value)
                {
                    // The new item takes effect for all later reads and writes at once. Edits
                    // already written to the old item stay on that old item.
                    _serverSettingsCleanUpItem = value;
                    NotifyPropertyChanged("Settings");
                }
            }
        }

        /// <summary>
        /// The properties below share one pattern: they compare against the wrapped item and notify
        /// only on a real change, so setting the same value again raises nothing.
        /// </summary>
        public bool? DelLogEnabled
        {
            // Requires a non-null wrapped item; every getter here dereferences it directly.
            get { return _serverSettingsCleanUpItem.DelLogEnabled; }
            set
            {
                // This is a lifted comparison on bool?, so null to false or false to null counts
                // as a change. Both clearing a value to null and setting it from null therefore
                // notify.
                if (_serverSettingsCleanUpItem.DelLogEnabled != value)
                {
                    // Written before notifying, so a listener that reads DelLogEnabled inside its
                    // handler already sees the new value.
                    _serverSettingsCleanUpItem.DelLogEnabled = value;
                    // The name is a string literal. Renaming the property without changing this
                    // string stops the view from receiving the update.
                    NotifyPropertyChanged("DelLogEnabled");
                }
            }
        }
        /// <summary>
        /// The interval is stored as given, with no range check here, so 0 or a negative number is
        /// written like any other value.
        /// </summary>
        public int? DelLogInterval
        {
            get { return _serverSettingsCleanUpItem.DelLogInterval; }
            set
            {
                // With a stored null, an incoming 0 differs and notifies. With a stored 5, an
                // incoming 5 returns early.
                if (_serverSettingsCleanUpItem.DelLogInterval != value)
                {
                    _serverSettingsCleanUpItem.DelLogInterval = value;
                    NotifyPropertyChanged("DelLogInterval");
                }
            }
        }

        /// <summary>
        /// Enabled and Interval are independent. Turning a category off leaves its interval
        /// untouched, and an interval can be set while Enabled is false or null.
        /// </summary>
        public bool? DelProtocolEnabled
        {
            get { return _serverSettingsCleanUpItem.DelProtocolEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelProtocolEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelProtocolEnabled = value;
                    NotifyPropertyChanged("DelProtocolEnabled");
                }
            }
        }
        public int? DelProtocolInterval
        {
            get { return _serverSettingsCleanUpItem.DelProtocolInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelProtocolInterval != value)
                {
                    _serverSettingsCleanUpItem.DelProtocolInterval = value;
                    NotifyPropertyChanged("DelProtocolInterval");
                }
            }
        }

        /// <summary>
        /// Follows the same compare, write and notify order as DelLogEnabled. Each pair differs
        /// only in the item member it touches and the name it notifies.
        /// </summary>
        public bool? DelPatchFilesEnabled
        {
            get { return _serverSettingsCleanUpItem.DelPatchFilesEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelPatchFilesEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelPatchFilesEnabled = value;
                    NotifyPropertyChanged("DelPatchFilesEnabled");
                }
            }
        }
        public int? DelPatchFilesInterval
        {
            get { return _serverSettingsCleanUpItem.DelPatchFilesInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelPatchFilesInterval != value)
                {
                    _serverSettingsCleanUpItem.DelPatchFilesInterval = value;
                    NotifyPropertyChanged("DelPatchFilesInterval");
                }
            }
        }

        public bool? DelClientsEnabled
        {
            get { return _serverSettingsCleanUpItem.DelClientsEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelClientsEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelClientsEnabled = value;
                    NotifyPropertyChanged("DelClientsEnabled");
                }
            }
        }
        public int? DelClientsInterval
        {
            get { return _serverSettingsCleanUpItem.DelClientsInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelClientsInterval != value)
                {
                    _serverSettingsCleanUpItem.DelClientsInterval = value;
                    NotifyPropertyChanged("DelClientsInterval");
                }
            }
        }

        /// <summary>
        /// Each setter notifies only its own name. Nothing in this class ties one property to
        /// another, so changing an Enabled value raises nothing for its Interval.
        /// </summary>
        public bool? DelScanLogEnabled
        {
            get { return _serverSettingsCleanUpItem.DelScanLogEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelScanLogEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelScanLogEnabled = value;
                    NotifyPropertyChanged("DelScanLogEnabled");
                }
            }
        }
        public int? DelScanLogInterval
        {
            get { return _serverSettingsCleanUpItem.DelScanLogInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelScanLogInterval != value)
                {
                    _serverSettingsCleanUpItem.DelScanLogInterval = value;
                    NotifyPropertyChanged("DelScanLogInterval");
                }
            }
        }
        
        /// <summary>
        /// Follows the same rules as the other pairs. A null Enabled is kept as null, not turned
        /// into false.
        /// </summary>
        public bool? DelReportHistoryEnabled
        {
            get { return _serverSettingsCleanUpItem.DelReportHistoryEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelReportHistoryEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelReportHistoryEnabled = value;
                    NotifyPropertyChanged("DelReportHistoryEnabled");
                }
            }
        }
        public int? DelReportHistoryInterval
        {
            get { return _serverSettingsCleanUpItem.DelReportHistoryInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelReportHistoryInterval != value)
                {
                    _serverSettingsCleanUpItem.DelReportHistoryInterval = value;
                    NotifyPropertyChanged("DelReportHistoryInterval");
                }
            }
        }

        public bool? DelQuarantineFilesEnabled
        {
            get { return _serverSettingsCleanUpItem.DelQuarantineFilesEnabled; }
            set
            {
                if (_serverSettingsCleanUpItem.DelQuarantineFilesEnabled != value)
                {
                    _serverSettingsCleanUpItem.DelQuarantineFilesEnabled = value;
                    NotifyPropertyChanged("DelQuarantineFilesEnabled");
                }
            }
        }
        /// <summary>
        /// This is the last of the seven pairs. Adding a category means adding both properties with
        /// matching notification names.
        /// </summary>
        public int? DelQuarantineFilesInterval
        {
            get { return _serverSettingsCleanUpItem.DelQuarantineFilesInterval; }
            set
            {
                if (_serverSettingsCleanUpItem.DelQuarantineFilesInterval != value)
                {
                    _serverSettingsCleanUpItem.DelQuarantineFilesInterval = value;
                    NotifyPropertyChanged("DelQuarantineFilesInterval");
                }
            }
        }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// The item is stored as given, not copied; edits made through this view model are visible
        /// to every other holder of the same item.
        /// </summary>
        public ServerSettingsCleanUpItemViewModel(ServerSettingsCleanUpItem item)
        {
            // There is no null check, so a null item is accepted here and only fails when a
            // property is first read or set.
            _serverSettingsCleanUpItem = item;
        }
        #endregion
    }
}
