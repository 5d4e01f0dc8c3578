/*
 * Places a content view inside a MainServerDialogManager window next to a tree of connected
 * servers, and reports server selections to an IMainServerManager. SetContentView puts the content
 * in the window, sizes the window around it and subscribes to the tree's SelectionChanged.
 * SetIMainServerManagerInterface stores the manager and fills the tree on its first call only. The
 * tree holds either one "all servers" root with each connected server as a child, or a flat list
 * of servers when multiple selection is off. On each selection change, a fresh list of server
 * names is built and passed to MmsSelectionChanged.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IMainServerDialogManagerViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MainServerDialogManagerViewModel : ViewModel, IMainServerDialogManagerViewModel
    {
        /// <summary>
        /// Set by the first call to SetIMainServerManagerInterface, and later calls are ignored
        /// while it is non-null.
        /// </summary>
        private IMainServerManager _mainServerManager;
        private readonly ObservableCollectionEx<MmsSelectorItemViewModel> _items = new ObservableCollectionEx<MmsSelectorItemViewModel>();
        private readonly IAdminServiceSettings _serviceSettings;
        private readonly IAdminSettings _settings;
        /// <summary>
        /// Replaced by a new list on every selection change, so the list handed to
        /// MmsSelectionChanged is not altered by later changes.
        /// </summary>
        private IList<string> _mmslist = new List<string>();
        private bool _allowMultipleServerSelection = true;
        

        public ObservableCollectionEx<MmsSelectorItemViewModel> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// A zero-pixel column hides the server tree for non-master admins, while master admins get
        /// a star-sized column that takes the remaining space.
        /// </summary>
        public GridLength ClientTreeWidth
        {
            get
            {
                if (IsMasterAdmin == false)
                    return new GridLength(0, GridUnitType.Pixel);
                else
                    return new GridLength(1, GridUnitType.Star);
            }
        }

        public System.Windows.Controls.Control View { get; private set; }

        public bool IsMasterAdmin { get; private set; }

        [ImportingConstructor]
        public MainServerDialogManagerViewModel(IAdminSettings settings, IAdminServiceSettings serviceSettings)
        {
            _serviceSettings = serviceSettings;
            _settings = settings;
            // Read once at construction, and ClientTreeWidth depends on it.
            IsMasterAdmin = settings.IsMasterAdmin;

            View = new MainServerDialogManager();
            View.DataContext = this;
        }

        public void SetContentView(Control view)
        {
            var dialogManager = View as MainServerDialogManager;

            // The constructor always creates View as a MainServerDialogManager, which this cast
            // relies on.
            dialogManager._contentHost.Content = view;

            dialogManager.MmsTree.SelectionChanged += OnSelectionChangedCommand;

            // Master admins get 205 extra units of width, others 5. Example: a view 400 wide gives
            // a window 605 wide for a master admin and 405 wide otherwise.
            double borderOffset = _settings.IsMasterAdmin ? 205 : 5;
            dialogManager.Width = view.Width + borderOffset;
            // The window now carries the size, so the view's width goes to NaN (auto) to fill its
            // host, and its maximum is lifted.
            view.Width = double.NaN;
            dialogManager.MinWidth = view.MinWidth + borderOffset;
            // An infinite view MaxWidth, which is the WPF default, stays infinite after the offset
            // is added.
            dialogManager.MaxWidth = view.MaxWidth + borderOffset;
            view.MaxWidth = double.MaxValue;

            // The same is done vertically, with a fixed 65 added whatever the admin role.
            dialogManager.Height = view.Height + 65;
            view.Height = double.NaN;
            dialogManager.MinHeight = view.MinHeight + 65;
            dialogManager.MaxHeight = view.MaxHeight + 65;
            view.MaxHeight = double.MaxValue;
        }

        public void SetIMainServerManagerInterface(IMainServerManager mainServerManager, bool allowMultipleServerSelection = true, string selectedServer = null)
        {
            // Only the first call takes effect, and later calls return without touching the tree.
            if (_mainServerManager != null)
                return;

            _mainServerManager = mainServerManager;
            _allowMultipleServerSelection = allowMultipleServerSelection;

            // With no configured servers, the tree stays empty and no item is selected.
            if (_serviceSettings != null && _serviceSettings.Server != null && _serviceSettings.Server.Count > 0)
            {
                if (_allowMultipleServerSelection)
                {
                    // A single root node stands for all connected servers, which become its
                    // children below.
                    var tempItem = new MmsSelectorItemViewModel(new MmsTreeItem(true, ResHelper<Res>.Get("Common.TreeNodeAllMms"), ResHelper<Res>.Get("Common.TreeNodeAllMms")));
                    List<MmsTreeItem> mmsItems = new List<MmsTreeItem>();
                    foreach (var server in _serviceSettings.ConnectedServers.OrderBy(i => i))
                    {
                        string alias = "";
                        string serverName = "";

                        // The alias comes from the first ServerData entry for this server. The
                        // label is "alias (server)", or just the server name when the alias is
                        // empty. Example: server "srv1" with alias "Main" shows "Main (srv1)".
                        if (_settings.ServerData.Any(i => i.Server == server))
                            alias = _settings.ServerData.First(i => i.Server == server).Alias;

                        serverName = string.IsNullOrEmpty(alias) ? server : $"{alias} ({server})";

                        mmsItems.Add(new MmsTreeItem(false, server, serverName));
                    }

                    // Sorted by display text, so aliased servers sort by their alias rather than
                    // their server name.
                    foreach (var item in mmsItems.OrderBy(i => i.DisplayName))
                    {
                        tempItem.Children.Add(new MmsSelectorItemViewModel(item));

                    }

                    _items.Add(tempItem);
                }
                else
                {
                    // Uses the same labelling as above, but servers are added as top-level items
                    // with no root.
                    List<MmsTreeItem> mmsItems = new List<MmsTreeItem>();
                    foreach (var server in _serviceSettings.ConnectedServers.OrderBy(i => i))
                    {
                        string alias = "";
                        string serverName = "";

                        if (_settings.ServerData.Any(i => i.Server == server))
                            alias = _settings.ServerData.First(i => i.Server == server).Alias;

                        serverName = string.IsNullOrEmpty(alias) ? server : $"{alias} ({server})";

                        mmsItems.Add(new MmsTreeItem(false, server, serverName));
                    }

                    foreach (var item in mmsItems.OrderBy(i => i.DisplayName))
                    {
                        _items.Add(new MmsSelectorItemViewModel(item));
                    }
                }

                var dialogManager = View as MainServerDialogManager;

                if (dialogManager != null)
                {
                    if (_allowMultipleServerSelection == false)
                    {
                        // Root lines are drawn only in the mode that has the all-servers root.
                        dialogManager.MmsTree.IsRootLinesEnabled = false;
                    }
                    else
                    {
                        dialogManager.MmsTree.IsRootLinesEnabled = true;
                    }

                    dialogManager.MmsTree.DataContext = this;
                    dialogManager.MmsTree.ItemsSource = _items;
                    dialogManager.MmsTree.ExpandAll();

                    // Selects the first top-level item, or the top-level item whose Name equals
                    // selectedServer. Only top-level items are searched, so in the rooted tree a
                    // given selectedServer matches nothing and the selection becomes null.
                    dialogManager.MmsTree.SelectedItem = selectedServer == null ? _items.FirstOrDefault() : _items.FirstOrDefault(s => s.Item.Name == selectedServer);

                }
            }
        }

        private void OnSelectionChangedCommand(object sender, RoutedEventArgs e)
        {
            _mmslist = new List<string>();

            // Non-master admins report every configured server key, whatever the tree's selection.
            if (IsMasterAdmin == false)
            {
                _mmslist = _serviceSettings.Server.Keys.ToList();
                _mainServerManager?.MmsSelectionChanged(_mmslist);
            }
            else
            {
                // If the selection is not a MmsSelectorItemViewModel, no list is reported.
                var treeView = (View as MainServerDialogManager)?.MmsTree;

                var selectedItem = treeView?.SelectedItem as MmsSelectorItemViewModel;

                if (_allowMultipleServerSelection)
                {
                if (selectedItem != null)
                {
                    // Choosing the root reports every child of the first top-level item, which in
                    // this mode is that root.
                    if (selectedItem.Item.IsRootItem)
                    {
                        foreach (var item in _items.First().Children)
                        {
                            _mmslist.Add(item.Item.Name);
                        }

                        _mainServerManager?.MmsSelectionChanged(_mmslist);
                    }
                    else
                    {
                        // A single chosen server is reported alone.
                        _mmslist.Add(selectedItem.Item.Name);
                        _mainServerManager?.MmsSelectionChanged(_mmslist);
                    }
                }
                }
                else
                {
                    // In the flat list, only the selected server is reported.
                    if (selectedItem != null)
                    {
                        _mmslist.Add(selectedItem.Item.Name);
                        _mainServerManager?.MmsSelectionChanged(_mmslist);
                    }
                }
                
            }
        }
    }
}
