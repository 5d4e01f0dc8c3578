/*
 * Wraps one schedule item for editing and keeps its fields consistent as the user changes them.
 * The constructor replaces null fields of the held item with defaults, and every setter writes
 * back into that item, which Settings exposes. Mode changes cascade: choosing the weekly mode
 * turns on all seven day flags, and a timed mode makes sure a start time exists. WeekDay, MonthDay
 * and ScheduleMinutes are views over the single ScheduleTime value, so setting them moves or
 * rebuilds that value instead of storing anything of their own. Setters raise change notifications
 * only when the value actually differs.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Schedule;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class ScheduleItemViewModel : ViewModel
    {
        private ScheduleItem _settings;

        public ScheduleItem Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// Fills each null field with a default: no schedule, every weekday off and the current
        /// local time. The getters below therefore start from non-null values until something sets
        /// them to null again.
        /// </summary>
        public ScheduleItemViewModel(ScheduleItem settings)
        {
            _settings = settings;

            _settings.ScheduleMode = _settings.ScheduleMode ?? Mode.NoSchedule;
            _settings.ScheduleOnMondays = _settings.ScheduleOnMondays ?? false;
            _settings.ScheduleOnTuesdays = _settings.ScheduleOnTuesdays ?? false;
            _settings.ScheduleOnWednesdays = _settings.ScheduleOnWednesdays ?? false;
            _settings.ScheduleOnThursdays = _settings.ScheduleOnThursdays ?? false;
            _settings.ScheduleOnFridays = _settings.ScheduleOnFridays ?? false;
            _settings.ScheduleOnSaturdays = _settings.ScheduleOnSaturdays ?? false;
            _settings.ScheduleOnSundays = _settings.ScheduleOnSundays ?? false;
            _settings.ScheduleTime = _settings.ScheduleTime ?? DateTime.Now;
        }

        /// <summary>
        /// True for every mode other than NoSchedule, including a null mode, so the time input
        /// stays visible whenever a schedule may run.
        /// </summary>
        public bool NeedsTime
        {
            get
            {
                return ScheduleMode != Mode.NoSchedule;
            }
        }

        public Mode? ScheduleMode
        {
            get { return _settings.ScheduleMode; }
            // Order matters here: the day flags and any missing time are filled through their own
            // properties, raising their notifications, before the new mode is stored and
            // announced.
            set
            {
                if (_settings.ScheduleMode != value)
                {
                    // Switching into the weekly mode selects all seven days as a starting point;
                    // switching to any other mode leaves the flags as they were.
                    if (value == Mode.OncePerWeek)
                    {
                        ScheduleOnFridays = ScheduleOnThursdays = ScheduleOnWednesdays = ScheduleOnTuesdays = ScheduleOnMondays = ScheduleOnSaturdays = ScheduleOnSundays = true;
                    }

                    // Modes other than null and WhileActive run at a clock time, so a missing or
                    // too-early time is replaced with now. The extra notification covers WeekDay
                    // and MonthDay, which the ScheduleTime setter does not announce.
                    if (value != null && value != Mode.WhileActive)
                    {
                        if (ScheduleTime == null || ScheduleTime.Value <= DateTimeEx.MinValue)
                        {
                            ScheduleTime = DateTime.Now;
                            NotifyPropertyChanged("ScheduleTime", "WeekDay", "MonthDay");
                        }
                    }
                    _settings.ScheduleMode = value;
                    NotifyPropertyChanged("ScheduleMode", "NeedsTime");
                }
            }
        }

        /// <summary>
        /// Three-state view of the mode for a checkbox: a null mode reads as null, NoSchedule as
        /// false, and any other mode as true.
        /// </summary>
        public bool? SchedulePeriodically
        {
            get { return ScheduleMode == null ? (bool?)null : (ScheduleMode != Mode.NoSchedule); }
            set
            {
                // Because every mode except NoSchedule already reads as true, checking the box
                // while the mode is WhileActive changes nothing; only a change from false or null
                // sets OncePerWeek.
                if (SchedulePeriodically != value)
                {
                    if (value == null)
                    {
                        ScheduleMode = null;
                    }
                    else if (value == false)
                    {
                        ScheduleMode = Mode.NoSchedule;
                    }
                    else
                    {
                        ScheduleMode = Mode.OncePerWeek;
                    }

                    NotifyPropertyChanged("SchedulePeriodically");
                }
            }
        }


        /// <summary>
        /// Weekday of ScheduleTime, mapped from the platform's DayOfWeek onto the schedule's own
        /// Days enum; null only when no time is set.
        /// </summary>
        public Days? WeekDay
        {
            get
            {
                if (ScheduleTime == null)
                    return null;

                switch (ScheduleTime.Value.DayOfWeek)
                {
                    case System.DayOfWeek.Monday:
                        return Days.Monday;
                    case System.DayOfWeek.Tuesday:
                        return Days.Tuesday;
                    case System.DayOfWeek.Wednesday:
                        return Days.Wednesday;
                    case System.DayOfWeek.Thursday:
                        return Days.Thursday;
                    case System.DayOfWeek.Friday:
                        return Days.Friday;
                    case System.DayOfWeek.Saturday:
                        return Days.Saturday;
                    case System.DayOfWeek.Sunday:
                    default:
                        return Days.Sunday;
                }
            }
            set
            {
                if (value == null)
                {
                    ScheduleTime = null;
                }
                else
                {
                    // Moves the stored time forward one day at a time until its weekday matches,
                    // keeping the clock time, so it takes at most six steps and never moves
                    // backwards. ScheduleTime must already be non-null, because reading Value of a
                    // null time throws InvalidOperationException.
                    while (WeekDay != value)
                    {
                        ScheduleTime = ScheduleTime.Value.AddDays(1);
                    }
                }
            }
        }

        public int? MonthDay
        {
            get { return ScheduleTime == null ? (int?)null : ScheduleTime.Value.Day; }
            set
            {
                if (value == null)
                {
                    ScheduleTime = null;
                }
                else
                {
                    // Advances day by day, crossing month ends as needed: from 30 January, a value
                    // of 31 gives 31 January, while 5 gives 5 February. The clock time is kept,
                    // and ScheduleTime must already be non-null.
                    while (ScheduleTime.Value.Day != value)
                    {
                        ScheduleTime = ScheduleTime.Value.AddDays(1);

                    }
                }
            }
        }

        /// <summary>
        /// Each day flag passes straight through to the item and announces only itself;
        /// ScheduleMode sets these through the properties so that bound controls hear of its bulk
        /// change.
        /// </summary>
        public bool? ScheduleOnMondays
        {
            get { return _settings.ScheduleOnMondays; }
            set
            {
                if (_settings.ScheduleOnMondays != value)
                {
                    _settings.ScheduleOnMondays = value;
                    NotifyPropertyChanged("ScheduleOnMondays");
                }
            }
        }

        public bool? ScheduleOnTuesdays
        {
            get { return _settings.ScheduleOnTuesdays; }
            set
            {
                if (_settings.ScheduleOnTuesdays != value)
                {
                    _settings.ScheduleOnTuesdays = value;
                    NotifyPropertyChanged("ScheduleOnTuesdays");
                }
            }
        }

        public bool? ScheduleOnWednesdays
        {
            get { return _settings.ScheduleOnWednesdays; }
            set
            {
                if (_settings.ScheduleOnWednesdays != value)
                {
                    _settings.ScheduleOnWednesdays = value;
                    NotifyPropertyChanged("ScheduleOnWednesdays");
                }
            }
        }

        public bool? ScheduleOnThursdays
        {
            get { return _settings.ScheduleOnThursdays; }
            set
            {
                if (_settings.ScheduleOnThursdays != value)
                {
                    _settings.ScheduleOnThursdays = value;
                    NotifyPropertyChanged("ScheduleOnThursdays");
                }
            }
        }

        public bool? ScheduleOnFridays
        {
            get { return _settings.ScheduleOnFridays; }
            set
            {
                if (_settings.ScheduleOnFridays != value)
                {
                    _settings.ScheduleOnFridays = value;
                    NotifyPropertyChanged("ScheduleOnFridays");
                }
            }
        }

        public bool? ScheduleOnSaturdays
        {
            get { return _settings.ScheduleOnSaturdays; }
            set
            {
                if (_settings.ScheduleOnSaturdays != value)
                {
                    _settings.ScheduleOnSaturdays = value;
                    NotifyPropertyChanged("ScheduleOnSaturdays");
                }
            }
        }

        public bool? ScheduleOnSundays
        {
            get { return _settings.ScheduleOnSundays; }
            set
            {
                if (_settings.ScheduleOnSundays != value)
                {
                    _settings.ScheduleOnSundays = value;
                    NotifyPropertyChanged("ScheduleOnSundays");
                }
            }
        }

        /// <summary>
        /// The single value behind WeekDay, MonthDay and ScheduleMinutes; its notification includes
        /// ScheduleMinutes because that is derived from it.
        /// </summary>
        public DateTime? ScheduleTime
        {
            get { return _settings.ScheduleTime; }
            set
            {
                if (_settings.ScheduleTime != value)
                {
                    _settings.ScheduleTime = value;
                    NotifyPropertyChanged("ScheduleTime", "ScheduleMinutes");
                }
            }
        }

        public int? ScheduleMinutes
        {
            // Reports 0 rather than null when no time is set.
            get { return _settings.ScheduleTime == null ? 0 : _settings.ScheduleTime.Value.Minute; }
            set
            {
                // Null is ignored. The time is rebuilt with the same date and hour, the new minute
                // and zero seconds, so 14:07:42 set to 30 becomes 14:30:00. With no time set, the
                // date falls back to the default DateTime, midnight at the start of year 1.
                // DateTime's constructor throws for minutes outside 0 to 59.
                if (value != ScheduleMinutes && value != null)
                {
                    // Writes the field directly instead of going through the ScheduleTime setter,
                    // so both names are announced below.
                    _settings.ScheduleTime =
                         new DateTime(
                             _settings.ScheduleTime.GetValueOrDefault().Year,
                             _settings.ScheduleTime.GetValueOrDefault().Month,
                             _settings.ScheduleTime.GetValueOrDefault().Day,
                             _settings.ScheduleTime.GetValueOrDefault().Hour,
                             value.Value,
                             0);
                    NotifyPropertyChanged("ScheduleMinutes", "ScheduleTime");
                }
            }
        }
    }
}
