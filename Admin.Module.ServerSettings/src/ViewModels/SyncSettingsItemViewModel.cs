/*
 * Wraps a SyncSettings record for two-way binding of load limits, Active Directory sync
 * scheduling, client and main-server synchronisation options, and an upload size limit. Most
 * setters write through to the record and notify only on a real change, while UseTimePeriod and
 * MaxQFileUploadSizeMB write and notify on every assignment. Choosing the AD sync interval unit
 * also adjusts the time of day. The Azure flag is held on the view model rather than in the
 * record.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class SyncSettingsItemViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// The wrapped record. Every property except IsAzureEnvironment reads or writes it, so it
        /// must be set before any of them is used.
        /// </summary>
        private SyncSettings  _settings;
        /// <summary>
        /// Kept only here, not in SyncSettings, and supplied by the constructor.
        /// </summary>
        private bool _isAzureEnvironment;
        #endregion

        #region Properties
        public SyncSettings SyncSettings
        {
            get { return _settings; }
            set
            {
                if (_settings != value)
                {
                    _settings = value;
                    NotifyPropertyChanged("SyncSettings");
                }
            }
        }
        public bool? IsLoadLimitationActive
        {
            get { return _settings.IsLoadLimitationActive; }
            set
            {
                // Nullable equality is lifted, so assigning null over null counts as no change and
                // raises nothing; the other nullable fields below follow the same pattern.
                if (_settings.IsLoadLimitationActive != value)
                {
                    _settings.IsLoadLimitationActive = value;
                    NotifyPropertyChanged("IsLoadLimitationActive");
                }
            }
        }

        public int? LimitReadonly
        {
            get { return _settings.LimitReadonly; }
            set
            {
                if (_settings.LimitReadonly != value)
                {
                    _settings.LimitReadonly = value;
                    NotifyPropertyChanged("LimitReadonly");
                }
            }
        }

        public bool? ADSyncEnabled
        {
            get { return _settings.ADSyncEnabled; }
            set
            {
                if (_settings.ADSyncEnabled != value)
                {
                    _settings.ADSyncEnabled = value;
                    NotifyPropertyChanged("ADSyncEnabled");
                }
            }
        }
        public int? ADSyncInterval
        {
            get { return _settings.ADSyncInterval; }
            set
            {
                if (_settings.ADSyncInterval != value)
                {
                    _settings.ADSyncInterval = value;
                    NotifyPropertyChanged("ADSyncInterval");
                }
            }
        }
        public ADSyncIntervalTimeUnit? ADSyncIntervalUnit
        {
            get { return _settings.ADSyncIntervalUnit; }
            set
            {
                if (_settings.ADSyncIntervalUnit != value)
                {
                    _settings.ADSyncIntervalUnit = value;
                    NotifyPropertyChanged("ADSyncIntervalUnit");
                    // Switching to Days with no stored time seeds it with the current local time,
                    // and switching to Hours clears any stored time. Both changes go through the
                    // ADSyncTimeOfDay setter, so that change is announced too. Any other unit
                    // leaves the time as it is.
                    if (ADSyncIntervalUnit != null && ADSyncIntervalUnit.Value == ADSyncIntervalTimeUnit.Days && (!ADSyncTimeOfDay.HasValue))
                    {
                        ADSyncTimeOfDay = DateTime.Now;
                    }
                    if(ADSyncIntervalUnit !=null &&   ADSyncIntervalUnit.Value== ADSyncIntervalTimeUnit.Hours && ADSyncTimeOfDay.HasValue){
                        ADSyncTimeOfDay =null;    
                    }
                }
            }
        }

        public DateTime? ADSyncTimeOfDay
        {
            get { return _settings.ADSyncTimeOfDay; }
            set
            {
                if (_settings.ADSyncTimeOfDay != value)
                {
                    _settings.ADSyncTimeOfDay = value;
                    NotifyPropertyChanged("ADSyncTimeOfDay");
                }
            }
        }

        public string ADLastSync
        {
            get {
                // With no last sync recorded, the Common.Diff resource text is shown; otherwise
                // the value is formatted by DateTime.ToString in the current culture.
                if (!_settings.ADLastSync.HasValue)
                {
                    return ResHelper<Res>.Get("Common.Diff");
                }

                return _settings.ADLastSync.ToString() ;
            }
        }

        public int? CheckClientUpdateInterval
        {
            get { return _settings.CheckClientUpdateInterval; }
            set
            {
                if (_settings.CheckClientUpdateInterval != value)
                {
                    _settings.CheckClientUpdateInterval = value;
                    NotifyPropertyChanged("CheckClientUpdateInterval");
                }
            }
        }

        
        public bool? NotifySeverOptionToClient
        {
            get { return _settings.NotifySeverOptionToClient; }
            set
            {
                if (_settings.NotifySeverOptionToClient != value)
                {
                    _settings.NotifySeverOptionToClient = value;
                    NotifyPropertyChanged("NotifySeverOptionToClient");
                }
            }
        }

        public bool? NotifyNewLogsToMainServer
        {
            get { return _settings.NotifyNewLogsToMainServer; }
            set
            {
                if (_settings.NotifyNewLogsToMainServer != value)
                {
                    _settings.NotifyNewLogsToMainServer = value;
                    NotifyPropertyChanged("NotifyNewLogsToMainServer");
                }
            }
        }

        public int? SyncAllDataMainServerInterval
        {
            get { return _settings.SyncAllDataMainServerInterval; }
            set
            {
                if (_settings.SyncAllDataMainServerInterval != value)
                {
                    _settings.SyncAllDataMainServerInterval = value;
                    NotifyPropertyChanged("SyncAllDataMainServerInterval");
                }
            }
        }

        public bool IsAzureEnvironment
        {
            get { return _isAzureEnvironment; }
            set
            {
                if (_isAzureEnvironment != value)
                {
                    _isAzureEnvironment = value;
                    NotifyPropertyChanged("IsAzureEnvironment");
                }
            }
        }

        public bool UseTimePeriod
        {
            // A null stored flag reads as false. The setter stores the value even when it is
            // unchanged, so a null becomes an explicit false or true once assigned.
            get { return _settings.UseTimePeriod.GetValueOrDefault(); }
            set
            {
                _settings.UseTimePeriod = value;
                NotifyPropertyChanged("UseTimePeriod");
            }
        }

        public int? MaxQFileUploadSizeMB
        {
            get { return _settings.MaxQFileUploadSizeMB; }
            set
            {
                // Written and announced on every assignment, even when the value is unchanged.
                _settings.MaxQFileUploadSizeMB= value;
                NotifyPropertyChanged("MaxQFileUploadSizeMB");
            }
        }
        #endregion

        #region Constructor

        public SyncSettingsItemViewModel(SyncSettings model, bool isAzureEnvironment)
        {
            // Setting the Azure flag through its property raises a notification during
            // construction. _settings is assigned directly, so no SyncSettings notification is
            // raised here.
            IsAzureEnvironment = isAzureEnvironment;
            _settings = model;
        }
        #endregion
    }
}
