/*
 * Checks that FirewallRuleSetViewModel writes its edits back to the FirewallRuleSet it wraps.
 * Changes to its Rules collection rebuild the set's Rules list in view order. A swapped-in RuleSet
 * gets later edits while keeping its own rules, and a null rule list is created on the first add.
 * Blank names or comments leave the stored values as they were.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Firewall
{
    public class FirewallRuleSetViewModelTests
    {
        [Fact]
        public void EditingRules_RebuildsTheRuleSetsRulesInViewOrder()
        {
            var first = new FirewallRule { Name = "first" };
            var ruleSet = new FirewallRuleSet { Rules = new List<FirewallRule> { first } };
            var vm = new FirewallRuleSetViewModel(ruleSet);
            var second = new FirewallRule { Name = "second" };

            // Inserting at index 0 puts second ahead of first, so the list must read second, first
            // and not the order in which the rules were created.
            vm.Rules.Insert(0, new FirewallRuleViewModel(second));

            Assert.Equal(new[] { second, first }, ruleSet.Rules);
        }

        [Fact]
        public void AnotherRuleSet_KeepsItsOwnRulesOnTheNextEdit()
        {
            var vm = new FirewallRuleSetViewModel(new FirewallRuleSet { ID = 1, Rules = new List<FirewallRule> { new FirewallRule { Name = "old" } } });
            var kept = new FirewallRule { Name = "kept" };
            var other = new FirewallRuleSet { ID = 2, Rules = new List<FirewallRule> { kept } };
            var added = new FirewallRule { Name = "added" };

            // After the swap the view shows the other set's rules, so the add goes after kept and
            // the first set's old rule stays out.
            vm.RuleSet = other;
            vm.Rules.Add(new FirewallRuleViewModel(added));

            Assert.Equal(new[] { kept, added }, other.Rules);
        }

        [Fact]
        public void ARuleSetWithoutARuleList_TakesTheFirstAddedRule()
        {
            var ruleSet = new FirewallRuleSet { Rules = null };
            var vm = new FirewallRuleSetViewModel(ruleSet);
            var added = new FirewallRule { Name = "added" };

            vm.Rules.Add(new FirewallRuleViewModel(added));

            Assert.Equal(new[] { added }, ruleSet.Rules);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("  ")]
        public void BlankNameOrComment_IsIgnored(string value)
        {
            var ruleSet = new FirewallRuleSet { Name = "Office", Comment = "Main" };
            var vm = new FirewallRuleSetViewModel(ruleSet);

            // Null, empty and whitespace-only values each count as blank.
            vm.Name = value;
            vm.Comment = value;

            Assert.Equal("Office", ruleSet.Name);
            Assert.Equal("Main", ruleSet.Comment);
        }
    }
}
