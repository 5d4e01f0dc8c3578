/*
 * Checks how the mail action choices on the page map onto the stored MailParam pair of MailAction
 * and DeleteIfCureFails. Several page choices share one stored action: Delete and Clean are both
 * stored as Cure and differ only by DeleteIfCureFails. Nothing is stored as ExcludeUntilReboot.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Settings
{
    public class EMailSettingsItemViewModelTests
    {
        /// <summary>
        /// Wraps a MailParam built from the two given values, so each test starts from a chosen
        /// stored state.
        /// </summary>
        private static EMailSettingsItemViewModel Create(ClientParamEMailOptionsActionType? action, bool? deleteIfCureFails)
        {
            return new EMailSettingsItemViewModel(new EMailSettings
            {
                MailSettings = new MailParam { MailAction = action, DeleteIfCureFails = deleteIfCureFails }
            });
        }

        [Fact]
        public void DeleteIsStoredAsCureThatDeletesOnFailure()
        {
            var vm = Create(ClientParamEMailOptionsActionType.MoveToQuarantine, null);

            // Delete has no stored action of its own, so it becomes Cure with DeleteIfCureFails
            // set to true. Reading the choice back must still give Delete.
            vm.MailAction = EMailOptionsActionType.Delete;

            Assert.Equal(ClientParamEMailOptionsActionType.Cure, vm.MailSettings.MailAction);
            Assert.True(vm.MailSettings.DeleteIfCureFails);
            Assert.Equal(EMailOptionsActionType.Delete, vm.MailAction);

            // Clean keeps Cure but sets DeleteIfCureFails to false, so the page choice does not
            // stay at Delete.
            vm.MailAction = EMailOptionsActionType.Clean;

            Assert.Equal(ClientParamEMailOptionsActionType.Cure, vm.MailSettings.MailAction);
            Assert.False(vm.MailSettings.DeleteIfCureFails);
        }

        /// <summary>
        /// Reading runs the mapping the other way. Cure with true reads as Delete, and Cure with
        /// null reads as Clean. MoveToQuarantine ignores the flag. ExcludeUntilReboot and a null
        /// action both read as Nothing.
        /// </summary>
        [Theory]
        [InlineData(ClientParamEMailOptionsActionType.Cure, true, EMailOptionsActionType.Delete)]
        [InlineData(ClientParamEMailOptionsActionType.Cure, null, EMailOptionsActionType.Clean)]
        [InlineData(ClientParamEMailOptionsActionType.MoveToQuarantine, true, EMailOptionsActionType.MoveToQuarantine)]
        [InlineData(ClientParamEMailOptionsActionType.ExcludeUntilReboot, null, EMailOptionsActionType.Nothing)]
        [InlineData(null, null, EMailOptionsActionType.Nothing)]
        public void TheStoredActionIsShownAsOneOfThePageChoices(ClientParamEMailOptionsActionType? stored, bool? deleteIfCureFails, EMailOptionsActionType shown)
        {
            Assert.Equal(shown, Create(stored, deleteIfCureFails).MailAction);
        }

        [Fact]
        public void NothingExcludesTheMailUntilReboot()
        {
            var vm = Create(ClientParamEMailOptionsActionType.Cure, false);

            // Starting from Cure, choosing Nothing must replace the stored action with
            // ExcludeUntilReboot.
            vm.MailAction = EMailOptionsActionType.Nothing;

            Assert.Equal(ClientParamEMailOptionsActionType.ExcludeUntilReboot, vm.MailSettings.MailAction);
        }
    }
}
