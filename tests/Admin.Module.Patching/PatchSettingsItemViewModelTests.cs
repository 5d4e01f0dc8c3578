/*
 * Tests how PatchSettingsItemViewModel.AutoPatchMode folds the nullable EnableAutoDeploy and
 * EnableAutoDetect flags into one AutoPatch value and splits it back. It also covers when
 * DisplayAutoDeployWarning is shown.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Patching
{
    public class PatchSettingsItemViewModelTests
    {
        /// <summary>
        /// Deploy wins when both flags are true. Deploy false with detect true gives AutoDetect,
        /// both false gives Disabled, and either flag being null leaves the mode null.
        /// </summary>
        [Theory]
        [InlineData(true, true, AutoPatch.AutoDeploy)]
        [InlineData(false, true, AutoPatch.AutoDetect)]
        [InlineData(false, false, AutoPatch.Disabled)]
        [InlineData(null, true, null)]
        [InlineData(true, null, null)]
        public void AutoPatchMode_IsMadeOfTheDeployAndDetectFlags(bool? deploy, bool? detect, AutoPatch? expected)
        {
            var vm = new PatchSettingsItemViewModel(new PatchSettings { EnableAutoDeploy = deploy, EnableAutoDetect = detect });

            Assert.Equal(expected, vm.AutoPatchMode);
        }

        [Fact]
        public void SettingAutoPatchMode_WritesBothFlags()
        {
            var settings = new PatchSettings { EnableAutoDeploy = true, EnableAutoDetect = true };
            var vm = new PatchSettingsItemViewModel(settings);

            // AutoDetect writes deploy false and detect true, overwriting the earlier true deploy
            // flag.
            vm.AutoPatchMode = AutoPatch.AutoDetect;

            Assert.False(settings.EnableAutoDeploy);
            Assert.True(settings.EnableAutoDetect);
        }

        /// <summary>
        /// The warning needs auto deploy on and ActivatePatchManagement not false; a null
        /// management flag counts as not switched off.
        /// </summary>
        [Theory]
        [InlineData(null, true, true)]
        [InlineData(false, true, false)]
        [InlineData(true, false, false)]
        public void AutoDeployWarning_ShowsOnlyForAutoDeployWithManagementNotOff(bool? management, bool deploy, bool expected)
        {
            var vm = new PatchSettingsItemViewModel(new PatchSettings { ActivatePatchManagement = management, EnableAutoDeploy = deploy, EnableAutoDetect = false });

            Assert.Equal(expected, vm.DisplayAutoDeployWarning);
        }
    }
}
