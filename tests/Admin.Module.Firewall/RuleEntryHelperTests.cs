using Dalnolio.AntiVirus.Business.Admin.Module.Firewall;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Firewall
{
    public class RuleEntryHelperTests
    {
        [Fact]
        public void GetDefaultRules_ReadsTheBundledRuleList()
        {
            // The new rule set dialog starts from these; a missing resource makes the read throw.
            var rules = RuleEntryHelper.GetDefaultRules();

            Assert.NotNull(rules);
        }
    }
}
