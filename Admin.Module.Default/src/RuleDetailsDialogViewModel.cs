/*
 * Drives a dialog that edits a client-move rule and lets the user pick groups from a netgroup
 * tree. Init wraps the supplied rule and asks the admin service for one server's nodes. The reply
 * fills a flat cache and creates a tenant-root node. Load then builds each node's children from
 * that cache on demand, filtered by the rule's ClientType. When ClientType changes, the group
 * pattern is emptied and the tree is rebuilt. AddCommand appends a chosen group's name to the
 * rule's comma-separated GroupPattern.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientmoverule;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using JetBrains.Annotations;
using Telerik.Windows.Controls;
using DelegateCommand = Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition.DelegateCommand;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels
{
	[Export(typeof(IRuleDetailsDialogViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
	public class RuleDetailsDialogViewModel : ValidationViewModel, IRuleDetailsDialogViewModel
	{
		/// <summary>
		/// Holds every node returned for the server. Load finds children by filtering this list on
		/// ParentID, so expanding nodes makes no further server calls after Init.
		/// </summary>
		private readonly List<ClientTreeItem> _cachedItems = new List<ClientTreeItem>();
		private readonly IAdminServiceProvider _adminService;

		[ImportingConstructor]
		public RuleDetailsDialogViewModel(IAdminServiceProvider adminService)
		{
			_adminService = adminService;
			LoadCommand = new DelegateCommand(OnLoad);
			AddCommand = new DelegateCommand(OnAdded);
			// Each instance creates its own view bound to itself, which matches the NonShared
			// creation policy above.
			View = new RuleDetailsDialog {DataContext = this};
		}

		public ObservableCollectionEx<ClientTreeItemViewModel> Items { get; } = new ObservableCollectionEx<ClientTreeItemViewModel>();

		#region Commands

		public ICommand LoadCommand { get; }
		public ICommand AddCommand { get; }

		#endregion

		public bool IsBusy
		{
			get => GetValue<bool>();
			set => SetValue(value);
		}

		public MoveClientRuleViewModel Item
		{
			get => GetValue<MoveClientRuleViewModel>();
			set
			{
				// A null assignment is ignored, so the previous rule and its event subscription
				// stay in place.
				if (value == null)
				{
					return;
				}

				// This must run before SetValue, because the handler reads the still-stored old
				// item to unsubscribe from it.
				HandleMoveClientRuleOnChange(nameof(Item), value);
				SetValue(value);
			}
		}

		public Control View { get; }

		public void Init(string serverName, MoveClientRuleViewModel m)
		{
			if (m != null)
			{
				// The dialog binds to a new view model built from m.Rule rather than to m itself.
				Item = new MoveClientRuleViewModel(new MoveClientRule(m.Rule));
			}
			else
			{
				// With no rule, the tree and Item are left as they were.
				return;
			}

			#region get roots

			Items.Clear();

			IsBusy = true;

			// Requests editable groups plus the tenant, Mms and WinLimaTech root types. The
			// callback runs when the reply arrives.
			_adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(i => i.BeginGetNodes, i => i.EndGetNodes,
				new GetNodesParam
				{
					ServerNames = new List<string> {serverName},
					NodeTypes = ((NetgroupType[]) Enum.GetValues(typeof(NetgroupType))).Where(item => item.IsEditableGroup() || item.IsTenantRoot() || item.IsMmsRoot() || item.IsWinLimaTechRoot()).ToList()
				}, r =>
				{
					// Busy is cleared before the empty check, so it resets even when nothing comes
					// back.
					IsBusy = false;
					if (r == null || r.Count == 0)
					{
						return;
					}

					#region Populate cache

					_cachedItems.ReplaceRange(r.Select(item => new ClientTreeItem
					{
						ID = item.ID,
						Name = item.Name,
						ParentID = item.ParentID,
						Type = item.Type,
						ServerName = serverName
					}));

					#endregion

					// First throws if the reply has no TenantRoot with a null TenantId.
					var tenantRoot = r.First(item => item.Type == NetgroupType.TenantRoot && item.TenantId == null);
					// Load on demand is enabled so the Load call below fills its children from the
					// cache.
					var root = new ClientTreeItemViewModel(null, new ClientTreeItem
					{
						ServerName = serverName,
						Name = tenantRoot.DisplayName,
						Type = NetgroupType.TenantRoot,
						ID = tenantRoot.ID
					}) { IsLoadOnDemandEnabled = true};

					Items.Add(root);

					#region Load initial data

					Load(root);

					#endregion

					root.IsExpanded = true;
				});
			#endregion
		}

		private void HandleMoveClientRuleOnChange(string propertyName, MoveClientRuleViewModel newValue)
		{
			var oldItem = GetValue<MoveClientRuleViewModel>(propertyName);
			if (oldItem != null)
			{
				oldItem.PropertyChanged -= ItemOnPropertyChanged;
			}

			// Only the current rule is watched, so edits to a replaced rule no longer trigger tree
			// refreshes.
			newValue.PropertyChanged += ItemOnPropertyChanged;

		}

		private void ItemOnPropertyChanged([NotNull] object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			// ClientType is the only rule property that changes which nodes Load shows.
			if (propertyChangedEventArgs.PropertyName != nameof(Item.ClientType))
			{
				return;
			}

			var first = Items.FirstOrDefault();
			if (first == null)
			{
				return;
			}

			#region Refresh tree

			// The pattern is emptied and the root is re-enabled for loading, so Load rebuilds its
			// children with the new filter. Deeper nodes are recreated and load again when
			// expanded.
			Item.GroupPattern = "";
			first.IsLoadOnDemandEnabled = true;
			Load(first);
			#endregion
		}

		private void OnAdded(object obj)
		{
			var e = obj as MapEventArgs;
			if (e == null)
			{
				return;
			}

			var radTreeViewItem = e.OriginalSource as RadTreeViewItem;
			var item = radTreeViewItem?.DataContext as ClientTreeItemViewModel;
			// Only group nodes are added; any other node type is ignored.
			if(item == null || !item.Type.IsGroup())
			{
				return;
			}

			var itemName = item.Name;

			// Names are trimmed, so in "A, B" the entry B matches.
			var names = Item.GroupPattern.Split(',').Select(s => s.Trim());

			// check if name already in list
			if (names.Contains(itemName))
			{
				return;
			}
			// A separator is added only when the pattern is non-empty and does not already end in
			// a comma. For example, "A" plus B gives "A, B", while "A," plus B gives "A,B".
			if (!string.IsNullOrEmpty(Item.GroupPattern) && !Item.GroupPattern.Trim().EndsWith(",", StringComparison.InvariantCulture))
			{
				Item.GroupPattern += ", ";
			}
			Item.GroupPattern += itemName;

		}

        private void OnLoad(object obj)
		{
			var e = obj as MapEventArgs;
            if (e != null)
			{
				var treeViewItemViewModel = e.RadTreeViewItemItem as ClientTreeItemViewModel;
				if (treeViewItemViewModel != null)
				{
					Load(treeViewItemViewModel);
				}
			}
		}

		private void Load([NotNull] ClientTreeItemViewModel parent, Action<List<TreeViewItemViewModel>> action = null)
		{
			List<ClientTreeItem> items;

			// Already loaded: the existing children go to the callback without being rebuilt.
			if (!parent.IsLoadOnDemandEnabled)
			{
				action?.Invoke(parent.Children.ToList());
				return;
			}

			// Windows, Linux and MacOS share one path filter; any other ClientType uses
			// IsOnWindowsLinuxMacAndroidPath instead.
			switch (Item.ClientType)
			{
				case ClientType.Windows:
				case ClientType.Linux:
				case ClientType.MacOS:
					items = _cachedItems
						.Where(item => item.ParentID == parent.Item.ID)
						.Where(item => item.Type.IsOnWindowsLinuxMacPath()).OrderByDescending(item => item.Name)
						.ToList();
					break;
				default:
					items = _cachedItems
						.Where(item => item.ParentID == parent.Item.ID)
						.Where(item => item.Type.IsOnWindowsLinuxMacAndroidPath()).OrderByDescending(item => item.Name)
						.ToList();
					break;
			}

			// Children are cleared first so that a reload, such as after a ClientType change, does
			// not duplicate nodes.
			parent.Children.Clear();

			foreach (var item in items.OrderBy(item => item.Name))
			{
				var clientTreeItemViewModel = new ClientTreeItemViewModel(parent, item);

				if (clientTreeItemViewModel.Item.Type.IsAgent())
				{
					// Agent nodes are leaves, so loading them on demand is switched off.
					clientTreeItemViewModel.IsLoadOnDemandEnabled = false;
				}
				parent.Children.Add(clientTreeItemViewModel);
			}

			// Marks the parent as loaded, so the next Load call returns its cached children.
			parent.IsLoadOnDemandEnabled = false;

			action?.Invoke(parent.Children.ToList());

		}
	}
}
