/*
 * Translates between the fields a report schedule editor works with (ReportScheduleItemParam) and
 * the string schedule fields stored on a ReportScheduleItem, with the caller passing the mode each
 * time. Update writes minute, hour, month, day-of-month and day-of-week strings, using "*" for any
 * field the mode leaves open. Parse reads those strings back into a fresh parameter object. The
 * two private GetDays overloads convert between Days flags and a comma list of weekday numbers, 0
 * for Sunday up to 6 for Saturday. Once mode skips the strings and uses ExecutionOnceDate alone,
 * and Parse must get the mode Update used, since each mode reads different fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule;
using Type = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule.Type;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Reportschedule
{
    public static class Extensions
    {
        /// <summary>
        /// Tests the flags from Sunday to Saturday, so the numbers always come out in ascending
        /// order; for example Friday | Monday gives [1, 5], which is passed to the Join helper with
        /// a comma separator. Days.None gives an empty list.
        /// </summary>
        private static string GetDays(Days d)
        {
            var list = new List<int>();

            if (d.HasFlag(Days.Sunday))
            {
                list.Add(0);
            }

            if (d.HasFlag(Days.Monday))
            {
                list.Add(1);
            }

            if (d.HasFlag(Days.Tuesday))
            {
                list.Add(2);
            }

            if (d.HasFlag(Days.Wednesday))
            {
                list.Add(3);
            }

            if (d.HasFlag(Days.Thursday))
            {
                list.Add(4);
            }

            if (d.HasFlag(Days.Friday))
            {
                list.Add(5);
            }

            if (d.HasFlag(Days.Saturday))
            {
                list.Add(6);
            }

            return list.Join(",");
        }

        /// <summary>
        /// Reverses the overload above: each comma-separated token that parses as an integer from 0
        /// to 6 adds its flag. Empty tokens, non-numbers and other integers are skipped, and a
        /// repeated number just sets the same flag again. For example "1,5,x,9" gives Monday |
        /// Friday, and "*" gives Days.None. The string must not be null, since Split is called on
        /// it directly.
        /// </summary>
        private static Days GetDays(string days)
        {
            // Stays Days.None when no token matches a weekday number.
            var result = Days.None;
            var day = 0;
            foreach (var x in days.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!int.TryParse(x, out day))
                {
                    continue;
                }

                if (day == 0)
                {
                    result |= Days.Sunday;
                }

                if (day == 1)
                {
                    result |= Days.Monday;
                }

                if (day == 2)
                {
                    result |= Days.Tuesday;
                }

                if (day == 3)
                {
                    result |= Days.Wednesday;
                }

                if (day == 4)
                {
                    result |= Days.Thursday;
                }

                if (day == 5)
                {
                    result |= Days.Friday;
                }

                if (day == 6)
                {
                    result |= Days.Saturday;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears every schedule string to "*" first, so nothing set by an earlier mode survives a
        /// mode change, then fills only the fields the mode needs. For example Weekly at 08:30 on
        /// Monday and Friday stores minute "30", hour "8" and day of week "1,5", and leaves month
        /// and day of month as "*".
        /// </summary>
        public static void Update(this ReportScheduleItem item, Type mode, ReportScheduleItemParam param)
        {
            item.ScheduleMinute =
                item.ScheduleHour =
                    item.ScheduleMonth =
                        item.ScheduleDayOfMonth =
                            item.ScheduleDayOfWeek = "*";

            // A null date falls back to DateTimeEx.MinValue, so the hour, minute and month taken
            // below then come from that value.
            var date = param.Date ?? DateTimeEx.MinValue;
            if (mode == Type.Once)
            {
                // Seconds and smaller parts are dropped, and the schedule strings stay "*".
                item.ExecutionOnceDate = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0);
                return;
            }

            // Every recurring mode stores hour and minute as plain integer strings without
            // padding, e.g. "8" and "5" rather than "08" and "05".
            item.ScheduleHour = date.Hour.ToString();
            item.ScheduleMinute = date.Minute.ToString();

            switch (mode)
            {
                case Type.Weekly:
                    if (param.Days.HasValue)
                    {
                        item.ScheduleDayOfWeek = GetDays(param.Days.Value);
                    }

                    break;
                // Daily keeps at most one weekday, stored as the number of the DayOfWeek enum
                // (Sunday is 0); with no weekday the field stays "*".
                case Type.Daily:
                    if (param.DayOfWeek.HasValue)
                    {
                        item.ScheduleDayOfWeek = ((int) param.DayOfWeek.Value).ToString();
                    }

                    item.ScheduleDayOfMonth = "*";
                    break;
                case Type.Monthly:
                    if (param.DayOfMonth.HasValue)
                    {
                        item.ScheduleDayOfMonth = param.DayOfMonth.Value.ToString();
                    }

                    break;
                case Type.Quarter:
                    // Builds the four months three apart, wraps any past 12 and sorts them: start
                    // month 11 gives 11, 14, 17, 20, then 11, 2, 5, 8, passed to the Join helper
                    // as 2, 5, 8, 11.
                    item.ScheduleMonth = new[] {date.Month, date.Month + 3, date.Month + 6, date.Month + 9}
                        .Select(x => x > 12 ? x - 12 : x).OrderBy(x => x).Join(",");
                    if (param.Date.HasValue)
                    {
                        item.ScheduleDayOfMonth = param.Date.Value.Day.ToString();
                    }

                    // The date is kept unchanged, possibly null, so Parse can rebuild the same
                    // start day from it.
                    item.FirstExectionDate = param.Date;
                    break;
                case Type.Semiannual:
                    // Start month 9 gives 9 and 15, wrapped to 9 and 3, sorted to 3 and 9.
                    item.ScheduleMonth = new[] {date.Month, date.Month + 6}
                        .Select(x => x > 12 ? x - 12 : x).OrderBy(x => x).Join(",");
                    if (param.Date.HasValue)
                    {
                        item.ScheduleDayOfMonth = param.Date.Value.Day.ToString();
                    }

                    item.FirstExectionDate = param.Date;
                    break;
                case Type.Yearly:
                    // Yearly stores a single month number, with no wrapping needed.
                    item.ScheduleMonth = date.Month.ToString();
                    if (param.Date.HasValue)
                    {
                        item.ScheduleDayOfMonth = param.Date.Value.Day.ToString();
                    }

                    item.FirstExectionDate = param.Date;
                    break;
            }
        }

        /// <summary>
        /// Inverse of Update: builds a new parameter object from the stored strings. Hour or minute
        /// strings that do not parse as integers, such as "*", are replaced by the current hour or
        /// minute.
        /// </summary>
        public static void Parse(this ReportScheduleItem item, Type mode, out ReportScheduleItemParam param)
        {
            param = new ReportScheduleItemParam();
            if (mode == Type.Once)
            {
                // Once reads only ExecutionOnceDate, using the current time when it is null.
                param.Date = item.ExecutionOnceDate ?? DateTime.Now;
                return;
            }

            var month = DateTime.Now.Month;

            if (!int.TryParse(item.ScheduleHour, out var hour))
            {
                hour = DateTime.Now.Hour;
            }

            if (!int.TryParse(item.ScheduleMinute, out var minute))
            {
                minute = DateTime.Now.Minute;
            }

            var day = 0;
            switch (mode)
            {
                case Type.Weekly:
                    // A day-of-week value of "*" has no numeric tokens and yields Days.None.
                    param.Days = GetDays(item.ScheduleDayOfWeek);
                    break;
                case Type.Daily:
                    // The single number Update writes for Daily is cast back to DayOfWeek; "*"
                    // fails to parse and leaves DayOfWeek null.
                    if (int.TryParse(item.ScheduleDayOfWeek, out day))
                    {
                        param.DayOfWeek = (DayOfWeek) day;
                    }

                    break;
                case Type.Monthly:
                    if (int.TryParse(item.ScheduleDayOfMonth, out day))
                    {
                        param.DayOfMonth = day;
                    }

                    break;
                case Type.Quarter:
                case Type.Semiannual:
                case Type.Yearly:
                    int.TryParse(item.ScheduleMonth, out month);
                    // For these modes the month list is not copied into the parameter object; only
                    // the day of month is, and the start date comes from FirstExectionDate below.
                    if (int.TryParse(item.ScheduleDayOfMonth, out day))
                    {
                        param.DayOfMonth = day;
                    }

                    break;
            }

            // Applies to every mode except Once. The day is FirstExectionDate's, or today's if it is
            // null; the time is the stored hour and minute.
            param.Date = (item.FirstExectionDate ?? DateTime.Now).Date.AddHours(hour).AddMinutes(minute);
        }
    }
}
