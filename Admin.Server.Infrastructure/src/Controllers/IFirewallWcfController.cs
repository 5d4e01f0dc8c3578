/*
 * WCF service contract for firewall administration, exposed as FirewallChannel. Callers read,
 * create, update and delete rulesets, read and create rules within a ruleset, read and update
 * settings, and call Activate for a list of netgroups.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Firewall;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
	[ServiceContract(
		Namespace = Constants.AdminServiceNamespace,
		Name = "FirewallChannel"
	)]
	public interface IFirewallWcfController
	{
		/// <summary>
		/// Both arguments are nullable, so either filter may be sent as null.
		/// </summary>
		[OperationContract(Name = "ReadRulesets")]
		List<FirewallRuleset> ReadRulesets(long? tenantId, int? rulesetId);

		[OperationContract(Name = "CreateRuleset")]
		void CreateRuleset(FirewallRuleset ruleSet);

		[OperationContract(Name = "Activate")]
		void Activate(List<int> netgroupIds);

		[OperationContract(Name = "ReadRules")]
		List<FirewallRule> ReadRules(int ruleSetId);

		[OperationContract(Name = "UpdateRuleset")]
		void UpdateRuleset(UpdateFirewallRulesetParam ruleSet);

		/// <summary>
		/// Reports its outcome as a bool, unlike the other write operations here, which return
		/// nothing.
		/// </summary>
		[OperationContract(Name = "DeleteRuleset")]
		bool DeleteRuleset(int ruleSetId);

		[OperationContract(Name = "ReadSettings")]
		ReadFirewallSettingsResult ReadSettings(ReadFirewallSettingsParam param);

		[OperationContract(Name = "UpdateSettings")]
		void UpdateSettings(UpdateFirewallSettingsParam param);

		[OperationContract(Name = "CreateRule")]
		void CreateRule(CreateFirewallRuleParam param);
	}
}
