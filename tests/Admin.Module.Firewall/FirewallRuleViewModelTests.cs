/*
 * Covers how FirewallRuleViewModel maps the pipe-separated string fields of FirewallRule to lists
 * and back. StartPort and EndPort are parallel lists in which the nth entries form one range, and
 * an empty end means a single port. ApplicationNames is split at "|" and joined again.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Firewall
{
    public class FirewallRuleViewModelTests
    {
        [Fact]
        public void StartEndPort_PairsStartAndEndByPosition()
        {
            // "80|1000|" and "|2000|" give starts 80 and 1000 with ends empty and 2000, so the
            // pairs are (80, null) and (1000, 2000). The trailing pipe adds no entry.
            var vm = new FirewallRuleViewModel(new FirewallRule { StartPort = "80|1000|", EndPort = "|2000|" });

            var ports = vm.StartEndPort.Select(p => (p.Key, p.Value)).ToList();

            Assert.Equal(new[] { (80, (int?)null), (1000, (int?)2000) }, ports);
        }

        [Fact]
        public void NoPorts_GiveTheAllPortsPlaceholder()
        {
            // Empty port fields yield one PortRange with start -1 and no end, which serves as the
            // all-ports entry.
            var vm = new FirewallRuleViewModel(new FirewallRule());

            var port = Assert.Single(vm.StartEndPort);
            Assert.Equal(-1, port.Key);
            Assert.Null(port.Value);
        }

        [Fact]
        public void SettingStartEndPort_KeepsEndPositionsAlignedWithStarts()
        {
            var rule = new FirewallRule();
            var vm = new FirewallRuleViewModel(rule);

            // A null end and an end of -1 both become an empty slot. Every entry gets a trailing
            // pipe, so positions stay aligned: three starts give "80|1000|443|" and ends
            // "|2000||".
            vm.StartEndPort = new List<PortRange> { new PortRange(80, null), new PortRange(1000, 2000), new PortRange(443, -1) };

            Assert.Equal("80|1000|443|", rule.StartPort);
            Assert.Equal("|2000||", rule.EndPort);
        }

        [Fact]
        public void ApplicationNames_AreSplitAtPipesWithoutEmptyEntries()
        {
            var rule = new FirewallRule { ApplicationNames = "a.exe||b.exe" };
            var vm = new FirewallRuleViewModel(rule);

            // The doubled pipe would produce an empty name, and it is dropped.
            Assert.Equal(new[] { "a.exe", "b.exe" }, vm.ApplicationNames);

            vm.ApplicationNames = new List<string> { "c.exe", "d.exe" };
            // Writing joins the names with single pipes and, unlike the port fields, adds no
            // trailing pipe.
            Assert.Equal("c.exe|d.exe", rule.ApplicationNames);
        }
    }
}
