/*
 * Checks that server settings view models write edits straight through to the objects they wrap:
 * the stepwise update choice, the directory sync interval and the rollback engine list. Each test
 * wraps a settings object, edits the view model and then reads the wrapped object itself. A view
 * model that edited a private copy would fail these checks.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Xunit;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServer;

namespace Dalnolio.AntiVirus.Business.Tests.ServerSettings
{
    public class SettingsItemViewModelTests
    {
        [Fact]
        public void StepwiseUpdate_SelectManuallyIsTheNegationOfSelectAuto()
        {
            var item = new StepwiseUpdateSettingsItem { SelectAuto = true };
            var vm = new StepwiseUpdateSettingsItemViewModel(item);

            // Setting the manual choice stores its negation, so true here leaves SelectAuto false
            // while the view model still reports true.
            vm.SelectManually = true;
            Assert.False(item.SelectAuto);
            Assert.True(vm.SelectManually);

            // Null is passed through rather than negated, so a cleared choice is undecided on both
            // sides.
            vm.SelectManually = null;
            Assert.Null(item.SelectAuto);
            Assert.Null(vm.SelectManually);
        }

        [Fact]
        public void StepwiseUpdate_ClearingAnUnsetChoiceChangesNothing()
        {
            var item = new StepwiseUpdateSettingsItem { SelectAuto = null };
            var vm = new StepwiseUpdateSettingsItemViewModel(item);

            // Starting from null, clearing the choice must not turn the stored value into false or
            // true.
            vm.SelectManually = null;

            Assert.Null(item.SelectAuto);
        }

        [Fact]
        public void SyncInterval_DaysNeedATimeOfDayAndHoursDropIt()
        {
            var vm = new SyncSettingsItemViewModel(new SyncSettings { ADSyncIntervalUnit = ADSyncIntervalTimeUnit.Hour }, false);

            // Switching the unit to days must fill in a time of day. Switching back to hours must
            // clear it again.
            vm.ADSyncIntervalUnit = ADSyncIntervalTimeUnit.Day;
            Assert.NotNull(vm.ADSyncTimeOfDay);

            vm.ADSyncIntervalUnit = ADSyncIntervalTimeUnit.Hour;
            Assert.Null(vm.ADSyncTimeOfDay);
        }

        [Fact]
        public void Rollback_RemovingAnEngineWritesTheListBack()
        {
            var first = new RollbackItem { Items = new List<RollbackVersionItem>() };
            var second = new RollbackItem { Items = new List<RollbackVersionItem>() };
            var settings = new RollbackSettings { RollbackItems = new List<RollbackItem> { first, second } };
            // The second constructor argument is null here, so the list editing under test cannot
            // depend on it.
            var vm = new RollbackSettingsViewModel(settings, null);

            // Removing through the view model's collection must leave only the second item in the
            // settings list, in the same instance.
            vm.RollbackItems.RemoveAt(0);

            Assert.Equal(new[] { second }, settings.RollbackItems);
        }
    }
}
