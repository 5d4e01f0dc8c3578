/*
 * Wraps one report module's descriptive data and its editable ReportModuleSettings for a settings
 * dialog, and raises SettingsChangedHandler whenever a user-facing setting changes. The settings
 * object is the single store for format, client type, top count and the from/to date strings.
 * Those date strings hold either DateTime ticks (absolute range) or tokens such as "$$$Month_3$$$"
 * (relative range). InitSettings must be called with a loaded settings object before the dialog is
 * shown. It normalises client type, top count, time range and format in that order, then refreshes
 * the bound dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportmoduleconfig;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.ViewModels
{
    public class ReportModuleInfoViewModel : ValidationViewModel
    {
        /// <summary>
        /// Raised for each PropertyChanged whose name is in the constructor's watch list, so
        /// listeners learn of edits without tracking individual properties.
        /// </summary>
        public event EventHandler<EventArgs> SettingsChangedHandler;

        private ReportModuleSettings _reportModuleSettings;

        /// <summary>
        /// Kept as one instance so HandleForceDateTime can remove it from TimeRangeItems and put
        /// the same entry back at the front.
        /// </summary>
        private readonly ComboBoxEntry _upToNow = new ComboBoxEntry(TimeRangeType.UpToNow,
            ResHelper<Res>.Get("ReportModuleDialog.UpToNow"));

        /// <summary>
        /// Every ReportModuleClientType value except Unknown; HandleClientType compares
        /// SupportedClients against this set.
        /// </summary>
        private readonly List<ReportModuleClientType> _allClientTypes =
            ((ReportModuleClientType[]) Enum.GetValues(typeof(ReportModuleClientType))).ToList().Where(
                e => e != ReportModuleClientType.Unknown).ToList();

        public ReportModuleInfoViewModel(ReportModuleInfo reportModuleInfo)
        {
            BaseQueryId = reportModuleInfo.BaseQueryID;
            Title = reportModuleInfo.Title;
            Description = reportModuleInfo.Description;
            // Looks up a localized label keyed by the category, and keeps the raw category text
            // when the lookup comes back null or blank.
            Category = ValueOrDefault(ResHelper<Res>.Get("ReportModuleDialog." + reportModuleInfo.Category),
                reportModuleInfo.Category);
            PreviewLimit = reportModuleInfo.PreviewLimit;
            AvailableModuleFormats = reportModuleInfo.AvailableModuleFormats;
            AllowedDueToEdition = reportModuleInfo.AllowedDueToEdition;
            ForceDateTime = reportModuleInfo.ForceDateTime;
            NeedsClientType = reportModuleInfo.NeedsClientType;
            NeedsDateTime = reportModuleInfo.NeedsDateTime;
            NeedsTopCount = reportModuleInfo.NeedsTopCount;
            // Copied into a new list, so the Unknown entry that HandleClientType may insert does
            // not alter the caller's collection.
            SupportedClients = reportModuleInfo.SupportedClients.ToList();

            // Placeholder settings until InitSettings supplies real ones: top count 10, plus the
            // first available format and first supported client, or the defaults if those lists
            // are empty.
            _reportModuleSettings = new ReportModuleSettings
            {
                TopCount = 10, ModuleFormat = AvailableModuleFormats.FirstOrDefault(),
                ClientType = SupportedClients.FirstOrDefault()
            };

            WeekMonthItems = new ObservableCollectionEx<ComboBoxEntry>
            {
                new ComboBoxEntry(Metric.Day, ResHelper<Res>.Get("ReportModuleDialog.Days")),
                new ComboBoxEntry(Metric.Month, ResHelper<Res>.Get("ReportModuleDialog.Months"))
            };
            TimeRangeItems = new ObservableCollectionEx<ComboBoxEntry>
            {
                _upToNow,
                new ComboBoxEntry(TimeRangeType.Relative, ResHelper<Res>.Get("ReportModuleDialog.Relative")),
                new ComboBoxEntry(TimeRangeType.Absolute, ResHelper<Res>.Get("ReportModuleDialog.Absolute"))
            };
            // Derived names such as ModuleFormatString and ClientTypeString are not in the list,
            // so they never raise SettingsChangedHandler.
            PropertyChanged += (sender, e) =>
            {
                if (new[] { "ModuleFormat", "DateFrom", "DateTo", "SelectedClientType", "TopCount", "TimeRangeType", "RelativeDateValue", "SelectedMetric" }.Contains(e.PropertyName))
                    SettingsChangedHandler?.Invoke(this, EventArgs.Empty);
            };

            string ValueOrDefault(string value, string defaultValue)
            {
                return string.IsNullOrWhiteSpace(value) ? defaultValue : value;
            }
        }

        public bool AllowedDueToEdition { get; set; }

        public List<ReportModuleFormat> AvailableModuleFormats { get; set; }

        public int BaseQueryId { get; set; }

        public string Category { get; set; }

        public int PreviewLimit { get; set; }

        public string ClientTypeString => ClientTypeConverter.Convert(SelectedClientType);

        [Rule(typeof(Res), "ReportModuleDialog.ErrorFromLaterThanTo")]
        public DateTime? DateFrom
        {
            // Empty or null string gives null. A nonzero tick string gives that instant. Anything
            // else, such as a relative token or "0", falls back to GetValue, which defaults to now
            // minus 14 days.
            get
            {
                if (string.IsNullOrEmpty(DateFromString))
                    return null;

                if (long.TryParse(DateFromString, out var ticks) && ticks != 0L)
                    return new DateTime(ticks);

                return GetValue("DateFrom", DateTime.Now.Subtract(TimeSpan.FromDays(14)));
            }
            set
            {
                if (DateFrom == value)
                    return;
                // A null value stores a null string, which the getter then reads back as null.
                DateFromString = value?.Ticks.ToString();
                NotifyPropertyChanged("DateFrom");
            }
        }

        public string DateFromString
        {
            // Reads straight through to the settings object without raising a notification;
            // callers that change it must notify DateFrom themselves.
            get => _reportModuleSettings.DateFrom;
            set => _reportModuleSettings.DateFrom = value;
        }

        [Rule(typeof(Res), "ReportModuleDialog.ErrorFromLaterThanTo")]
        public DateTime? DateTo
        {
            get
            {
                if (string.IsNullOrEmpty(DateToString))
                    return null;

                if (long.TryParse(DateToString, out var ticks) && ticks != 0L)
                    return new DateTime(ticks);

                // Same parsing as DateFrom, but the fallback default is the current time.
                return GetValue("DateTo", DateTime.Now);
            }
            set
            {
                if (DateTo == value)
                    return;
                DateToString = value?.Ticks.ToString();
                NotifyPropertyChanged("DateTo");
            }
        }

        public string DateToString
        {
            get => _reportModuleSettings.DateTo;
            set => _reportModuleSettings.DateTo = value;
        }

        public string Description { get; set; }

        public bool ForceDateTime { get; set; }

        public ReportModuleFormat ModuleFormat
        {
            get => _reportModuleSettings.ModuleFormat;
            set
            {
                // ModuleFormatString is refreshed only on a real change, while ModuleFormat is
                // announced on every assignment and so always reaches SettingsChangedHandler.
                if (_reportModuleSettings.ModuleFormat != value)
                {
                    _reportModuleSettings.ModuleFormat = value;
                    NotifyPropertyChanged("ModuleFormatString");
                }
                NotifyPropertyChanged("ModuleFormat");
            }
        }

        public string ModuleFormatString => ModuleFormatConverter.Convert(ModuleFormat);

        public bool NeedsClientType
        {
            get => GetValue<bool>("NeedsClientType");
            set => SetValue("NeedsClientType", value);
        }

        public bool NeedsDateTime
        {
            get => GetValue<bool>("NeedsDateTime");
            set => SetValue("NeedsDateTime", value);
        }

        public bool NeedsTopCount
        {
            get => GetValue<bool>("NeedsTopCount");
            set => SetValue("NeedsTopCount", value);
        }

        public ReportModuleClientType? SelectedClientType
        {
            get => _reportModuleSettings.ClientType;
            set
            {
                if (_reportModuleSettings.ClientType == value)
                    return;

                _reportModuleSettings.ClientType = value;
                NotifyPropertyChanged("SelectedClientType", "ClientTypeString");
            }
        }

        public List<ReportModuleClientType> SupportedClients { get; set; }

        public string Title { get; set; }

        public int? TopCount
        {
            // A stored null reads as 0, so bindings never see null even when NeedsTopCount is off.
            get => _reportModuleSettings.TopCount ?? 0;
            set
            {
                if (_reportModuleSettings.TopCount == value)
                    return;

                _reportModuleSettings.TopCount = value;
                NotifyPropertyChanged("TopCount");
            }
        }

        public ObservableCollectionEx<ComboBoxEntry> WeekMonthItems { get; }

        public ObservableCollectionEx<ComboBoxEntry> TimeRangeItems { get; }

        public Metric SelectedMetric
        {
            get => GetValue("SelectedMetric", Metric.Day);
            set
            {
                // Writes relative tokens whatever the current TimeRangeType. For example, Month
                // with RelativeDateValue 3 gives DateFrom "$$$Month_3$$$" and DateTo
                // "$$$Day_0$$$".
                SetValue("SelectedMetric", value);
                DateToString = "$$$Day_0$$$";
                DateFromString = "$$$" + value + "_" + RelativeDateValue + "$$$";
            }
        }

        public TimeRangeType TimeRangeType
        {
            get => GetValue("TimeRangeType", TimeRangeType.UpToNow);
            set
            {
                // Returns early when SetValue reports no change, so reselecting the current range
                // does not reset the dates.
                if (!SetValue("TimeRangeType", value))
                    return;

                switch (value)
                {
                    case TimeRangeType.UpToNow:
                        {
                            var now = DateTime.Now;
                            // UpToNow spans from midnight 14 days ago to the last second of today.
                            // On a 20th, that runs from the 6th at 00:00:00 to the 20th at
                            // 23:59:59.
                            DateTo = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);
                            DateFrom = now.Date - TimeSpan.FromDays(14);
                            break;
                        }
                    case TimeRangeType.Relative:
                        DateToString = "$$$Day_0$$$";
                        DateFromString = "$$$" + SelectedMetric + "_" + RelativeDateValue + "$$$";
                        break;
                    // Absolute, and any other value, clears both dates so the user must enter
                    // them.
                    default:
                        DateFrom = null;
                        DateTo = null;
                        break;
                }
            }
        }

        public int RelativeDateValue
        {
            get => GetValue("RelativeDateValue", 10);
            set
            {
                SetValue("RelativeDateValue", value);
                DateToString = "$$$Day_0$$$";
                // Uses the new value directly, since the stored value is the one just set; 5 with
                // Day gives "$$$Day_5$$$".
                DateFromString = "$$$" + SelectedMetric + "_" + value + "$$$";
            }
        }

        #region Methods

        public ReportModuleInfo GetReportModuleInfo()
        {
            // Builds a fresh ReportModuleInfo from the current properties. AvailableModuleFormats
            // is the same list instance, not a copy.
            var reportModuleInfo = new ReportModuleInfo
            {
                BaseQueryID = BaseQueryId,
                Title = Title,
                Description = Description,
                Category = Category,
                PreviewLimit = PreviewLimit,
                AvailableModuleFormats = AvailableModuleFormats,
                AllowedDueToEdition = AllowedDueToEdition,
                ForceDateTime = ForceDateTime,
                NeedsClientType = NeedsClientType,
                NeedsDateTime = NeedsDateTime,
                NeedsTopCount = NeedsTopCount,
                SupportedClients = new System.Collections.ObjectModel.ObservableCollection<ReportModuleClientType>()
            };
            // SupportedClients may now include Unknown, if HandleClientType added it.
            SupportedClients.ForEach(item => reportModuleInfo.SupportedClients.Add(item));

            return reportModuleInfo;
        }

        public ReportModuleSettings GetReportModuleSettings()
        {
            // Returns the live settings object, so later edits through this view model still show
            // up in it.
            return _reportModuleSettings;
        }

        public ReportModuleInfoViewModel InitSettings(ReportModuleSettings settings)
        {
            // Replaces the placeholder from the constructor. Every property backed by the settings
            // object now reads and writes the caller's instance.
            _reportModuleSettings = settings;
            // From and To are checked only when both are set; either one null counts as valid.
            AddRule("DateTo", new ValidateRule(() => (DateTo == null || DateFrom == null || DateFrom <= DateTo)));
            AddRule("DateFrom", new ValidateRule(() => (DateTo == null || DateFrom == null || DateFrom <= DateTo)));
            HandleClientType();
            SetTopCount();
            // Runs after SetTopCount and before SetModuleFormat. Its TimeRangeType changes may
            // rewrite both date strings before HandleDateFromString parses them.
            HandleDateTime();
            SetModuleFormat();
            // The date, top count and client properties may have changed without notification,
            // because they were written through the string or settings setters. This call
            // refreshes their bindings.
            NotifyPropertyChanged("DateFrom", "DateTo", "TopCount", "SelectedClientType");
            return this;
        }

        public void HandleClientTypesForNewModules()
        {
            HandleClientType();
        }

        private void HandleClientType()
        {
            // Unknown is added at the front only when every real client type is supported, and
            // only once, as a choice that covers all of them.
            if (_allClientTypes.All(e => SupportedClients.Contains(e))
                && !SupportedClients.Contains(ReportModuleClientType.Unknown))
            {
                SupportedClients.Insert(0, ReportModuleClientType.Unknown);
            }

            // Reads SelectedClientType.Value, so a client type must already be set when
            // NeedsClientType is true. A selection missing from the list is replaced by the first
            // supported client; without NeedsClientType it becomes null.
            SelectedClientType = NeedsClientType ?
                SupportedClients.Contains(SelectedClientType.Value) ?
                    SelectedClientType : SupportedClients.First() :
                SelectedClientType = null;
        }

        private void SetTopCount()
        {
            // Keeps a stored count when the module needs one, otherwise starts at 10. Modules
            // without top count get null.
            TopCount = NeedsTopCount ? (_reportModuleSettings.TopCount != null ? _reportModuleSettings.TopCount : 10) : (int?)null;
        }

        private void HandleDateTime()
        {
            // Modules without a date range are forced to UpToNow; if that is already the current
            // range, the setter leaves the dates alone.
            if (!NeedsDateTime)
                TimeRangeType = TimeRangeType.UpToNow;
            HandleForceDateTime();
            HandleDateFromString();
        }

        private void HandleForceDateTime()
        {
            if (ForceDateTime)
            {
                // A forced date range starts as Relative, and the UpToNow choice is taken out of
                // the combo box so it cannot be picked.
                TimeRangeType = TimeRangeType.Relative;
                if (TimeRangeItems.Contains(_upToNow))
                    TimeRangeItems.Remove(_upToNow);
            }
            else if (!TimeRangeItems.Contains(_upToNow))
                TimeRangeItems.Insert(0, _upToNow);
        }

        private void HandleDateFromString()
        {
            // Two numeric strings mean a stored absolute range of ticks.
            if (double.TryParse(DateFromString, out double _) && double.TryParse(DateToString, out double _))
            {
                var savedFrom = DateFromString;
                var savedTo = DateToString;
                // Switching to Absolute clears both dates, so the saved tick strings are written
                // back right after.
                TimeRangeType = TimeRangeType.Absolute;
                DateFromString = savedFrom;
                DateToString = savedTo;
            }
            else if (!string.IsNullOrEmpty(DateFromString))
            {
                // Strips the dollar signs and splits on underscores. "$$$Week_2$$$" becomes
                // ["Week", "2"], and the metric name is parsed without regard to case.
                var relative = DateFromString.Replace("$", "").Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                if (relative.Length >= 2 && int.TryParse(relative[1], out var value)
                    && Enum.TryParse<Metric>(relative[0], true, out var metric))
                {
                    TimeRangeType = TimeRangeType.Relative;

                    // The SelectedMetric setter writes a token with the old RelativeDateValue. The
                    // next line then rewrites it with the parsed number.
                    SelectedMetric = metric;
                    RelativeDateValue = value;
                }
                else
                    TimeRangeType = TimeRangeType.UpToNow;

            }
            else
                TimeRangeType = TimeRangeType.UpToNow;
        }

        private void SetModuleFormat()
        {
            // AvailableModuleFormats must not be empty, since First is called. A stored format
            // that this module does not offer is replaced by the first available one.
            ModuleFormat = !AvailableModuleFormats.Contains(ModuleFormat)
                ? AvailableModuleFormats.First() : AvailableModuleFormats.First(item => item == ModuleFormat);
        }

        public bool IsValid()
        {
            bool result = Validate("DateFrom", "DateTo");
            // Re-announces both dates so bound controls pick up the validation result.
            NotifyPropertyChanged("DateFrom", "DateTo");
            return result;
        }

        #endregion
    }
}
