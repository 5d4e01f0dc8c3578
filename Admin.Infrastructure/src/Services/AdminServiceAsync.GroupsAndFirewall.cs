/*
 * Wraps synchronous _adminService calls on groups, client and group moves, firewall rule sets and
 * policies, whitelists, logs and keyboard blocking as Begin/End pairs for IAdminServiceAsync. Each
 * Begin captures its argument in a lambda, queues it with Task.Run, chains the optional callback
 * and returns the task. Each End casts the IAsyncResult back to that task type and hands it to
 * HandleException, which produces the End's value. Calls that return nothing are wrapped to return
 * true, so they all share Task<bool>. The only state used is the _adminService field, and an End
 * must get the object its own Begin returned.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using System;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
	sealed partial class AdminServiceAsync : IAdminServiceAsync
	{
		/// <summary>
		/// Every Begin method here runs the work on the thread pool through Task.Run and returns
		/// that task as the IAsyncResult. The state argument must be a boxed CancellationToken. A
		/// null or any other object makes the unboxing cast throw before any work is queued.
		/// </summary>
		public IAsyncResult BeginActivateClients(CollectionItemPair<String, IDParam> machineNamesAndNetgroupId, AsyncCallback c, object s)
		{
			// The token only matters before the work starts. If it is already cancelled, the task
			// ends as Canceled and ActivateClients never runs. The token is not passed into the
			// service call, so cancelling after the work has started does not stop it.
			var t = Task.Run(() => _adminService.ActivateClients(machineNamesAndNetgroupId), (System.Threading.CancellationToken)s);
			// The continuation runs whether the task completed, faulted or was cancelled. It
			// passes the same task object that Begin returns, so the callback can hand it straight
			// to the matching End method. It runs on the thread pool and may run before Begin has
			// returned.
			if (c != null) t.ContinueWith(t1 => c(t1));
			// The caller gets the Task itself, not a wrapper. The state s is not stored on it, so
			// AsyncState cannot hand the token back to the callback.
			return t;
		}

		public List<ItemPair<String, Int32>> EndActivateClients(IAsyncResult r)
		{
			// The cast only succeeds for the task created by BeginActivateClients. Any other
			// IAsyncResult becomes null here before it reaches HandleException.
			return HandleException(r as Task<List<ItemPair<String, Int32>>>);
		}

		public IAsyncResult BeginAddGroup(AddGroupParam nameAndParentId, AsyncCallback c, object s)
		{
			// AddGroup's Int32 becomes the task's result, which EndAddGroup returns. The two
			// child-count calls below also produce Task<Int32>, so any of these three End methods
			// accepts the others' tasks without the cast failing.
			var t = Task.Run(() => _adminService.AddGroup(nameAndParentId), (System.Threading.CancellationToken)s);
			// An exception thrown by c ends up in the continuation task. That task is not kept, so
			// the exception reaches neither Begin's caller nor the task Begin returns.
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Int32 EndAddGroup(IAsyncResult r)
		{
			return HandleException(r as Task<Int32>);
		}

		/// <summary>
		/// idAndName pairs the group's IDParam with the new name. RenameGroup reads both on the
		/// worker thread when it runs, not when Begin is called.
		/// </summary>
		public IAsyncResult BeginRenameGroup(ItemPair<IDParam, String> idAndName, AsyncCallback c, object s)
		{
			// Returning true makes the void call produce a Task<bool>. The value is a placeholder
			// that EndRenameGroup never reads.
			var t = Task.Run(() => { _adminService.RenameGroup(idAndName); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		/// <summary>
		/// The task is passed to HandleException, so this waits for RenameGroup and an exception
		/// from it surfaces here.
		/// </summary>
		public void EndRenameGroup(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginUnbindNetgroupActiveDirectory(IDParam id, AsyncCallback c, object s)
		{
			// As with every void call here, true is produced only after
			// UnbindNetgroupActiveDirectory returns. If it throws, the task faults and no value is
			// produced.
			var t = Task.Run(() => { _adminService.UnbindNetgroupActiveDirectory(id); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndUnbindNetgroupActiveDirectory(IAsyncResult r)
		{
			// Takes any Task<bool>, so it cannot tell this unbind apart from the other void
			// operations or from BeginDeleteFirewallRuleSet's task.
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginGetSelectADDialogData(IDParam id, AsyncCallback c, object s)
		{
			// GetSelectADDialogData's NetgroupAdItem becomes the task's result unchanged. Nothing
			// in this class reads it before EndGetSelectADDialogData.
			var t = Task.Run(() => _adminService.GetSelectADDialogData(id), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public NetgroupAdItem EndGetSelectADDialogData(IAsyncResult r)
		{
			return HandleException(r as Task<NetgroupAdItem>);
		}

		public IAsyncResult BeginAssignSubnetMms(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.UpdateNetgroupSubnetMmsParam param, AsyncCallback c, object s)
		{
			// When Begin returns, the assignment has only been queued. The caller learns of its
			// outcome only through EndAssignSubnetMms.
			var t = Task.Run(() => { _adminService.AssignSubnetMms(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndAssignSubnetMms(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginMoveClient(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveClientParam param, AsyncCallback c, object s)
		{
			// MoveClient and MoveGroup each get their own Task.Run, so two Begin calls are not
			// ordered against each other. A caller that needs one move finished before the next
			// must wait for the first End before calling the second Begin.
			var t = Task.Run(() => { _adminService.MoveClient(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndMoveClient(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginMoveGroup(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.MoveGroupParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.MoveGroup(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndMoveGroup(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginGetChildrenCountByNetgroupId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByNetgroupIdParam param, AsyncCallback c, object s)
		{
			// The two count calls differ only in the service method and the param type they pass.
			// Both produce Task<Int32>.
			var t = Task.Run(() => _adminService.GetChildrenCountByNetgroupId(param), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Int32 EndGetChildrenCountByNetgroupId(IAsyncResult r)
		{
			return HandleException(r as Task<Int32>);
		}

		public IAsyncResult BeginGetChildrenCountByTenantId(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups.GetChildrenCountByTenantIdParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => _adminService.GetChildrenCountByTenantId(param), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Int32 EndGetChildrenCountByTenantId(IAsyncResult r)
		{
			return HandleException(r as Task<Int32>);
		}

		public IAsyncResult BeginApplyRuleSetChanges(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.RuleSetsViewApplyParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.ApplyRuleSetChanges(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndApplyRuleSetChanges(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginAddFirewallPolicy(List<AddFirewallPolicyParam> param, AsyncCallback c, object s)
		{
			// param is a List read on the worker thread. Adding to or removing from it before the
			// task finishes races with AddFirewallPolicy.
			var t = Task.Run(() => { _adminService.AddFirewallPolicy(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndAddFirewallPolicy(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginEnableApplication(NetgroupIDSettingsContainer<EnableApplicationParam> param, AsyncCallback c, object s)
		{
			// The NetgroupIDSettingsContainer is passed to EnableApplication as received. This
			// wrapper neither reads nor changes it.
			var t = Task.Run(() => { _adminService.EnableApplication(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndEnableApplication(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginInsertGlobalContentControlListEntry(Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.AddContentCtrlWhiteBlacklistItemParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.InsertGlobalContentControlListEntry(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndInsertGlobalContentControlListEntry(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginRemoveUrlFromContentBlacklist(Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure.DeleteUrlFromContentBlacklistParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.RemoveUrlFromContentBlacklist(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndRemoveUrlFromContentBlacklist(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginGetFirewallSettings(GetSettingsParam param, AsyncCallback c, object s)
		{
			// The task type here and the cast in EndGetFirewallSettings must both be
			// FirewallOverviewData. If only one side changes, the as cast yields null.
			var t = Task.Run(() => _adminService.GetFirewallSettings(param), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallOverviewData EndGetFirewallSettings(IAsyncResult r)
		{
			return HandleException(r as Task<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallOverviewData>);
		}

		public IAsyncResult BeginInsertBehaviourWhitelistItem(InsertBehaviourWhitelistItemParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.InsertBehaviourWhitelistItem(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndInsertBehaviourWhitelistItem(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginInsertBeastWhitelistItem(InsertBeastWhitelistItemParam param, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.InsertBeastWhitelistItem(param); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndInsertBeastWhitelistItem(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginAddFirewallRuleSet(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.AddFirewallRuleSetData ruleSetData, AsyncCallback c, object s)
		{
			// Adding a rule set returns nothing, while deleting one below returns a Boolean. Both
			// still produce Task<Boolean>, which is why their End casts cannot tell them apart.
			var t = Task.Run(() => { _adminService.AddFirewallRuleSet(ruleSetData); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndAddFirewallRuleSet(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginDeleteFirewallRuleSet(IDParam profileId, AsyncCallback c, object s)
		{
			// Unlike the void operations, this Boolean is DeleteFirewallRuleSet's own result.
			// EndDeleteFirewallRuleSet returns it to the caller.
			var t = Task.Run(() => _adminService.DeleteFirewallRuleSet(profileId), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Boolean EndDeleteFirewallRuleSet(IAsyncResult r)
		{
			// The IAsyncResult must be the Task<Boolean> returned by BeginDeleteFirewallRuleSet. A
			// placeholder task from a void Begin method is also a Task<Boolean>, so passing the
			// wrong one here still casts and yields its placeholder true.
			return HandleException(r as Task<Boolean>);
		}

		public IAsyncResult BeginGetFirewallRuleSets(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.GetFirewallRulesetParam param, AsyncCallback c, object s)
		{
			// The list form takes a GetFirewallRulesetParam. The single form below takes an
			// IDParam for one rule set.
			var t = Task.Run(() => _adminService.GetFirewallRuleSets(param), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet> EndGetFirewallRuleSets(IAsyncResult r)
		{
			return HandleException(r as Task<List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet>>);
		}

		public IAsyncResult BeginGetFirewallRuleSet(IDParam profileID, AsyncCallback c, object s)
		{
			var t = Task.Run(() => _adminService.GetFirewallRuleSet(profileID), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet EndGetFirewallRuleSet(IAsyncResult r)
		{
			return HandleException(r as Task<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRuleSet>);
		}

		public IAsyncResult BeginGetWebWhitelistItems(List<CollectionItemPair<Int64?, String>> tenantIds, AsyncCallback c, object s)
		{
			// tenantIds is a List of pairs with nullable Int64 keys, read on the worker thread. It
			// must stay unchanged until the task has finished.
			var t = Task.Run(() => _adminService.GetWebWhitelistItems(tenantIds), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public List<WebWhitelistItem> EndGetWebWhitelistItems(IAsyncResult r)
		{
			return HandleException(r as Task<List<WebWhitelistItem>>);
		}

		public IAsyncResult BeginGetFirewallRules(IDParam profileId, AsyncCallback c, object s)
		{
			// GetFirewallRules takes a profile IDParam of the same kind that
			// BeginGetFirewallRuleSet and BeginDeleteFirewallRuleSet receive.
			var t = Task.Run(() => _adminService.GetFirewallRules(profileId), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule> EndGetFirewallRules(IAsyncResult r)
		{
			return HandleException(r as Task<List<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Firewall.FirewallRule>>);
		}

		public IAsyncResult BeginAddToAntiRansomwareWhitelist(IDsParam ids, AsyncCallback c, object s)
		{
			// The anti-ransomware and exploit whitelist calls take the same IDsParam and produce
			// the same Task<bool>. Their End methods therefore accept each other's tasks.
			var t = Task.Run(() => { _adminService.AddToAntiRansomwareWhitelist(ids); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndAddToAntiRansomwareWhitelist(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}
		public IAsyncResult BeginAddToExploitWhitelist(IDsParam ids, AsyncCallback c, object s)
		{
			var t = Task.Run(() => { _adminService.AddToExploitWhitelist(ids); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndAddToExploitWhitelist(IAsyncResult r)
		{
			HandleException(r as Task<bool>);
		}

		public IAsyncResult BeginGetLogs(Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.GetLogsParam param, AsyncCallback c, object s)
		{
			// GetLogs' paged result becomes the task's result. Its task type differs from one that
			// returns a plain List of ServerLogItem, so EndGetLogs' cast only matches this Begin's
			// task.
			var t = Task.Run(() => _adminService.GetLogs(param), (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		/// <summary>
		/// The paged result comes back exactly as GetLogs built it. Any paging values are set by
		/// the service call, not in this wrapper.
		/// </summary>
		public Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem> EndGetLogs(IAsyncResult r)
		{
			return HandleException(r as Task<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PagedDataResult<Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog.ServerLogItem>>);
		}

		public IAsyncResult BeginBlockKeyboard(IDsParam reportIDs, AsyncCallback c, object s)
		{
			// BlockKeyboard receives the IDs as reportIDs and returns nothing. It is wrapped to
			// return true like the other void calls.
			var t = Task.Run(() => { _adminService.BlockKeyboard(reportIDs); return true; }, (System.Threading.CancellationToken)s);
			if (c != null) t.ContinueWith(t1 => c(t1));
			return t;
		}

		public void EndBlockKeyboard(IAsyncResult r)
		{
			// Nothing is returned. The call only hands the task to HandleException, so the
			// placeholder true is discarded.
			HandleException(r as Task<bool>);
		}
	}
}
