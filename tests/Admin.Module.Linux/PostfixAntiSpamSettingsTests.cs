/*
 * Verifies that PostfixAntiSpamSettingsViewModel keeps its list view models and its Settings
 * object in step, so a diff against the loaded settings sees a replaced list. The view model
 * receives a deep clone, which leaves the loaded settings untouched as the baseline for
 * ObjectComparer.CreateDiff.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Linux
{
    public class PostfixAntiSpamSettingsTests
    {
        /// <summary>
        /// The whitelist and blacklist dialogs replace the page's lists; apply diffs the loaded
        /// settings against Settings.Settings, so the new entries must reach it.
        /// </summary>
        [Fact]
        public void ReplacedLists_ReachTheSettingsThatAreDiffed()
        {
            var loaded = PostfixAntiSpamSettings.GetDefault();
            loaded.WhitelistItems.Add(new AntiSpamListItem { Entry = "example.com" });
            // Working on a clone keeps the view model from editing loaded, and both start equal.
            var vm = new PostfixAntiSpamSettingsViewModel(loaded.DeepClone());

            // CreateDiff returns null when nothing differs, which shows that construction alone
            // changes nothing.
            Assert.Null(ObjectComparer.CreateDiff(loaded, vm.Settings));

            // ReplaceRange swaps the whole blacklist, and the new entry must reach vm.Settings for
            // the diff to find it.
            vm.BlacklistItems.ReplaceRange(new[] { new AntiSpamListItemViewModel(new AntiSpamListItem { Entry = "spam.example.org", Added = true }) });
            var diff = ObjectComparer.CreateDiff(loaded, vm.Settings);

            Assert.Equal("spam.example.org", Assert.Single(diff.BlacklistItems).Entry);
            // The unchanged whitelist, still holding example.com, produces no diff entry.
            Assert.Null(diff.WhitelistItems);
        }
    }
}
