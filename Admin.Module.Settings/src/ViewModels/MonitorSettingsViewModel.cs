/*
 * Exposes one MonitorSettings object to data binding, with each property reading and writing a
 * field of that object and raising change notification only when the value really differs. The
 * constructor keeps the caller's instance itself, so every edit made through the view model lands
 * directly on that object. Some setters change other settings too: choosing Log for ransomware or
 * exploits turns off the matching user notification, and the Beast setters keep the auto-whitelist
 * flag and its date in step with the Beast state and action. Exclusions are wrapped on first read
 * into an observable collection, and each later change to it is written back as a new list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSettings;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient_Legacy;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientextended;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    /// <summary>
    /// View model over one MonitorSettings instance; it holds no settings values of its own beyond
    /// the cached exclusion collection.
    /// </summary>
    public class MonitorSettingsViewModel : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Wrapped settings object that every property dereferences, so it must be non-null before
        /// any property is read or written.
        /// </summary>
        private MonitorSettings _monitorSettings;
        /// <summary>
        /// Cache for the wrapper collection returned by MonitorExcludes; it stays null until that
        /// getter first runs while the settings carry a non-null exclusion list.
        /// </summary>
        private ObservableCollectionEx<ExcludeItemViewModel> _monitorExcludes;
        #endregion

        #region properties
        /// <summary>
        /// The nullable values use lifted comparison in the setter: null to null is no change, and
        /// null against any value counts as a change and raises the notification.
        /// </summary>
        public TrayIconModeType? TrayIconMode
        {
            get { return _monitorSettings.TrayIconMode; }
            set
            {
                // Checking before writing keeps redundant notifications away from bound views; the
                // same guard is repeated by most properties below.
                if (_monitorSettings.TrayIconMode != value)
                {
                    _monitorSettings.TrayIconMode = value;
                    NotifyPropertyChanged("TrayIconMode");
                }
            }
        }
        public FileTypeParam? FileTypes
        {
            get { return _monitorSettings.FileTypes; }
            set
            {
                if (_monitorSettings.FileTypes != value)
                {
                    _monitorSettings.FileTypes = value;
                    NotifyPropertyChanged("FileTypes");
                }
            }
        }

        /// <summary>
        /// Replacing the wrapped object raises only this name, so bindings on the per-field
        /// properties get no notice, and an already built MonitorExcludes collection keeps the
        /// items read from the earlier object.
        /// </summary>
        public MonitorSettings MonitorSettings
        {
            get { return _monitorSettings; }
            set
            {
                // Reference comparison: assigning the same instance again does nothing.
                if (_monitorSettings != value)
                {
                    _monitorSettings = value;
                    NotifyPropertyChanged("MonitorSettings");
                }
            }
        }
        /// <summary>
        /// Stores into MonitorArchiveLimit and raises the names MonitorArchiveLimit and
        /// MonitorArchiveLimitText, so the summary text is refreshed together with the value.
        /// </summary>
        public int? ArchiveLimit
        {
            get { return _monitorSettings.MonitorArchiveLimit; }
            set
            {
                if (_monitorSettings.MonitorArchiveLimit != value)
                {
                    _monitorSettings.MonitorArchiveLimit = value;
                    NotifyPropertyChanged("MonitorArchiveLimit", "MonitorArchiveLimitText");
                }
            }
        }
        /// <summary>
        /// Stores into MonitorFileLimit and raises MonitorFileLimit and MonitorFileLimitText so the
        /// size summary follows the value.
        /// </summary>
        public int? FileLimit
        {
            get { return _monitorSettings.MonitorFileLimit; }
            set
            {
                if (_monitorSettings.MonitorFileLimit != value)
                {
                    _monitorSettings.MonitorFileLimit = value;
                    NotifyPropertyChanged("MonitorFileLimit", "MonitorFileLimitText");
                }
            }
        }
        /// <summary>
        /// Summary text for the file size limit, chosen in three cases: null gives the undefined
        /// resource string, any value below 1 (0 or negative) gives the off string, and anything
        /// else is inserted into the format resource with the current culture, e.g. FileLimit 20
        /// fills the FormatFilesMaxSize pattern with 20.
        /// </summary>
        public string MonitorFileLimitText
        {
            get
            {
                if (FileLimit == null)
                    return ResHelper<Res>.Get("MonitorView.strFilesMaxSizeUndef");
                else
                {
                    if (FileLimit.Value < 1)
                        return ResHelper<Res>.Get("MonitorView.strFilesMaxSizeOff");
                    else
                        return string.Format(System.Globalization.CultureInfo.CurrentCulture, ResHelper<Res>.Get("MonitorView.FormatFilesMaxSize"), this.FileLimit);
                }
            }
        }
        /// <summary>
        /// Same three-way choice for the archive limit: null gives strLimitUndef, 0 or less gives
        /// strLimitMessageOff, and a value such as 3 is formatted into FormatLimitMessage using the
        /// current culture.
        /// </summary>
        public string MonitorArchiveLimitText
        {
            get
            {
                if (ArchiveLimit == null)
                    return ResHelper<Res>.Get("MonitorView.strLimitUndef");
                else
                {
                    if (ArchiveLimit.Value < 1)
                        return ResHelper<Res>.Get("MonitorView.strLimitMessageOff");
                    else
                        return string.Format(System.Globalization.CultureInfo.CurrentCulture, ResHelper<Res>.Get("MonitorView.FormatLimitMessage"), this.ArchiveLimit);
                }
            }
        }
        /// <summary>
        /// Plain pass-through like the other simple properties: the value goes straight into the
        /// settings object and only this property's name is raised.
        /// </summary>
        public GuardParamActionType? ActionOnVirus
        {
            get { return _monitorSettings.ActionOnVirus; }
            set
            {
                if (_monitorSettings.ActionOnVirus != value)
                {
                    _monitorSettings.ActionOnVirus = value;
                    NotifyPropertyChanged("ActionOnVirus");
                }
            }
        }
        public GuardParamActionArchiveType? ActionOnInfectedArchive
        {
            get { return _monitorSettings.ActionOnInfectedArchive; }
            set
            {
                if (_monitorSettings.ActionOnInfectedArchive != value)
                {
                    _monitorSettings.ActionOnInfectedArchive = value;
                    NotifyPropertyChanged("ActionOnInfectedArchive");
                }
            }
        }
        public bool? UseHeuristic
        {
            get { return _monitorSettings.UseHeuristic; }
            set
            {
                if (_monitorSettings.UseHeuristic != value)
                {
                    _monitorSettings.UseHeuristic = value;
                    NotifyPropertyChanged("UseHeuristic");
                }
            }
        }
        public bool? EnableAntiRansomware
        {
            get { return _monitorSettings.EnableAntiRansomware; }
            set
            {
                if (_monitorSettings.EnableAntiRansomware != value)
                {
                    _monitorSettings.EnableAntiRansomware = value;
                    NotifyPropertyChanged("EnableAntiRansomware");
                }
            }
        }

        public bool? AmsiEnabled
        {
            get { return _monitorSettings.AmsiEnabled; }
            set
            {
                if (_monitorSettings.AmsiEnabled != value)
                {
                    _monitorSettings.AmsiEnabled = value;
                    NotifyPropertyChanged("AmsiEnabled");
                }
            }
        }
        
        public bool? DeepRayEnabled
        {
            get { return _monitorSettings.DeepRayEnabled; }
            set
            {
                if (_monitorSettings.DeepRayEnabled != value)
                {
                    _monitorSettings.DeepRayEnabled = value;
                    NotifyPropertyChanged("DeepRayEnabled");
                }
            }
        }
        public bool? NotifyUserOnDeepRayDetection
        {
            get { return _monitorSettings.NotifyUserOnDeepRayDetection; }
            set
            {
                if (_monitorSettings.NotifyUserOnDeepRayDetection != value)
                {
                    _monitorSettings.NotifyUserOnDeepRayDetection = value;
                    NotifyPropertyChanged("NotifyUserOnDeepRayDetection");
                }
            }
        }
        public bool? NotifyUserOnRansomware
        {
            get { return _monitorSettings.NotifyUserOnRansomware; }
            set
            {
                if (_monitorSettings.NotifyUserOnRansomware != value)
                {
                    _monitorSettings.NotifyUserOnRansomware = value;
                    NotifyPropertyChanged("NotifyUserOnRansomware");
                }
            }
        }
        public bool? AmsiNotifyUserEnabled
        {
            get { return _monitorSettings.AmsiNotifyUserEnabled; }
            set
            {
                if (_monitorSettings.AmsiNotifyUserEnabled != value)
                {
                    _monitorSettings.AmsiNotifyUserEnabled = value;
                    NotifyPropertyChanged("AmsiNotifyUserEnabled");
                }
            }
        }
        /// <summary>
        /// Choosing Log turns off the user notification for ransomware before the new action is
        /// stored, so a log-only action never stays paired with a user alert set earlier.
        /// </summary>
        public AntiRansomwareAction? ActionOnRansomware
        {
            get { return _monitorSettings.ActionOnRansomware; }
            set
            {
                if (_monitorSettings.ActionOnRansomware != value)
                {
                    // Goes through the property rather than the field so the
                    // NotifyUserOnRansomware binding gets its own notification, which fires before
                    // the one for ActionOnRansomware.
                    if (value == AntiRansomwareAction.Log)
                        NotifyUserOnRansomware = false;
                    // Other actions leave the notification flag as it is; only Log clears it.
                    _monitorSettings.ActionOnRansomware = value;
                    NotifyPropertyChanged("ActionOnRansomware");
                }
            }
        }

        public bool? EnableExploitProtection
        {
            get { return _monitorSettings.EnableExploitProtection; }
            set
            {
                if (_monitorSettings.EnableExploitProtection != value)
                {
                    _monitorSettings.EnableExploitProtection = value;
                    NotifyPropertyChanged("EnableExploitProtection");
                }
            }
        }
        public bool? NotifyUserOnExploit
        {
            get { return _monitorSettings.NotifyUserOnExploit; }
            set
            {
                if (_monitorSettings.NotifyUserOnExploit != value)
                {
                    _monitorSettings.NotifyUserOnExploit = value;
                    NotifyPropertyChanged("NotifyUserOnExploit");
                }
            }
        }
        /// <summary>
        /// Mirrors ActionOnRansomware: picking ExploitAction.Log sets NotifyUserOnExploit to false
        /// through its setter first, then stores and announces the action.
        /// </summary>
        public ExploitAction? ActionOnExploit
        {
            get { return _monitorSettings.ActionOnExploit; }
            set
            {
                if (_monitorSettings.ActionOnExploit != value)
                {
                    if (value == ExploitAction.Log)
                        NotifyUserOnExploit = false;
                    _monitorSettings.ActionOnExploit = value;
                    NotifyPropertyChanged("ActionOnExploit");
                }
            }
        }
        public bool? ScanMbrOnStartUp
        {
            get { return _monitorSettings.ScanMbrOnStartUp; }
            set
            {
                if (_monitorSettings.ScanMbrOnStartUp != value)
                {
                    _monitorSettings.ScanMbrOnStartUp = value;
                    NotifyPropertyChanged("ScanMbrOnStartUp");
                }
            }
        }
        public bool? AlertUserOnVirus
        {
            get { return _monitorSettings.AlertUserOnVirus; }
            set
            {
                if (_monitorSettings.AlertUserOnVirus != value)
                {
                    _monitorSettings.AlertUserOnVirus = value;
                    NotifyPropertyChanged("AlertUserOnVirus");
                }
            }
        }
        public bool? ScanDialerSpywareRiskware
        {
            get { return _monitorSettings.ScanDialerSpywareRiskware; }
            set
            {
                if (_monitorSettings.ScanDialerSpywareRiskware != value)
                {
                    _monitorSettings.ScanDialerSpywareRiskware = value;
                    NotifyPropertyChanged("ScanDialerSpywareRiskware");
                }
            }
        }
        public bool? ScanMbrOnMediumChange
        {
            get { return _monitorSettings.ScanMbrOnMediumChange; }
            set
            {
                if (_monitorSettings.ScanMbrOnMediumChange != value)
                {
                    _monitorSettings.ScanMbrOnMediumChange = value;
                    NotifyPropertyChanged("ScanMbrOnMediumChange");
                }
            }
        }
        public bool? ScanEmailArchives
        {
            get { return _monitorSettings.ScanEmailArchives; }
            set
            {
                if (_monitorSettings.ScanEmailArchives != value)
                {
                    _monitorSettings.ScanEmailArchives = value;
                    NotifyPropertyChanged("ScanEmailArchives");
                }
            }
        }
        public bool? ScanArchives
        {
            get { return _monitorSettings.ScanArchives; }
            set
            {
                if (_monitorSettings.ScanArchives != value)
                {
                    _monitorSettings.ScanArchives = value;
                    NotifyPropertyChanged("ScanArchives");
                }
            }
        }
        public bool? ScanNetworkAccess
        {
            get { return _monitorSettings.ScanNetworkAccess; }
            set
            {
                if (_monitorSettings.ScanNetworkAccess != value)
                {
                    _monitorSettings.ScanNetworkAccess = value;
                    NotifyPropertyChanged("ScanNetworkAccess");
                }
            }
        }
        public GuardParamScanMode? ScanMode
        {
            get { return _monitorSettings.ScanMode; }
            set
            {
                if (_monitorSettings.ScanMode != value)
                {
                    _monitorSettings.ScanMode = value;
                    NotifyPropertyChanged("ScanMode");
                }
            }
        }
        /// <summary>
        /// Master switch for the monitor, stored and announced like the other flags with no effect
        /// on related settings.
        /// </summary>
        public bool? Enabled
        {
            get { return _monitorSettings.Enabled; }
            set
            {
                if (_monitorSettings.Enabled != value)
                {
                    _monitorSettings.Enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }
        public bool? KeyboardGuardEnabled
        {
            get { return _monitorSettings.KeyboardGuardEnabled; }
            set
            {
                if (_monitorSettings.KeyboardGuardEnabled != value)
                {
                    _monitorSettings.KeyboardGuardEnabled = value;
                    NotifyPropertyChanged("KeyboardGuardEnabled");
                }
            }
        }
        public bool? BehaviourBlockerEnabled
        {
            get { return _monitorSettings.BehaviourBlockerEnabled; }
            set
            {
                if (_monitorSettings.BehaviourBlockerEnabled != value)
                {
                    _monitorSettings.BehaviourBlockerEnabled = value;
                    NotifyPropertyChanged("BehaviourBlockerEnabled");
                }
            }
        }
        public BehaviourBlockerActionType? BehaviourBlockerAction
        {
            get { return _monitorSettings.BehaviourBlockerAction; }
            set
            {
                if (_monitorSettings.BehaviourBlockerAction != value)
                {
                    _monitorSettings.BehaviourBlockerAction = value;
                    NotifyPropertyChanged("BehaviourBlockerAction");
                }
            }
        }
        /// <summary>
        /// Besides storing the flag, keeps the auto-whitelist state in step: turning Beast on gives
        /// it a whitelist end date if none exists, and turning it off or to null clears both the
        /// whitelist flag and its date.
        /// </summary>
        public bool? BeastEnabled
        {
            get { return _monitorSettings.BeastEnabled; }
            set
            {
                if (_monitorSettings.BeastEnabled != value)
                {
                    _monitorSettings.BeastEnabled = value;
                    NotifyPropertyChanged("BeastEnabled");

                    // Only an explicit true counts as enabled; null takes the disabling branch
                    // below.
                    if (value == true)
                    {
                        // An existing date is kept, so toggling Beast on again does not push the
                        // end date further out.
                        if (BeastAutoWhiteListEnabledDateTime == null)
                        {
                            // Local time seven days ahead, e.g. enabling at 09:00 on some day
                            // stores 09:00 one week later.
                            BeastAutoWhiteListEnabledDateTime = DateTime.Now.AddDays(7);
                        }
                    }
                    // Both assignments go through the properties, so each raises its own
                    // notification.
                    if (value != true)
                    {
                        BeastAutoWhiteListEnabled = false;
                        BeastAutoWhiteListEnabledDateTime = null;
                    }
                }
            }
        }
        public bool? NotifyUserOnBeastDetection
        {
            get { return _monitorSettings.NotifyUserOnBeastDetection; }
            set
            {
                if (_monitorSettings.NotifyUserOnBeastDetection != value)
                {
                    _monitorSettings.NotifyUserOnBeastDetection = value;
                    NotifyPropertyChanged("NotifyUserOnBeastDetection");
                }
            }
        }
        /// <summary>
        /// Derived from BeastAction; a null action counts as not report-only, so this returns true
        /// while IsBeastLogOnly returns false.
        /// </summary>
        public bool IsBeastNotLogOnly
        {
            get { return BeastAction != BeastActionType.OnlyReport; }
        }

        /// <summary>
        /// Has no setter; bindings learn about changes from the BeastAction setter, which raises
        /// this name.
        /// </summary>
        public bool IsBeastLogOnly
        {
            get { return BeastAction == BeastActionType.OnlyReport; }
        }

        /// <summary>
        /// After storing the action, applies rules that depend on the new mode: report-only turns
        /// the detection notification off, and any other mode, null included, clears the
        /// auto-whitelist flag and its date.
        /// </summary>
        public BeastActionType? BeastAction
        {
            get { return _monitorSettings.BeastAction; }
            set
            {
                if (_monitorSettings.BeastAction != value)
                {
                    _monitorSettings.BeastAction = value;
                    // Raises the two derived names as well, since both are computed from this
                    // value.
                    NotifyPropertyChanged("BeastAction", "IsBeastNotLogOnly", "IsBeastLogOnly");

                    // Evaluated after the new value is stored, so it reflects the action just set.
                    if (IsBeastLogOnly)
                    {
                        NotifyUserOnBeastDetection = false;
                        // The property setter above raises this name when the value changes; this
                        // call raises it once more, also when it was already false.
                        NotifyPropertyChanged("NotifyUserOnBeastDetection");
                    }

                    // Auto-whitelisting therefore survives only in report-only mode, which matches
                    // the getter of BeastAutoWhiteListEnabled.
                    if (IsBeastNotLogOnly)
                    {
                        BeastAutoWhiteListEnabled = false;
                        BeastAutoWhiteListEnabledDateTime = null;
                    }
                }
            }
        }
        /// <summary>
        /// Reads as false whenever the action is not report-only, whatever is stored; the stored
        /// value shows through only when BeastAction is OnlyReport.
        /// </summary>
        public bool? BeastAutoWhiteListEnabled
        {
            get
            {
                return !IsBeastNotLogOnly ? _monitorSettings.BeastAutoWhiteListEnabled : false;
            }
            // No equality guard here: every assignment writes the field and raises the
            // notification, including the ones made from the BeastEnabled and BeastAction setters.
            set
            {
                _monitorSettings.BeastAutoWhiteListEnabled = value;
                NotifyPropertyChanged("BeastAutoWhiteListEnabled");
            }
        }
        /// <summary>
        /// End date for the Beast auto-whitelist; set by BeastEnabled when enabling and cleared
        /// together with the flag.
        /// </summary>
        public DateTime? BeastAutoWhiteListEnabledDateTime
        {
            get
            {
                return _monitorSettings.BeastAutoWhiteListEnabled_DateTime;
            }
            // Like the flag above, it writes and notifies on every assignment, even with an
            // unchanged value.
            set
            {
                _monitorSettings.BeastAutoWhiteListEnabled_DateTime = value;
                NotifyPropertyChanged("BeastAutoWhiteListEnabledDateTime");
            }
        }
        public GuardParamEngineType? Engines
        {
            get { return _monitorSettings.Engines; }
            set
            {
                if (_monitorSettings.Engines != value)
                {
                    _monitorSettings.Engines = value;
                    NotifyPropertyChanged("Engines");
                }
            }
        }
        /// <summary>
        /// Built once, on the first read after the settings carry a non-null exclusion list; before
        /// that it returns null, and later replacement of the list on the settings object is not
        /// picked up by an existing collection.
        /// </summary>
        public ObservableCollectionEx<ExcludeItemViewModel> MonitorExcludes
        {
            get
            {
                if (_monitorSettings.MonitorExcludes != null && _monitorExcludes == null)
                {
                    // Each stored exclusion is wrapped in an ExcludeItemViewModel; the cached
                    // collection then serves every later read.
                    _monitorExcludes = new ObservableCollectionEx<ExcludeItemViewModel>();
                    _monitorExcludes.AddRange(_monitorSettings.MonitorExcludes.Select((item) => new ExcludeItemViewModel(item)));
                    // Subscribed after AddRange so the initial fill is not written back; each
                    // later add, remove or move rebuilds a fresh list from every wrapper's
                    // ExcludeItem and assigns it to the settings object as a whole.
                    _monitorExcludes.CollectionChanged += (sender, e) => { this.MonitorSettings.MonitorExcludes = _monitorExcludes.Select((item) => item.ExcludeItem).ToList(); };
                }
                return _monitorExcludes;
            } 
        }
        #endregion

        #region constructor
        /// <summary>
        /// Keeps the given settings object itself rather than a copy; the exclusion collection is
        /// not built here but on first access.
        /// </summary>
        public MonitorSettingsViewModel(MonitorSettings item)
        {
            _monitorSettings = item;
        }
        #endregion
    }
}
