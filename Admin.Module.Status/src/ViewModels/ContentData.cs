/*
 * View models for the status lists. ContentDataItem describes one client row. ContentData holds
 * the clients listed for one status check, along with counts, titles and a command that acts on
 * the selected rows. The constructor fills Clients and derives Count, SubTitle and the three Show
 * flags from them and the total, and Remove keeps those values in step when rows are taken out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources;
using ViewModel = Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels.ViewModel;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels
{
    public class ContentDataItem
    {
        public NameParam NameParam { get; set; }
        public IDParam IDParam { get; set; }
        public bool AllowCommand { get; set; }
        public bool? FirewallEnabled { get; set; }
        /// <summary>
        /// Computed from LastAccess on every read, so it raises no change notification of its own.
        /// </summary>
        public string LastAccessText { get { return LastAccessToLocalizedStringConverter.Convert(LastAccess); } }
        public DateTime? LastAccess { get; set; }
    }

    public sealed class ContentData : ViewModel
    {
        public ContentDataType ContentDataType { get; set; }

        public ObservableCollectionEx<ContentDataItem> SelectedClients { get; } = new ObservableCollectionEx<ContentDataItem>();

        public ObservableCollectionEx<ContentDataItem> Clients { get; } = new ObservableCollectionEx<ContentDataItem>();

        /// <summary>
        /// Kept from the constructor so Remove can choose the subtitle again. Both stay null when
        /// the parameterless constructor is used.
        /// </summary>
        private readonly string _titleNotOk;
        private readonly string _titleOk;

        public ContentData()
        {
        }

        public ContentData(IEnumerable<ContentDataItem> clients, bool remove, int total, bool showServers, System.Action<object> action, string titleOk, string titleNotOk, ContentDataType contentDataType)
        {
            if (remove)
            {
                Clients.RemoveRange(clients);
            }
            else
            {
                Clients.ReplaceRange(clients);
            }

            _titleOk = titleOk;
            _titleNotOk = titleNotOk;
            ContentDataType = contentDataType;
            // An empty Clients list shows titleOk, and any listed client shows titleNotOk.
            SubTitle = Clients.Count < 1 ? titleOk : titleNotOk;

            // A total of zero overrides either title with the no-clients text.
            if (total == 0)
            {
                SubTitle = ResHelper<Res>.Get("StatusView.NoClients");
            }

            TotalCount = total;
            // Count is the number of clients not listed. For example, a total of 10 with 3 listed
            // clients gives 7.
            Count = TotalCount - Clients.Count;
            // The Show flags are computed from TotalCount and Clients, so their change events have
            // to be raised by hand here.
            NotifyPropertyChanged(
                nameof(ShowUndef),
                nameof(ShowError),
                nameof(ShowSuccess));

            ShowServersColumn = showServers;

            // The command is enabled only when at least one row is selected and every selected row
            // has AllowCommand set.
            ButtonCommand = new DelegateCommand(action,
                o => SelectedClients.Any() && SelectedClients.All(item => item.AllowCommand));
        }

        /// <summary>
        /// Both selection values are rebuilt from SelectedClients on every read.
        /// </summary>
        public List<NameParam> SelectedNames { get { return SelectedClients.Select(c => c.NameParam).ToList(); } }

        public IDsParam SelectedNetgroupIDs { get { return new IDsParam(SelectedClients.Select(c => c.IDParam)); } }

        public bool ShowServersColumn
        {
            get => GetValue(false);
            set => SetValue(value);
        }

        public bool Expanded
        {
            get => GetValue(false);
            set => SetValue(value);
        }

        /// <summary>
        /// The group panel and the last-access column are shown only for Signatures content.
        /// </summary>
        public bool ShowGroupPanel
        {
            get => ContentDataType == ContentDataType.Signatures;
        }

        public bool ShowLastAccessColumn
        {
            get => ContentDataType == ContentDataType.Signatures;
        }

        public string Title
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public int Count
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public int TotalCount
        {
            get => GetValue<int>();
            set => SetValue(value);
        }

        public string SubTitle
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public string ButtonTitle
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public ICommand ButtonCommand { get; set; }

        /// <summary>
        /// Exactly one of the three flags is true. A zero total gives ShowUndef; otherwise an empty
        /// Clients list gives ShowSuccess and a non-empty one gives ShowError.
        /// </summary>
        public bool ShowUndef
        {
            get { return TotalCount == 0; }
        }

        public bool ShowSuccess
        {
            get { return TotalCount != 0 && Clients.Count < 1; }
        }

        public bool ShowError
        {
            get { return TotalCount != 0 && Clients.Count > 0; }
        }

        /// <summary>
        /// Removes rows, then recomputes Count, the flags and SubTitle the same way the constructor
        /// does.
        /// </summary>
        internal void Remove(IEnumerable<ContentDataItem> items)
        {
            Clients.RemoveRange(items);
            Count = TotalCount - Clients.Count;
            NotifyPropertyChanged(
                nameof(ShowUndef),
                nameof(ShowError),
                nameof(ShowSuccess));
            SubTitle = Clients.Count < 1 ? _titleOk : _titleNotOk;
        }
    }
}
