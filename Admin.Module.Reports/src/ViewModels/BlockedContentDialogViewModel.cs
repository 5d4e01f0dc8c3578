/*
 * View model for a dialog that lists the web content items blocked in one report and lets an
 * administrator unblock or blacklist the selected item for chosen client machines. UpdateView
 * stores the report, parses its extended XML into items, and asks the server for the category list
 * before the items are shown. Every action first opens a message dialog addressed to the report's
 * user. The requested changes run only as that dialog's send callback, and the handled item is
 * then dropped from the list. The machine selection comes from an embedded client selector, and
 * both actions need at least one machine selected.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Database.Infrastructure;
    using Database.Infrastructure.Helper;
    using Database.Infrastructure.Report;
    using Database.PolicyManager.Infrastructure;

    using Infrastructure.Extensions;
    using Infrastructure.Helpers;
    using Infrastructure.Services;
    using Infrastructure.Services.UIVisualizerService;
    using Infrastructure.UiComposition;
    using Infrastructure.ViewModels;

    using Controls;
    using Controls.Helpers;
    using Controls.Resources;
    using Controls.ViewModels;

    using Server.Infrastructure.Models;

    using Dialogs;

    using Resources;

    /// <summary>
    /// Exported as non-shared, so each import gets its own instance with its own report, items and
    /// mode.
    /// </summary>
    [Export(typeof(IBlockedContentDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BlockedContentDialogViewModel : ViewDialogModelBase, IBlockedContentDialogViewModel
    {
        private IAdminServiceProvider _adminService;
        private readonly IUIVisualizerService _uiVisualizer;

        /// <summary>
        /// Kept by UpdateView because the category lookup and the message dialog read its server
        /// name, user name and ID later.
        /// </summary>
        private ReportItem _report;

        private ContentExtendedData _selectedContentItem;
        private static readonly PropertyChangedEventArgs _contentItemsChangedArgs = Helper.CreateArgs<BlockedContentDialogViewModel>(x => x.ContentItems);
        private ObservableCollection<ContentExtendedData> _contentItems;

        public Control View { get; private set; }

        public IUISyncContext UISync { get; private set; }

        public ICommand SendMessageCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }
        public DelegateCommand PerformActionCommand { get; set; }

        [Rule(typeof(Controls.Resources.Res), "Common.WarningSelectClient")]
        public Control CSView { get; private set; }
        public IDsParam SelectedMachines
        {
            // Null when the selector view or its data context is not the expected concrete type;
            // the validation rule then fails.
            get { return ((CSView as Controls.ClientSelector)?.DataContext as ClientSelectorViewModel)?.SelectedNetgroupIDs; }
        }

        private static readonly PropertyChangedEventArgs _unblockTypeChangedArgs = Helper.CreateArgs<BlockedContentDialogViewModel>(x => x.UnblockMode);

        /// <summary>
        /// The unblock values can be combined, and each set flag sends its own request; the
        /// UnblockMode setter keeps BlockByBlacklist apart from the others.
        /// </summary>
        [Flags]
        public enum WebContentAction
        {
            UnblockByCategory = 1 << 0,
            UnblockByBlacklist = 1 << 1,
            UnblockByWhitelist = 1 << 2,
            BlockByBlacklist = 1 << 3
        }

        private WebContentAction _unblockType = WebContentAction.UnblockByCategory;

        public bool UnBlockByCategoryEnabled
        {
            // Defaults to true until the selection setter turns it off for a blacklist-only item.
            get { return GetValue<bool>(nameof(UnBlockByCategoryEnabled), true); }
            set { SetValue(nameof(UnBlockByCategoryEnabled), value); }
        }

        public BlockedContentDialogViewModel.WebContentAction UnblockMode
        {
            get { return _unblockType; }
            // Example: with the mode at UnblockByCategory, setting
            // UnblockByCategory|BlockByBlacklist (9) stores BlockByBlacklist (8). From
            // BlockByBlacklist, setting BlockByBlacklist|UnblockByWhitelist (12) stores
            // UnblockByWhitelist (4).
            set
            {
                // перекрываем блокировку
                if (_unblockType == WebContentAction.BlockByBlacklist && value != WebContentAction.BlockByBlacklist)
                    value &= (~WebContentAction.BlockByBlacklist);
                else if (_unblockType != WebContentAction.BlockByBlacklist && value.HasFlag(WebContentAction.BlockByBlacklist))
                    value = WebContentAction.BlockByBlacklist;

                if (_unblockType != value)
                    _unblockType = value;
                // Raised even when nothing was stored, so bindings re-read the corrected value
                // after a coercion.
                NotifyPropertyChanged(_unblockTypeChangedArgs);
            }
        }

        public ContentExtendedData SelectedContentItem
        {
            get { return _selectedContentItem; }
            set
            {
                // An item whose only category name is the raw BLACKLIST tag forces the blacklist
                // unblock mode and disables category unblocking. Its name list is then rewritten
                // in place to the localized label, so the item is shown with that label from then
                // on.
                if (_selectedContentItem != value)
                {
                    _selectedContentItem = value;
                    NotifyPropertyChanged(nameof(SelectedContentItem));
                    // отключаем возможность разблокировки категорий если элемент из ЧС
                    if (_selectedContentItem != null && 
                        _selectedContentItem.CategoryNames.Count == 1 &&
                        _selectedContentItem.CategoryNames.SingleOrDefault() == "BLACKLIST")
                    {
                        UnblockMode = WebContentAction.UnblockByBlacklist;
                        UnBlockByCategoryEnabled = false;
                        _selectedContentItem.CategoryNames.Clear();
                        _selectedContentItem.CategoryNames.Add(ResHelper<Controls.Resources.Res>.Get("Common.Blacklist"));
                    }
                    else
                        UnBlockByCategoryEnabled = true;

                    // Both commands depend on a selection being present, so they are re-queried
                    // after each change.
                    SendMessageCommand.RaiseCanExecuteChanged();
                    PerformActionCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public ObservableCollection<ContentExtendedData> ContentItems
        {
            get { return _contentItems; }
            set
            {
                if (_contentItems != value)
                {
                    _contentItems = value;
                    NotifyPropertyChanged(_contentItemsChangedArgs);
                }
            }
        }

        [ImportingConstructor]
        public BlockedContentDialogViewModel(
          IAdminServiceProvider adminService,
          IUIVisualizerService uiVisualizer,
          IClientSelectorViewModel csViewModel,
          IUISyncContext uiSync
        )
        {
            // The selector's view is hosted by this dialog, and its view model is reached later
            // through the view's data context.
            CSView = csViewModel.View;

            // Neither action can run without a selected item, because both build a message from
            // its URL.
            PerformActionCommand = new DelegateCommand(OnPerformAction, o => SelectedContentItem != null);
            SendMessageCommand = new DelegateCommand(OnDeny, o => SelectedContentItem != null);
            CloseCommand = new DelegateCommand(OnClose);

            _adminService = adminService;
            _uiVisualizer = uiVisualizer;
            UISync = uiSync;

            // The CSView entry is valid only when the selector returns at least one machine.
            AddRule(nameof(CSView),
                new ValidateRule(()
                    => SelectedMachines != null && SelectedMachines.Any()
                ));

            // The view is created last so its bindings see fully set up commands and services.
            View = new BlockedContentDialog();
            View.DataContext = this;
        }

        private void OnClose(object obj)
        {
            RaiseCloseRequest(true);
        }

        /// <summary>
        /// Expected to be called once per display, before any command runs.
        /// </summary>
        public void UpdateView(
            ReportItem report, 
            NameParam machineName, 
            WebContentAction mode = WebContentAction.UnblockByCategory)
        {
            // Must be set before parsing, since the category lookup started there reads the
            // report's server name.
            _report = report;
            ParseContentExtendedData(report.ExtendedData);
            UnblockMode = mode;
            // Loads the client selector for the report's server and netgroup through the admin
            // service.
            _adminService.InvokeAsync(((CSView as Controls.ClientSelector)?.DataContext as ClientSelectorViewModel)
                       ?.InitTask(new IDParam(report.ServerName, report.NetgroupId), ClientSelectorViewModel.WindowsNodes, null, false));
        }

        /// <summary>
        /// Does nothing unless a machine is selected; the requests go out only from the message
        /// dialog's send callback.
        /// </summary>
        private void OnPerformAction(object obj)
        {
            if (Validate())
            {
                // Captured so the callback acts on the item selected at click time, even if the
                // selection changes while the message dialog is open.
                var selectedContentItem = SelectedContentItem;
                // Blocking sends a deny message and any unblock mode sends an allow message.
                // Example: mode UnblockByWhitelist|UnblockByCategory (5) inserts a whitelist entry
                // and then unblocks the item's category tags.
                SendMessage(UnblockMode == WebContentAction.BlockByBlacklist, () =>
                {
                    // блокировка по ЧС
                    if(UnblockMode == WebContentAction.BlockByBlacklist)
                        _adminService.InvokeAsync(x => x.BeginInsertGlobalContentControlListEntry, x => x.EndInsertGlobalContentControlListEntry,
                            new AddContentCtrlWhiteBlacklistItemParam()
                            {
                                ProfileType = TabProfile.Type.Content_Blacklist,
                                Url = selectedContentItem.Url,
                                NetgroupIds = SelectedMachines
                            });
                    else
                    {
                        // разблокировка через белый список
                        if (UnblockMode.HasFlag(WebContentAction.UnblockByWhitelist))
                            _adminService.InvokeAsync(x => x.BeginInsertGlobalContentControlListEntry, x => x.EndInsertGlobalContentControlListEntry,
                                new AddContentCtrlWhiteBlacklistItemParam()
                                {
                                    ProfileType = TabProfile.Type.Content_Whitelist,
                                    Url = selectedContentItem.Url,
                                    NetgroupIds = SelectedMachines
                                });

                        // разблокировка через черный список
                        if (UnblockMode.HasFlag(WebContentAction.UnblockByBlacklist))
                            _adminService.InvokeAsync(x => x.BeginRemoveUrlFromContentBlacklist, x => x.EndRemoveUrlFromContentBlacklist,
                            new DeleteUrlFromContentBlacklistParam()
                            {
                                Url = selectedContentItem.Url,
                                NetgroupIds = SelectedMachines
                            });

                        // разблокировка по категориям
                        if (UnblockMode.HasFlag(WebContentAction.UnblockByCategory))
                            _adminService.InvokeAsync(x => x.BeginUnblockWebContentCategory, x => x.EndUnblockWebContentCategory,
                                new UnblockWebContentParam()
                                {
                                    CategoryTags = selectedContentItem.CategoryTags,
                                    NetgroupIDs = SelectedMachines
                                });
                    }

                    // The requests above are started without waiting for their results. The dialog
                    // closes once the last item has been handled.
                    ContentItems.Remove(selectedContentItem);
                    if (ContentItems.Count == 0)
                        RaiseCloseRequest(true);
                });
                SendMessageCommand.RaiseCanExecuteChanged();
                PerformActionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Sends a deny message and drops the item without changing any lists. Unlike perform
        /// action, it does not close the dialog when the list becomes empty.
        /// </summary>
        private void OnDeny(object obj)
        {
            if (Validate())
            {
                var selectedContentItem = SelectedContentItem;
                SendMessage(true, () =>
                {
                    _contentItems.Remove(selectedContentItem);
                });
                SendMessageCommand.RaiseCanExecuteChanged();
                PerformActionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The admin service runs the task sequence; nothing inside it runs until the service
        /// enumerates it.
        /// </summary>
        private void SendMessage(bool deny, Action action)
        {
            _adminService.InvokeAsync(SendMessageTask(deny, action));
        }

        private IEnumerable<Task> SendMessageTask(bool deny, Action action)
        {
            // The text is the current time, a blank line, the localized deny or allow text, a
            // blank line, then the URL. It is built when the sequence is enumerated, from the
            // selection at that moment.
            string msg = deny ?
                                DateTime.Now + "\n\n" + ResHelper<Resources.Res>.Get("BlockedContentDialog.DenyMessage") +
                                "\n\n" + SelectedContentItem.Url + "" :
                                DateTime.Now + "\n\n" + ResHelper<Resources.Res>.Get("BlockedContentDialog.AllowMessage") +
                                "\n\n" + SelectedContentItem.Url + "";
            // The message dialog is preloaded with the selected machines, the text and the
            // report's user name.
            yield return _uiVisualizer.ShowDialogModel<INewMessageDialogViewModel>(this, new DialogOptions()
            {
                Load = o => (o as NewMessageDialogViewModel)?.Init(SelectedMachines, msg, _report.UserName),

                Title = ResHelper<Resources.Res>.Get("BlockedApplicationDialog.Message"),
                Click = (o, b) =>
                {
                    // Cancelling only closes the dialog; the callback is never handed on, so no
                    // list change or item removal happens.
                    if (!b.IsCommit()) return true;
                    (o as NewMessageDialogViewModel)?.SendMessage(
                        deny ? TabClientmessage.MessageType.MessageDeny : TabClientmessage.MessageType.MessageAllow,
                        () => { action?.Invoke(); }, _report.ID);
                    return true;
                }
            });
        }
        /// <summary>
        /// Only whole item elements on one line are found, because the pattern does not let the dot
        /// match line breaks.
        /// </summary>
        public void ParseContentExtendedData(string xmlData)
        {
            var rows = new List<ContentExtendedData>();
            var regex = new System.Text.RegularExpressions.Regex("<item>.*?</item>");
            foreach (System.Text.RegularExpressions.Match match in regex.Matches(xmlData))
            {
                // Only items whose body contains a data element with type 2 become rows.
                var dataString = "<data type=\"" + 2.ToString() + "\"" +">";
                if (match.Value.Contains(dataString))
                {
                    ContentExtendedData item = new ContentExtendedData();
                    // Outer pipes are trimmed before splitting, so "|a|b|" gives the tags a and b,
                    // and an empty value gives one empty tag.
                    item.CategoryTags = Helper.GetPropertyFromXmlString("categories", match.Value).Trim(new char[] { '|' }).Split(new char[] { '|' }).ToList();

                    // The URL is stored as Base64 of UTF-16 text.
                    var url = StringExtensions.DecodeBase64(Helper.GetPropertyFromXmlString("url", match.Value), System.Text.Encoding.Unicode);
                    item.Url = url;
                    rows.Add(item);
                }
            }

            // Rows are shown only after the server returns its categories. If it returns null, the
            // list is left as it was.
            _adminService.InvokeAsync(x => x.BeginGetWebContentCategories, x => x.EndGetWebContentCategories, new List<string>() { _report.ServerName }, (List<WebContentCategoryItem> a) =>
            {
                if (a == null)
                    return;
                var webCategories = a;

                for (int i = 0; i < rows.Count; i++)
                {
                    ContentExtendedData cItem = rows[i];
                    cItem.CategoryNames = new List<string>();
                    foreach (string tag in cItem.CategoryTags)
                    {
                        // A tag matches every category whose tag contains it as a substring, so
                        // one tag can add several localized names.
                        var query = webCategories.Where<WebContentCategoryItem>((item) =>
                        {
                            return item.CategoryTag.Contains(tag);
                        });

                        if (query.Any<WebContentCategoryItem>())
                        {
                            var list = query.Select((c) =>
                            {
                                return ResHelper<Controls.Resources.Res>.Get(String.Format("WebContentCategories.{0}Name", c.CategoryTag));
                            });
                            cItem.CategoryNames.AddRange(list.ToList());
                        }
                        else
                        {
                            // Unknown tags keep their raw text, which is how the BLACKLIST tag
                            // reaches the selection setter.
                            cItem.CategoryNames.Add(tag);
                        }
                    }
                    rows[i] = cItem;
                }

                // Replacing the collection raises one change for the whole list. Selecting the
                // first row runs the selection setter, which can switch the mode.
                ContentItems = new ObservableCollection<ContentExtendedData>(rows);
                if (ContentItems.Count > 0)
                    SelectedContentItem = ContentItems.First();
                SendMessageCommand.RaiseCanExecuteChanged();
                PerformActionCommand.RaiseCanExecuteChanged();
            });
        }
        /// <summary>
        /// Checks only the CSView rule.
        /// </summary>
        public bool Validate()
        {
            var result = base.Validate(nameof(CSView));
            // Raised so the view refreshes the selector's error display after validation.
            NotifyPropertyChanged(nameof(CSView));
            return result;
        }
    }
}
