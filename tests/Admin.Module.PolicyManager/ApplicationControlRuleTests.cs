using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Xunit;
using UseCase = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy.UseCase;

namespace Dalnolio.AntiVirus.Business.Tests.PolicyManager
{
    public class ApplicationControlRuleTests
    {
        private static ApplicationControlRuleItemViewModel Rule(UseCase useCase) =>
            new ApplicationControlRuleItemViewModel(new ApplicationControlRuleItem
            {
                UseCase = useCase,
                ApplicationName = "app.exe",
                ApplicationPath = @"C:\Tools",
                Vendor = "Vendor Ltd."
            });

        /// <summary>
        /// The grid's content column shows the field a rule matches on: the file name for file
        /// rules, the path for folder rules, the vendor otherwise.
        /// </summary>
        [Theory]
        [InlineData(UseCase.File, "app.exe")]
        [InlineData(UseCase.FileExclude, "app.exe")]
        [InlineData(UseCase.Folder, @"C:\Tools")]
        [InlineData(UseCase.FolderExclude, @"C:\Tools")]
        [InlineData(UseCase.VendorBlacklist, "Vendor Ltd.")]
        public void Content_IsTheFieldTheUseCaseMatchesOn(UseCase useCase, string expected)
        {
            Assert.Equal(expected, Rule(useCase).Content);
        }

        /// <summary>
        /// Rules travel as the server's int: a file, folder or vendor rule read from it shows its
        /// content and opens its own edit dialog (OnEditRule tests file, folder, vendor in this
        /// order), and a new rule of that kind is sent with the same int.
        /// </summary>
        [Theory]
        [InlineData(1 << 10, UseCase.BlackListVendorDefined, "app.exe")]
        [InlineData(1 << 11, UseCase.WhiteListFolder, @"C:\Tools")]
        [InlineData(1 << 9, UseCase.VendorBlacklist, "Vendor Ltd.")]
        public void RuleFromServer_ShowsItsTypeAndOpensItsDialog(int serverUseCase, UseCase dialogUseCase, string content)
        {
            var rule = new ApplicationControlRuleItemViewModel(ApplicationControlRuleItem.Convert(new AppCtrlRule
            {
                UseCase = serverUseCase, ApplicationName = "app.exe", ApplicationPath = @"C:\Tools", Vendor = "Vendor Ltd."
            }));

            Assert.Equal(content, rule.Content);
            Assert.Equal(dialogUseCase,
                new[] { UseCase.BlackListVendorDefined, UseCase.WhiteListFolder, UseCase.VendorBlacklist }.First(useCase => rule.UseCase.HasFlag(useCase)));
            Assert.Equal(serverUseCase, new ApplicationControlRuleItem { UseCase = dialogUseCase }.Convert().UseCase);
        }

        /// <summary>
        /// Leaving allow-list mode removes the rows it seeded, and only those; Delete refuses them.
        /// </summary>
        [Fact]
        public void SeededAllowListRows_AreTheOnesLeavingAllowListModeRemoves()
        {
            Assert.True(UseCase.VendorWhiteList.HasFlag(UseCase.WhiteListVendorUnDefined));
            Assert.True(UseCase.FileWhiteList.HasFlag(UseCase.WhiteListVendorUnDefined));
            Assert.DoesNotContain(new[] { UseCase.BlackListVendorDefined, UseCase.WhiteListFolder, UseCase.VendorBlacklist },
                useCase => useCase.HasFlag(UseCase.WhiteListVendorUnDefined));
        }

        [Fact]
        public void ChangingExcludes_WritesThemBackToTheRule()
        {
            var vendor = Rule(UseCase.VendorBlacklist);
            var exclude = Rule(UseCase.File);

            vendor.Excludes.Add(exclude);

            Assert.Same(exclude.Rule, Assert.Single(vendor.Rule.Excludes));
        }

        /// <summary>
        /// The page's list modes count whitelist first, the stored ones blacklist first; the mode
        /// is translated, not cast.
        /// </summary>
        [Theory]
        [InlineData(BlackWhiteListMode.Whitelist, ListMode.WhiteList)]
        [InlineData(BlackWhiteListMode.Blacklist, ListMode.BlackList)]
        public void Mode_IsStoredAsTheSameListMode(BlackWhiteListMode mode, ListMode stored)
        {
            var settings = new ApplicationControlSettings { Data = new List<ApplicationControlRuleItem>() };
            var vm = new ApplicationControlSettingsViewModel(settings);

            vm.Mode = mode;

            Assert.Equal(stored, settings.Mode);
            Assert.Equal(mode, vm.Mode);
        }
    }
}
