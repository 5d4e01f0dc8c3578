/*
 * Presents one application-files update settings item to the UI, turning raw fields of the wrapped
 * item into display strings and a lazily built schedule view model. The item given to the
 * constructor is kept by reference, so the two writable properties change it directly. They then
 * raise notifications for the derived strings that read the same field. The other properties are
 * read-only views computed on each get.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class ApplicationFilesUpdateSettingsItemViewModel : ViewModel
    {
        public ApplicationFilesUpdateSettingsItem Settings
        {
            get { return _settings; }
        }

        ApplicationFilesUpdateSettingsItem _settings;

        /// <summary>
        /// Cache for Schedule; null until first read.
        /// </summary>
        ScheduleItemViewModel _schedule;

        public ApplicationFilesUpdateSettingsItemViewModel(ApplicationFilesUpdateSettingsItem item)
        {
            _settings = item;
        }

        public string PgmVersion
        {
            get
            {
                if (Settings.CurrentVersion != null)
                {
                    // Only the first two underscore-separated parts are kept, joined by a space:
                    // "1.2_345_x" gives "1.2 345", while "1.2" has one part and is returned
                    // unchanged.
                    var splitVer = Settings.CurrentVersion.Split('_');
                    if (splitVer.Length >= 2)
                        return splitVer[0] + " " + splitVer[1];
                    else
                        return Settings.CurrentVersion;
                }
                // A null version shows the localized undefined-status text.
                return ResHelper<Res>.Get("ServerUpdateDialog.lblUndefStatus");
            }
        }

        public ScheduleItemViewModel Schedule
        {
            get
            {
                // Built on first read from the item's Schedule at that moment and reused
                // afterwards, so bindings always see the same instance.
                if (_schedule == null)
                {
                    _schedule = new ScheduleItemViewModel(_settings.Schedule);
                }
                return _schedule;
            }
        }

        public string PgmLastAction
        {
            get
            {
                // Without a return state the time is not shown, even if TimeReturnMms is set. With
                // one, the time is shown only when it is later than DateTimeEx.MinValue; otherwise
                // the text is empty.
                if (Settings.ReturnStateMms == null)
                {
                    return ResHelper<Res>.Get("ServerUpdateDialog.lblUndefStatus");
                }
                else if (Settings.ReturnStateMms != null)
                {
                    return (Settings.TimeReturnMms != null && Settings.TimeReturnMms > DateTimeEx.MinValue) ? Settings.TimeReturnMms.ToString() : string.Empty;
                }
                return string.Empty;
            }
        }

        public int? ReturnStateMms
        {
            get { return Settings.ReturnStateMms; }
            set 
            {
                if (Settings.ReturnStateMms != value)
                {
                    Settings.ReturnStateMms = value;
                    // PgmStatus is computed from this field, so it is notified alongside.
                    NotifyPropertyChanged("ReturnStateMms", "PgmStatus");
                }
            }
        }

        public DateTime? TimeReturnMms
        {
            get { return Settings.TimeReturnMms; }
            set 
            {
                if (Settings.TimeReturnMms != value)
                {
                    Settings.TimeReturnMms = value;
                    // PgmLastAction formats this time, so its text is refreshed too.
                    NotifyPropertyChanged("TimeReturnMms", "PgmLastAction");
                }
            }
        }

        public string PgmStatus
        {
            get
            {
                return UpdateStatusConverter.Convert(Settings.ReturnStateMms);
            }
        }

        public string PgmUpdateInterval
        {
            get
            {
                // Reads the mode from the item's Schedule directly, not through the Schedule view
                // model.
                return UpdateIntervalConverter.Convert(Settings.Schedule.ScheduleMode);
            }
        }

        public bool? PgmNewUpdateExists
        {
            get
            {
                return Settings.NewServerUpdateAvailable;
            }
        }

    }
}
