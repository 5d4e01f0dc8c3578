/*
 * Presents a signature-update settings record as display strings for binding. Engine lists, the
 * system version timestamp and the status line are recomputed on each read from the wrapped
 * SignatureFilesUpdateSettingsItem. UpdateViewModel copies fresh status fields into that same
 * record and raises change notifications for every derived property, so bound views re-read them.
 * P2PUpdate is the one editable value and writes straight through to the record.
 */
using System;
using System.Globalization;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    public class SignatureUpdateSettingsItemViewModel : ViewModel
    {
        private SignatureFilesUpdateSettingsItem _settings;
        private ScheduleItemViewModel _schedule;

        public SignatureFilesUpdateSettingsItem Settings { get { return _settings; } }

        public SignatureUpdateSettingsItemViewModel(SignatureFilesUpdateSettingsItem settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Created on first read and then cached, so it keeps pointing at the Schedule object the
        /// settings held at that moment.
        /// </summary>
        public ScheduleItemViewModel Schedule { get { return _schedule ?? (_schedule = new ScheduleItemViewModel(_settings.Schedule)); } }
        public string EngineA
        {
            get
            {
                if (Settings.EnginesA != null)
                {
                    // Duplicates are removed before formatting, so two identical entries show
                    // once, joined with a comma and space; a null list shows the undefined-status
                    // text instead, and EngineB follows the same rules.
                    return Settings.EnginesA.Distinct().Select(ToReadableEngineVersion).Join(", ");
                }
                else
                {
                    return ResHelper<Res>.Get("ServerUpdateDialog.lblUndefStatus");
                }
            }
        }

        public string EngineB
        {
            get
            {
                if (Settings.EnginesB != null)
                {
                    return Settings.EnginesB.Distinct().Select(ToReadableEngineVersion).Join(", ");
                }
                else
                {
                    return ResHelper<Res>.Get("ServerUpdateDialog.lblUndefStatus");
                }
            }
        }

        public string SysSecVersion
        {
            get { return ToReadableDateTime(Settings.SysSecVersion); }
        }

        public string SigStatus
        {
            // Yields the last-action text followed by the status in parentheses; when the status
            // is blank, only the last-action text remains.
            get {return  AVLastAction + (string.IsNullOrWhiteSpace(AVStatus) ? string.Empty :  " (" + AVStatus + ")"); }
        }

        public string AVStatus
        {
            get
            {
                // A missing return code falls back to -99. If the last return is at least a full
                // day old by the local clock, -6 replaces any code; for example, 25 hours ago
                // gives TotalDays of about 1.04. UpdateStatusConverter then turns the code into
                // text.
                int state = Settings.ReturnStateMms ?? -99;
                if (Settings.TimeReturnMms != null)
                {
                    if ((DateTime.Now - Settings.TimeReturnMms.Value).TotalDays >= 1.0)
                    {
                        state = -6;
                    }
                }

                return UpdateStatusConverter.Convert(state);
            }
           
        }

        public string AVLastAction
        {
            get
            {
                if (Settings.ReturnStateMms == null)
                    return ResHelper<Res>.Get("ServerUpdateDialog.lblUndefStatus");

                // A missing time, or one at or below DateTimeEx.MinValue, yields empty text rather
                // than a formatted placeholder.
                if ((Settings.TimeReturnMms == null || (Settings.TimeReturnMms <= DateTimeEx.MinValue)))
                    return string.Empty;

                return Settings.TimeReturnMms.Value.ToString(CultureInfo.CurrentCulture);
            }
        }

        public bool? P2PUpdate
        {
            get { return _settings.P2PUpdate; }
            set
            {
                if (_settings.P2PUpdate != value)
                {
                    _settings.P2PUpdate = value;
                    NotifyPropertyChanged("P2PUpdate");
                }
            }
        }

        private string ToReadableDateTime(string sysSecDatetimeString)
        {
            if (string.IsNullOrWhiteSpace(sysSecDatetimeString))
            {
                return string.Empty;
            }

            // Expects 13 characters: an eight-digit date, an underscore, then a four-digit hour
            // and minute. The two halves are joined and parsed as yyyyMMddHHmm with the invariant
            // culture, then shown in the current culture.
            if (sysSecDatetimeString.Length != 13)
            {
                return string.Empty;
            }

            var temp = sysSecDatetimeString.Split('_');
            DateTime result;
            DateTime.TryParseExact(temp[0] + temp[1], "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None,out result);
            return result.ToString(CultureInfo.CurrentCulture);
        }

        private string ToReadableEngineVersion(string engineVersion)
        {
            // Underscore-separated tokens are reduced. With two or more tokens, the first two are
            // joined by a space, and with exactly four the fourth is appended, so a_b_c_d becomes
            // "a b d" and a_b_c becomes "a b". A value without underscores is returned unchanged.
            var temp = engineVersion.Split('_');
            if (temp.Length > 1)
            {
                engineVersion = temp[0] + " " + temp[1];
            }

            if (temp.Length == 4)
            {
                engineVersion = engineVersion + " " + temp[3];
            }

            return engineVersion;
        }

        public void UpdateViewModel(SignatureFilesUpdateSettingsItem signatureFilesUpdateSettingsItem)
        {
            // Only status and version fields are copied; Schedule and P2PUpdate in the existing
            // record are left as they are.
            Settings.ReturnStateMms = signatureFilesUpdateSettingsItem.ReturnStateMms;
            Settings.TimeReturnMms = signatureFilesUpdateSettingsItem.TimeReturnMms;
            Settings.EnginesA = signatureFilesUpdateSettingsItem.EnginesA;
            Settings.EnginesB = signatureFilesUpdateSettingsItem.EnginesB;
            Settings.SysSecVersion = signatureFilesUpdateSettingsItem.SysSecVersion;
            NotifyPropertyChanged("AVStatus", "AVLastAction", "SigStatus", "EngineA","EngineB","SysSecVersion"); 
        }
        
    }
}
