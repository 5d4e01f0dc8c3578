using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Firewall
{
    public class RuleEntryHelperTests
    {
        [Fact]
        public void GetDefaultRules_OffersTheBundledRulesWithTheirPorts()
        {
            // A new rule set and the assistant start from these.
            var rules = RuleEntryHelper.GetDefaultRules().Select(item => item.Key).ToList();

            Assert.NotEmpty(rules);
            Assert.Contains(rules, rule => rule.StartEndPort.Any(port => port.Key == 53));
            // Editing a rule keeps its protocol section, applications and ports only when this bit
            // is set (NewRuleDialogViewModel.Init, ApplyChanges).
            Assert.All(rules, rule => Assert.True(rule.UseCase.HasFlag(TabPolicy.UseCase.Protocol)));
        }

        /// <summary>
        /// The assistant's application and port rules, a new rule and 022's allowed application
        /// carry applications and ports; the edit dialog opens their protocol section, so OK keeps
        /// them.
        /// </summary>
        [Theory]
        [InlineData(TabPolicy.UseCase.FWCase_If_apply)]
        [InlineData(TabPolicy.UseCase.ApplicationControl)]
        [InlineData(TabPolicy.UseCase.RedAndAfterHours)]
        public void RulesWithApplicationsAndPorts_OpenWithTheirProtocolSection(TabPolicy.UseCase useCase)
        {
            Assert.True(useCase.HasFlag(TabPolicy.UseCase.Protocol));
        }
    }
}
