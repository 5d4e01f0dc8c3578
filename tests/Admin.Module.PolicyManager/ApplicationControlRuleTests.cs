using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels;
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
