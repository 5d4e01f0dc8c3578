/*
 * Backs a dialog that lists the client nodes of one server next to a list of backup archives, and
 * holds the current client and archive for binding. The constructor creates the dialog view and
 * binds it to this instance. Init asks the admin service, through an asynchronous call, for client
 * and Linux client nodes of the selected client's server. The callback fills ClientTreeItems and
 * picks a client. The archive list is assigned at once, and assigning it selects its first entry.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
	[Export(typeof(ISelectBackupDialogViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class SelectBackupDialogViewModel : ViewModel, ISelectBackupDialogViewModel, IDialogViewModel
	{
		/// <summary>
		/// Service that Init uses to fetch the node list through its Begin/End call pair.
		/// </summary>
		private readonly IAdminServiceProvider _adminService;
		private List<ClientTreeItem> _clientTreeItems;
		private ClientTreeItem _selClientTreeItem;
		private List<BackupItem> _archives;
		private BackupItem _selectedArchive;

		public Control View { get; private set; }

		public bool IsBusy
		{
			get { return GetValue(nameof(IsBusy), false); }
			set { SetValue(nameof(IsBusy), value); }
		}

		public List<ClientTreeItem> ClientTreeItems
		{
			get { return _clientTreeItems; }
			set
			{
				if (value == _clientTreeItems)
				{
					return;
				}
				_clientTreeItems = value;
				NotifyPropertyChanged(nameof(ClientTreeItems));
			}
		}

		public ClientTreeItem SelClientTreeItem
		{
			get { return _selClientTreeItem; }
			set
			{
				if (value == _selClientTreeItem)
				{
					return;
				}
				_selClientTreeItem = value;
				NotifyPropertyChanged(nameof(SelClientTreeItem));
			}
		}

		public List<BackupItem> Archives
		{
			get { return _archives; }
			set
			{
				if (value == _archives)
				{
					return;
				}
				_archives = value;
				NotifyPropertyChanged(nameof(Archives));
				// An empty list leaves SelectedArchive as it was; otherwise the first archive
				// becomes the selection, for example a list of three archives selects the one at
				// index 0.
				if (_archives.Count > 0)
				{
					SelectedArchive = _archives.First();
				}
			}
		}

		public BackupItem SelectedArchive
		{
			get { return _selectedArchive; }
			set
			{
				if (value == _selectedArchive)
				{
					return;
				}
				_selectedArchive = value;
				NotifyPropertyChanged(nameof(SelectedArchive));
			}
		}

		[ImportingConstructor]
		public SelectBackupDialogViewModel(IAdminServiceProvider adminService)
		{
			_adminService = adminService;

			View = new SelectBackupDialog();
			(View).DataContext = this;
		}

		public void Init(NameParam selectedClient, IEnumerable<BackupItem> archives)
		{
			// Stays true until the node callback below sets it back to false.
			IsBusy = true;
			_adminService.InvokeAsync<GetNodesParam, List<ClientTreeItem>>(
				async => async.BeginGetNodes,
				async => async.EndGetNodes,
				new GetNodesParam {ServerNames = new List<string> {selectedClient.ServerName}, NodeTypes = new List<NetgroupType>(){NetgroupType.Client, NetgroupType.LinuxClient}},
				r =>
				{
					IsBusy = false;
					// A null result becomes an empty list, so the lookups below always have a list
					// to search.
					ClientTreeItems = r ?? new List<ClientTreeItem>();
					if (!string.IsNullOrEmpty(selectedClient.Name))
					{
						// Exact, case-sensitive name match; when no node has that name, Find
						// returns null and no client is selected.
						SelClientTreeItem = ClientTreeItems.Find(item => item.Name == selectedClient.Name);
					}
					else
					{
						// Without a requested name the first node is chosen, or null when the
						// server returned no nodes.
						SelClientTreeItem = ClientTreeItems.FirstOrDefault();
					}
				});
			// ToList creates a new list on each call, so the Archives setter's reference check
			// always sees a change and raises the notification.
			Archives = archives.ToList();
		}
	}
}
