/*
 * Tests how ReportScheduleItem stores a schedule through Update and reads it back through Parse.
 * The schedule is kept as text fields that hold comma lists or "*". Weekly keeps day numbers, hour
 * and minute. Quarter keeps four months and the day of the month with "*" for the weekday. Once
 * keeps the full time in ExecutionOnceDate and puts "*" in the hour field.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Reportschedule;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;
using ScheduleType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportschedule.Type;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class ReportScheduleTests
    {
        [Fact]
        public void Weekly_StoresDayNumbersAndReadsThemBack()
        {
            var item = new ReportScheduleItem();

            item.Update(ScheduleType.Weekly, new ReportScheduleItemParam { Date = new DateTime(2024, 5, 6, 8, 30, 0), Days = Days.Monday | Days.Friday | Days.Sunday });
            item.Parse(ScheduleType.Weekly, out var param);

            // Monday, Friday and Sunday become "0,1,5": Sunday is 0, Monday 1 and Friday 5,
            // written in ascending order.
            Assert.Equal("0,1,5", item.ScheduleDayOfWeek);
            Assert.Equal("8", item.ScheduleHour);
            Assert.Equal("30", item.ScheduleMinute);
            Assert.Equal(Days.Monday | Days.Friday | Days.Sunday, param.Days);
        }

        [Fact]
        public void Weekly_ParsedBackKeepsItsHourAndMinute()
        {
            var item = new ReportScheduleItem();

            item.Update(ScheduleType.Weekly, new ReportScheduleItemParam { Date = new DateTime(2024, 5, 6, 8, 30, 0), Days = Days.Monday });
            item.Parse(ScheduleType.Weekly, out var param);

            // Parse rebuilds a Date from the stored hour and minute; only those two parts are
            // compared.
            Assert.Equal(8, param.Date.Value.Hour);
            Assert.Equal(30, param.Date.Value.Minute);
        }

        [Fact]
        public void Quarter_StoresFourMonthsWrappedIntoTheYear()
        {
            var item = new ReportScheduleItem();

            item.Update(ScheduleType.Quarter, new ReportScheduleItemParam { Date = new DateTime(2024, 11, 15, 6, 0, 0) });

            // Month 11 and the months three apart from it around the year (8, 5, 2) are listed in
            // ascending order, with the day of the month kept as 15.
            Assert.Equal("2,5,8,11", item.ScheduleMonth);
            Assert.Equal("15", item.ScheduleDayOfMonth);
            Assert.Equal("*", item.ScheduleDayOfWeek);
        }

        [Fact]
        public void Once_StoresOnlyTheDateWithoutSeconds()
        {
            var item = new ReportScheduleItem();

            item.Update(ScheduleType.Once, new ReportScheduleItemParam { Date = new DateTime(2024, 1, 2, 3, 4, 5) });
            item.Parse(ScheduleType.Once, out var param);

            // The 5 seconds are dropped, leaving 3:04:00, and Parse hands back the same value.
            Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 0), item.ExecutionOnceDate);
            Assert.Equal("*", item.ScheduleHour);
            Assert.Equal(item.ExecutionOnceDate, param.Date);
        }
    }
}
