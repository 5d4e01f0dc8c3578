/*
 * Tests GetAuditingData on the settings-with-auditing wrappers. It yields one entry per value that
 * is set, under the wrapper's CurrentNode, and unset values add nothing. Repeated calls give the
 * same entries. Monitor settings write their action values with a "MonitorActionType_" prefix.
 */
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Xunit;
using NetgroupType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;

namespace Dalnolio.AntiVirus.Business.Tests.DatabaseInfrastructure
{
    public class SettingsAuditingTests
    {
        [Fact]
        public void GetAuditingData_WritesOnlySetValuesAndGivesTheSameEntriesOnEveryCall()
        {
            var settings = new WebSettingsWithAuditing
            {
                WebSettings = new WebSettings { EnableBankGuard = true, HttpPort = "8080" },
                CurrentNode = "Sales",
                CurrentNodeType = NetgroupType.Undefined
            };

            // The server log asks once per server, so a second call must not repeat entries.
            var first = settings.GetAuditingData().ToList();
            var second = settings.GetAuditingData().ToList();

            // Two set values give two entries. The unset UseWebTime adds none, and the second call
            // doesn't add more.
            Assert.Equal(2, first.Count);
            Assert.Equal(2, second.Count);
            // EnableBankGuard is recorded under the key "Enabled", not under its property name.
            Assert.Equal("True", second[0].Data["Enabled"]);
            Assert.Equal("8080", second[1].Data["HttpPort"]);
            // The HttpPort entry holds that one value only.
            Assert.Single(second[1].Data);
            Assert.Equal("Sales", second[0].Node);
        }

        [Fact]
        public void MonitorAudit_PrefixesTheActionNames()
        {
            var settings = new MonitorSettingsWithAuditing { MonitorSettings = MonitorSettings.GetDefault() };

            // The first entry of the default monitor settings carries the action and enabled
            // values checked below.
            var monitor = settings.GetAuditingData().First();

            Assert.Equal("MonitorActionType_CureQuarOnFail", monitor.Data["ActionOnVirus"]);
            Assert.Equal("MonitorActionType_BlockFileAccess", monitor.Data["ActionOnInfectedArchive"]);
            Assert.Equal("True", monitor.Data["Enabled"]);
        }
    }
}
