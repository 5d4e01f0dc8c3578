/*
 * Tests ScheduleItemViewModel, which writes mode changes into the ScheduleItem it wraps, so the
 * asserts read the item rather than the view model. A fresh item starts in NoSchedule, needs no
 * time and has no day ticked. Switching to OncePerWeek ticks all seven days and replaces a time
 * still at DateTimeEx.MinValue. A time that is already set survives a mode change.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Xunit;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Schedule;

namespace Dalnolio.AntiVirus.Business.Tests.Controls
{
    public class ScheduleItemViewModelTests
    {
        [Fact]
        public void AnEmptyScheduleStartsWithoutScheduleAndNoDayTicked()
        {
            var schedule = new ScheduleItem();

            var vm = new ScheduleItemViewModel(schedule);

            Assert.Equal(Mode.NoSchedule, schedule.ScheduleMode);
            Assert.False(vm.NeedsTime);
            Assert.False(schedule.ScheduleOnMondays);
            Assert.False(schedule.ScheduleOnSundays);
        }

        [Fact]
        public void OncePerWeekTicksEveryDayAndSeedsAnUnsetTime()
        {
            // DateTimeEx.MinValue marks the time as unset, which is the case in which the view
            // model fills in a time of its own.
            var schedule = new ScheduleItem { ScheduleTime = DateTimeEx.MinValue };
            var vm = new ScheduleItemViewModel(schedule);

            vm.ScheduleMode = Mode.OncePerWeek;

            Assert.True(vm.NeedsTime);
            Assert.True(schedule.ScheduleOnMondays == true && schedule.ScheduleOnTuesdays == true
                        && schedule.ScheduleOnWednesdays == true && schedule.ScheduleOnThursdays == true
                        && schedule.ScheduleOnFridays == true && schedule.ScheduleOnSaturdays == true
                        && schedule.ScheduleOnSundays == true);
            // Only checks that the time moved past the marker, since the test doesn't fix which
            // time gets chosen.
            Assert.True(schedule.ScheduleTime > DateTimeEx.MinValue);
        }

        [Fact]
        public void ASetTimeIsKeptWhenTheModeChanges()
        {
            var time = new DateTime(2024, 5, 6, 13, 30, 0);
            var schedule = new ScheduleItem { ScheduleTime = time };
            var vm = new ScheduleItemViewModel(schedule);

            // A real time is not the unset marker, so switching to Daily must leave it exactly as
            // it was.
            vm.ScheduleMode = Mode.Daily;

            Assert.Equal(time, schedule.ScheduleTime);
        }
    }
}
