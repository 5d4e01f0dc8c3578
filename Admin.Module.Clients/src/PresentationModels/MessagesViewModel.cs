/*
 * Lists client messages page by page for the netgroups picked in a client tree, and lets the user
 * filter by read state, open, delete or send messages. A tree selection stores its server names
 * and netgroup IDs, resets to page one and calls OnRefresh. OnRefresh cancels any load in flight
 * and starts the base LoadItemsTask. LoadNewPageTask is the override that fetches one page from
 * the admin service and then fills tenants, page count and rows on the UI thread. The read and
 * unread filters exclude each other and are mirrored into checkable context-menu items that route
 * back through RefreshCommand.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Clientmessage;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels
{
  /// <summary>
  /// NonShared gives each MEF import its own instance, so paging, filters and selection are never
  /// shared between views.
  /// </summary>
  [Export(typeof(IMessagesViewModel))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public sealed class MessagesViewModel : PagingGridViewModel<MessageItemViewModel>, IMessagesViewModel, IAttachable
  {
    private ClientTreeSelectEventParam _currentTreeSelectEventParam;
    /// <summary>
    /// Stays null until the first tree selection, which keeps NewMessageCommand disabled.
    /// </summary>
    private List<string> _serverNames;
    /// <summary>
    /// Null means no tree node has been selected yet; OnRefresh then clears the grid instead of
    /// querying the service.
    /// </summary>
    private IDsParam _netgroupIds;
    /// <summary>
    /// Refilled from CurrentTreeItem on each page load and used to resolve the tenant name of each
    /// message row.
    /// </summary>
    private ObservableCollectionEx<TenantItem> _tenantItems;

    private bool _showOnlyUnreadMessages;

    public ClientTreeSelectEventParam CurrentTreeItem
    {
      get => _currentTreeSelectEventParam;
      private set
      {
        _currentTreeSelectEventParam = value;

        NotifyPropertyChanged(nameof(CurrentTreeItem));
      }

    }

    /// <summary>
    /// False both when the selection collection is null and when it is empty.
    /// </summary>
    public bool IsSomethingSelected => _selectedItems != null && _selectedItems.Any();

    public bool ShowOnlyUnreadMessages
    {
      get => _showOnlyUnreadMessages;
      set
      {
        // Skips menu updates and notifications when the value does not change.
        if (_showOnlyUnreadMessages != value)
        {
          _showOnlyUnreadMessages = value;
          // The opposite flag is cleared through its field, not its setter, so its menu item and
          // notification are updated here by hand. Turning unread on while read is on leaves read
          // false, both menu items in step, and both properties notified.
          if (value)
          {
            _showOnlyReadMessages = false;
            SetIsCheckedStateInContextMenuItems("Id-MessagesView.cbxShowRead", false);
            NotifyPropertyChanged(nameof(ShowOnlyReadMessages));
          }

          // Runs for both true and false, so unchecking the flag also unchecks its menu item.
          SetIsCheckedStateInContextMenuItems("Id-MessagesView.cbxShowUnread", _showOnlyUnreadMessages);

          NotifyPropertyChanged(nameof(ShowOnlyUnreadMessages));
        }
      }
    }

    private bool _showOnlyReadMessages;
    public bool ShowOnlyReadMessages
    {
      get => _showOnlyReadMessages;
      set
      {
        if (_showOnlyReadMessages != value)
        {
          _showOnlyReadMessages = value;
          // Same exclusion as in ShowOnlyUnreadMessages, with the roles of the two flags swapped.
          if (value)
          {
            _showOnlyUnreadMessages = false;
            SetIsCheckedStateInContextMenuItems("Id-MessagesView.cbxShowUnread", false);
            NotifyPropertyChanged(nameof(ShowOnlyUnreadMessages));
          }

          SetIsCheckedStateInContextMenuItems("Id-MessagesView.cbxShowRead", _showOnlyReadMessages);

          NotifyPropertyChanged(nameof(ShowOnlyReadMessages));
        }
      }
    }

    /// <summary>
    /// Reading ContextMenu here builds the cached menu if it does not exist yet. An unknown
    /// automation ID is ignored.
    /// </summary>
    private void SetIsCheckedStateInContextMenuItems(string automationId, bool isChecked)
    {
      var menuItem = ContextMenu.FirstOrDefault(x => x.AutomationId != null && x.AutomationId.Equals(automationId, StringComparison.Ordinal));
      if (menuItem != null)
      {
        menuItem.IsChecked = isChecked;
      }
    }

    public override int PageSize
    {
      // Defaults to 1000 rows when no value has been stored.
      get => GetValue(nameof(PageSize), 1000);

      set
      {
        // Only a real change jumps back to page one, reloads and saves the new size to the
        // settings.
        if (SetValue(nameof(PageSize), value))
        {
          PageIndex = 1;
          OnRefresh(null);

          _settings.ClientMessagesPageSize = value;
        }
      }
    }

    public ObservableCollectionEx<TenantItem> TenantItems => _tenantItems;

    public ICommand RefreshCommand { get; private set; }
    public ICommand DeleteCommand { get; private set; }

    public ICommand SelectionChangedCommand { get; private set; }
    public ICommand ShowMessageCommand { get; private set; }
    public ICommand NewMessageCommand { get; private set; }
    [ImportingConstructor]
    public MessagesViewModel(IMessenger messenger, IUIVisualizerService uiVisualizer, IAdminServiceProvider adminService, IAdminSettings settings, IAdminServiceSettings serviceSettings, IUISyncContext uiSync)
        : base(adminService, uiSync, uiVisualizer, messenger, settings, serviceSettings, false)
    {
      // Enabled when at least one server of the current tree selection allows writing.
      NewMessageCommand = new DelegateCommand(OnNewMessage, o => _serverNames != null && _serverNames.Any(s => _serviceSettings.HasWriteMode(s)));

      RefreshCommand = new DelegateCommand(OnRefresh);
      // Enabled only when something is selected and every selected message's server allows
      // writing.
      DeleteCommand = new DelegateCommand(OnDelete, o => _selectedItems.Any() && _selectedItems.All(s => _serviceSettings.HasWriteMode(s.ServerName)));
      SelectionChangedCommand = new DelegateCommand(OnSelectionChanged);
      ShowMessageCommand = new DelegateCommand(OnShowMessage);

      _tenantItems = new ObservableCollectionEx<TenantItem>();
      // Going through the setter also triggers OnRefresh. Because no netgroups are known yet, that
      // refresh only clears the grid, and the same size is saved again.
      if (_settings.ClientMessagesPageSize != null)
      {
        PageSize = (int)_settings.ClientMessagesPageSize;
      }


      // The view is created here and bound to this instance as its data context.
      View = new MessagesView();
      View.DataContext = this;
    }

    public override void Attach()
    {
      // Switches the custom menu to the module menu before the base attach runs.
      _messenger.Publish(new CustomMenuChangeEvent(CustomMenuType.Module));
      base.Attach();
    }
    private void OnShowMessage(object obj)
    {
      // Opens the dialog only when exactly one message is selected, and Init hands that single
      // message to it.
      if (_selectedItems.Count == 1)
      {
        _uiVisualizer.ShowDialogModel<IShowMessageDialogViewModel>(this, new DialogOptions
        {
          AllowResize = true,
          Buttons = new DialogButton[1],

          Init = m => (m as IShowMessageDialogViewModel)?.Init(_selectedItems.SingleOrDefault()),

          Title = ResHelper<Res>.Get("MessagesView.gridColumnMessage")
        });
      }
    }

    /// <summary>
    /// Built once and cached, so checked states set later through
    /// SetIsCheckedStateInContextMenuItems persist on the same objects.
    /// </summary>
    private List<MenuItemModel> _contextMenu;
    public IEnumerable<MenuItemModel> ContextMenu
    {
      get
      {
        if (_contextMenu != null)
        {
          return _contextMenu;
        }

        _contextMenu = new List<MenuItemModel>();
        _contextMenu.Add(new MenuItemModel("Id-Common.Refresh", ResHelper<Controls.Resources.Res>.Get("Common.Refresh"), RefreshCommand));

        _contextMenu.Add(new MenuItemModel());
        _contextMenu.Add(new MenuItemModel("Id-MessagesView.mnuItemNew", ResHelper<Res>.Get("MessagesView.mnuItemNew"), NewMessageCommand));

        _contextMenu.Add(new MenuItemModel("Id-Common.Delete", ResHelper<Controls.Resources.Res>.Get("Common.Delete"), DeleteCommand));

        _contextMenu.Add(new MenuItemModel());
        // Both filter items reuse RefreshCommand and pass themselves as the parameter. OnRefresh
        // reads their Tag, which holds the property name, to decide which flag to set.
        _contextMenu.Add(new MenuItemModel("Id-MessagesView.cbxShowRead", ResHelper<Res>.Get("MessagesView.cbxShowRead"), RefreshCommand)
        {
          IsCheckable = true,
          Tag = nameof(ShowOnlyReadMessages),
          CommandParameterIsInstance = true
        }
        );

        _contextMenu.Add(new MenuItemModel("Id-MessagesView.cbxShowUnread", ResHelper<Res>.Get("MessagesView.cbxShowUnread"), RefreshCommand)
        {
          IsCheckable = true,
          Tag = nameof(ShowOnlyUnreadMessages),
          CommandParameterIsInstance = true
        });

        return _contextMenu;
      }
    }

    public override void OnClientTreeSelected(ClientTreeSelectedEvent e)
    {
      // Keeps a cloned copy of the tree parameter and replaces the server list and netgroup IDs
      // before reloading from page one.
      CurrentTreeItem = e.Param.DeepClone();
      _serverNames = e.Param.ServerNames.ToList();
      // The selected Windows clients become the NetgroupIds filter for every later page request.
      _netgroupIds = e.Param.SelectedWindowsClients.ToIDsParam();
      PageIndex = 1;
      OnRefresh(null);
    }

    private void OnNewMessage(object obj)
    {
      // Init and Click cast to the concrete NewMessageDialogViewModel. Click returns false only
      // when validation fails; cancel, and a started send, both return true.
      _uiVisualizer.ShowDialogModel<INewMessageDialogViewModel>(this, new DialogOptions
      {
        Title = ResHelper<Controls.Resources.Res>.Get("NewMessageDialog.title"),
        AllowResize = true,
        Init = o => (o as NewMessageDialogViewModel)?.Init(_netgroupIds, "", ""),
        Click = (o, b) =>
         {
           var vm = o as NewMessageDialogViewModel;
           if (!b.IsCommit())
           {
             return true;
           }

           if (!vm.Validate())
           {
             return false;
           }

           IsBusy = true;

          // The completion callback clears the busy flag, reloads the grid and tells the user the
          // message was sent.
          vm.SendMessage(Server.Infrastructure.Models.TabClientmessage.MessageType.Generic, () =>
          {
            IsBusy = false;
            OnRefresh(null);
            _uiVisualizer.ShowInformation(ResHelper<Controls.Resources.Res>.Get("NewMessageDialog.MessageSent"));
          });
           return true;
         }
      });
    }

    /// <summary>
    /// An iterator of two steps. The service call first stores its result in a local through the
    /// callback, and the UI-thread step then reads that local.
    /// </summary>
    protected override IEnumerable<Task> LoadNewPageTask()
    {
      GetClientMessagesResult result = null;

      // With AutoLoadGrids, each call requests the next _lastPageIndex and sends a null page size.
      // Otherwise it uses the current PageIndex and PageSize. _taskId receives the call's ID so
      // OnRefresh can cancel it.
      yield return _adminService
                                     .InvokeAsync<GetClientMessagesParam, GetClientMessagesResult>
                                     (
                                       b => b.BeginGetClientMessageItems,
                                       e => e.EndGetClientMessageItems,
                                       new GetClientMessagesParam
                                       {
                                         NetgroupIds = _netgroupIds,
                                         PageIndex = AutoLoadGrids ? ++_lastPageIndex : PageIndex,
                                         PageSize = AutoLoadGrids ? (int?)null : PageSize,
                                         ShowOnlyReadMessages = ShowOnlyReadMessages,
                                         ShowOnlyUnreadMessages = ShowOnlyUnreadMessages,
                                       },
                                       ref _taskId,
                                       r => result = r
                                     );

      yield return _uiSync.Execute(() =>
      {
        // Tenants are replaced before rows are built so tenant names resolve against the current
        // tree item.
        _tenantItems.ReplaceRange(CurrentTreeItem.ReadTenants());
        if (result != null)
        {
          // The page count is set in normal paging or on the first auto-loaded page. With
          // TotalCount 2500 and PageSize 1000, Ceiling(2.5) gives 3, while a TotalCount of 0 still
          // yields 1.
          if (!this.AutoLoadGrids || _lastPageIndex == 1)
          {
            PageCount = Math.Max(1, (int)Math.Ceiling(result.TotalCount / (double)PageSize));
          }
          // A null or empty item list adds nothing, and rows are appended rather than replacing
          // the grid.
          if ((result.Items?.Any() ?? false))
          {

            _items.AddRange(result.Items.Select
            (
              msg =>
              {

                // A converter is created for each message and maps its TenantId to a name found in
                // TenantItems.
                var tenantNameConverter = new TenantNameConverter();
                return new MessageItemViewModel(_settings, msg) { TenantName = tenantNameConverter.GetNameFromTenants(msg.TenantId, TenantItems) };
              })
            );
          }
        }
      });
    }

    protected override void OnRefresh(object o)
    {

      // A filter menu item copies its IsChecked into the matching flag, comparing the Tag
      // case-insensitively. The flag's setter then unsets the other filter.
      if (o is MenuItemModel mi)
      {
        if (string.Compare(mi.Tag as string, nameof(ShowOnlyReadMessages), StringComparison.OrdinalIgnoreCase) == 0)
        {
          ShowOnlyReadMessages = mi.IsChecked;
        }

        else if (string.Compare(mi.Tag as string, nameof(ShowOnlyUnreadMessages), StringComparison.OrdinalIgnoreCase) == 0)
        {
          ShowOnlyUnreadMessages = mi.IsChecked;
        }
      }


      // Cancels the previous load so two page loads never fill the grid at the same time.
      if (_taskId != Guid.Empty)
      {
        _adminService.Cancel(_taskId);
        _taskId = Guid.Empty;
      }

      // Without netgroup IDs nothing is queried and the grid is emptied.
      if (_netgroupIds != null)
      {
        IsBusy = true;
        _adminService.InvokeAsync
        (
          LoadItemsTask(),
          ref _taskId,
          () =>
          {
            // Clears the busy flag and the stored task ID once loading finishes.
            IsBusy = false;
            _taskId = Guid.Empty;
          }
        );
      }
      else
      {
        _items.Clear();
      }
    }

    private void OnDelete(object obj)
    {
      // Keyboard events for any key other than Delete are ignored; other parameters go straight to
      // confirmation.
      if (obj is MapKeyboardEventArgs mke && mke.Key != Key.Delete)
      {
        return;
      }

      _uiVisualizer.ShowYesNo(ResHelper<Controls.Resources.Res>.Get("Common.ConfirmDelete"), CustomDialogIcons.Question, r =>
      {
        if (r == CustomDialogResults.Yes)
        {
          this.IsBusy = true;

          _adminService
            .InvokeAsync<IDsParam>
            (
              b => b.BeginDeleteMessageItems,
              e => e.EndDeleteMessageItems,
              new IDsParam(_selectedItems.Select(i => i.IDParam)),
              () =>
              {

                // When pages follow the current one, a full reload refills the page. On the last
                // page, deleted rows are only removed locally and the busy flag is cleared here.
                if (this.PageCount > this.PageIndex)
                {
                  OnRefresh(null);
                }
                else
                {
                  _items.RemoveRange(_selectedItems);
                  _selectedItems.Clear();
                  IsBusy = false;
                }
              }
            );
        }
      });
    }

    private void OnSelectionChanged(object obj)
    {
      if (obj is MapSelectorEventArgs mse)
      {
        // Only selector events replace the selection. Any other parameter still re-evaluates
        // DeleteCommand and republishes the count.
        _selectedItems.ReplaceRange(mse.SelectedItems.Cast<MessageItemViewModel>());
      }

      ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
      // Publishes 0 when the selection collection is null.
      _messenger.Publish(new ItemsEvent(_selectedItems?.Count ?? 0));

    }
  }
}
