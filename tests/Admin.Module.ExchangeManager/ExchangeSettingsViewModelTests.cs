using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ExchangeManager
{
    public class ExchangeSettingsViewModelTests
    {
        /// <summary>
        /// The page shows the defaults when nothing is selected: cleaning, with quarantine when it
        /// fails, is one of the choices its list offers.
        /// </summary>
        [Fact]
        public void Defaults_ReadAsDisinfectQuarantine()
        {
            var vm = new ExchangeSettingsViewModel(ExchangeSettings.GetDefault());

            Assert.Equal(ExchangeScanParamAction.DisinfectQuarantine, vm.ActionOnVirus);
        }

        /// <summary>
        /// Each choice of the page's list is written to the scan parameters and read back as itself,
        /// so the combo box keeps the choice that was picked. Only the cleaning choices write the
        /// action on a failed cleaning; the others keep the default's Quarantine.
        /// </summary>
        [Theory]
        [InlineData(ExchangeScanParamAction.Log, ScanParamActionOnVirus.Protocol, ScanParamActionOnVirusRemovalFailed.Quarantine)]
        [InlineData(ExchangeScanParamAction.DisinfectLog, ScanParamActionOnVirus.Desinfect, ScanParamActionOnVirusRemovalFailed.Protocol)]
        [InlineData(ExchangeScanParamAction.DisinfectQuarantine, ScanParamActionOnVirus.Desinfect, ScanParamActionOnVirusRemovalFailed.Quarantine)]
        [InlineData(ExchangeScanParamAction.DisinfectDeleteMessage, ScanParamActionOnVirus.Desinfect, ScanParamActionOnVirusRemovalFailed.Delete)]
        [InlineData(ExchangeScanParamAction.QuarantineMessage, ScanParamActionOnVirus.Quarantine, ScanParamActionOnVirusRemovalFailed.Quarantine)]
        [InlineData(ExchangeScanParamAction.DeleteAttachment, ScanParamActionOnVirus.Clean, ScanParamActionOnVirusRemovalFailed.Quarantine)]
        [InlineData(ExchangeScanParamAction.DeleteMessage, ScanParamActionOnVirus.Quarantine, ScanParamActionOnVirusRemovalFailed.Quarantine)]
        public void ActionOnVirus_ListChoiceIsWrittenAndReadBack(ExchangeScanParamAction choice,
            ScanParamActionOnVirus onVirus, ScanParamActionOnVirusRemovalFailed removalFailed)
        {
            var vm = new ExchangeSettingsViewModel(ExchangeSettings.GetDefault());

            vm.ActionOnVirus = choice;

            Assert.Equal(choice, vm.ActionOnVirus);
            Assert.Equal(onVirus, vm.ScanParams.ActionOnVirus);
            Assert.Equal(removalFailed, vm.ScanParams.ActionOnVirusRemovalFailed);
        }

        /// <summary>
        /// Quarantine reads as the full choice only when infected archives are quarantined too.
        /// </summary>
        [Fact]
        public void Quarantine_SplitsOnTheArchiveAction()
        {
            var vm = new ExchangeSettingsViewModel(ExchangeSettings.GetDefault());
            vm.ScanParams.ActionOnVirus = ScanParamActionOnVirus.Quarantine;

            vm.ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Quarantine;
            Assert.Equal(ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantine, vm.ActionOnVirus);

            vm.ScanParams.ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Delete;
            Assert.Equal(ExchangeScanParamAction.ItemsAndArchivesMovetoQuarantineNoArchives, vm.ActionOnVirus);
        }

        [Theory]
        [InlineData(true, -1)]
        [InlineData(false, 0)]
        public void EnableOnAccessScan_SetsTheLowerAgeLimit(bool enabled, int ageLimit)
        {
            var settings = ExchangeSettings.GetDefault();
            settings.BasicSettings.EnableProActiveScan = !enabled;
            var vm = new ExchangeSettingsViewModel(settings);

            vm.EnableOnAccessScan = enabled;

            Assert.Equal(ageLimit, settings.OnAccessLowerAgeLimit);
            Assert.Equal(enabled, settings.BasicSettings.EnableProActiveScan);
        }

        /// <summary>
        /// Apply sends the diff between the loaded settings and the page's deep copy: an edit on
        /// the page reaches it, the loaded settings stay as they were.
        /// </summary>
        [Fact]
        public void EditOnTheCopy_IsTheDiffThatApplySends()
        {
            var loaded = ExchangeSettings.GetDefault();
            var vm = new ExchangeSettingsViewModel(loaded.DeepClone());

            Assert.Null(ObjectComparer.CreateDiff(loaded, vm.ExchangeSettingsViewItem));

            vm.ActionOnVirus = ExchangeScanParamAction.DisinfectDeleteMessage;
            var diff = ObjectComparer.CreateDiff(loaded, vm.ExchangeSettingsViewItem);

            Assert.Equal(ScanParamActionOnVirusRemovalFailed.Delete, diff.ScanParams.ActionOnVirusRemovalFailed);
            Assert.Equal(ScanParamActionOnVirusRemovalFailed.Quarantine, loaded.ScanParams.ActionOnVirusRemovalFailed);
        }
    }
}
