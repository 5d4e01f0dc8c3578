/*
 * Tests how ModuleViewModel.IsVisible combines the tab's own flag with the capabilities of the
 * selected servers, read from the Server map of IAdminServiceSettings. CreateFirewallTab registers
 * server "a" with Firewall and "b" with none, then builds a Firewall tab that requires that
 * capability. Assigning SelectedServers re-evaluates visibility. Every known selected server must
 * have the capability, a selection of unknown names leaves the decision to the flag, and the
 * explicit flag can hide the tab regardless of servers.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class ModuleViewModelTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so servers added by CreateFirewallTab
        /// do not carry over between tests.
        /// </summary>
        private readonly FakeServiceSettings _settings = new FakeServiceSettings();

        private ModuleViewModel CreateFirewallTab()
        {
            _settings.Server["a"] = new CommonServerSettings { Capabilities = Capabilities.Firewall };
            _settings.Server["b"] = new CommonServerSettings { Capabilities = Capabilities.None };
            // IsVisible = true sets the tab's own flag. The capability check can hide the tab, but
            // it never shows one whose flag is false.
            return new ModuleViewModel(ModuleType.Firewall, _settings, Capabilities.Firewall) { IsVisible = true };
        }

        [Fact]
        public void ATabNeedingACapabilityIsShownOnlyWhenEverySelectedServerHasIt()
        {
            var tab = CreateFirewallTab();

            tab.SelectedServers = new[] { "a" };
            Assert.True(tab.IsVisible);

            tab.SelectedServers = new[] { "A", "b" };
            // "b" lacks Firewall, so a single selected server without the capability hides the
            // tab, even though another selected server has it.
            Assert.False(tab.IsVisible);
        }

        [Fact]
        public void WithoutASelectionOrWithUnknownServersTheTabsOwnFlagDecides()
        {
            var tab = CreateFirewallTab();
            Assert.True(tab.IsVisible);

            tab.SelectedServers = new[] { "unknown" };
            // A name missing from Server has no capabilities to check, so the flag set in
            // CreateFirewallTab still decides.
            Assert.True(tab.IsVisible);

            tab.IsVisible = false;
            tab.SelectedServers = new[] { "a" };
            // With the flag off, even a fully capable selection keeps the tab hidden.
            Assert.False(tab.IsVisible);
        }

        /// <summary>
        /// Only Server carries data; every other member returns a fixed answer. HasCapabilities
        /// always returns false, yet server "a" still shows the tab, so the view model reads
        /// Capabilities from the Server entries instead.
        /// </summary>
        private sealed class FakeServiceSettings : IAdminServiceSettings
        {
            public IDictionary<string, CommonServerSettings> Server { get; } = new Dictionary<string, CommonServerSettings>();
            public List<string> ConnectedServers { get; } = new List<string>();
            public bool IsConnected(string server) => true;
            public bool IsSecondaryMms(string server) => false;
            public string GetAcUri(bool register, bool demoMode) => null;
            public bool IsMdmVersion(string server) => false;
            public TabLogin.Access? AccessType(string server) => null;
            public bool HasWriteMode(string server) => true;
            public bool IsExchangeOnly(string serverName = null) => false;
            public bool HasCapabilities(string server, Capabilities c) => false;
            public bool IsAzureEnvironment(string server) => false;
        }
    }
}
