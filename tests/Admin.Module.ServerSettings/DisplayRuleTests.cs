/*
 * Checks two display rules of the server settings view models. A license entry builds its name
 * from an optional alias and hides its limits unless asked to show them. The signature update
 * settings shorten engine version strings and list each one once.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ServerSettings;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ServerSettings
{
    public class DisplayRuleTests
    {
        [Fact]
        public void LicenseItem_ShowsAliasBeforeServerAndHidesLimitsUnlessAsked()
        {
            var info = new LicenseInfo { ServerName = "SRV01", MaxLicenses = 250, ExpirationDate = new DateTime(2030, 1, 1) };

            var hidden = new LicenseItemViewModel("Business", info, false, "Main");
            var shown = new LicenseItemViewModel("Business", info, true, null);

            // With the alias "Main" the name reads alias first and server in parentheses. With a
            // null alias it is the bare server name, and the limit of 250 comes back as the string
            // "250".
            Assert.Equal("Main (SRV01)", hidden.DisplayName);
            Assert.Null(hidden.MaxLicenses);
            Assert.Null(hidden.ExpirationDate);
            Assert.Equal("SRV01", shown.DisplayName);
            Assert.Equal("250", shown.MaxLicenses);
            Assert.Equal(new DateTime(2030, 1, 1), shown.ExpirationDate);
        }

        [Fact]
        public void SignatureUpdate_EngineVersionsAreShortenedAndShownOnce()
        {
            var settings = new SignatureFilesUpdateSettingsItem { EnginesA = new List<string> { "AVA_25.1_X_20240102", "AVA_25.1_X_20240102", "AVB_26" } };

            var vm = new SignatureUpdateSettingsItemViewModel(settings);

            // The duplicate entry collapses to one. Underscores turn into spaces, and the third
            // segment ("X") is dropped. "AVB_26", with only two segments, simply becomes "AVB 26".
            Assert.Equal("AVA 25.1 20240102, AVB 26", vm.EngineA);
        }
    }
}
