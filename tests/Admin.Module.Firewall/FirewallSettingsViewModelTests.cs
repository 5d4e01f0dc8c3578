/*
 * Checks that FirewallSettingsViewModel passes FirewallProfile through to FirewallSettings. When
 * the new value is below one, it also sets OffsiteProfile to -1.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Firewall
{
    public class FirewallSettingsViewModelTests
    {
        /// <summary>
        /// Values 0 and -1 reset the offsite profile, while 3 and null leave it at 5, so null does
        /// not count as below one.
        /// </summary>
        [Theory]
        [InlineData(0, -1)]
        [InlineData(-1, -1)]
        [InlineData(3, 5)]
        [InlineData(null, 5)]
        public void FirewallProfileBelowOne_ResetsTheOffsiteProfile(int? profile, int expectedOffsite)
        {
            var settings = new FirewallSettings { FirewallProfile = 2, OffsiteProfile = 5 };
            var vm = new FirewallSettingsViewModel(settings);

            vm.FirewallProfile = profile;

            Assert.Equal(profile, settings.FirewallProfile);
            Assert.Equal(expectedOffsite, settings.OffsiteProfile);
        }
    }
}
