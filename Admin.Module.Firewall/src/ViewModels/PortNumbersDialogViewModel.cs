/*
 * Two dialog view models for editing the port ranges of a firewall rule.
 * PortNumbersDialogViewModel copies the rule's ranges into a local list in Init. It lets the user
 * delete entries or add one through a PortRangeDialogViewModel opened by the visualizer service,
 * and it writes the list back only when UpdateItem is called. Whenever the list would be empty it
 * gets a PortRange(-1, -1) entry, which the add step removes when its Key is negative and which
 * UpdateItem leaves out in that case.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.ViewModels {

    [Export(typeof(IPortNumbersDialogViewModel)),PartCreationPolicy(CreationPolicy.NonShared)]
    public class PortNumbersDialogViewModel : ViewModel, IPortNumbersDialogViewModel {
        private readonly ObservableCollectionEx<PortRange> _items = new ObservableCollectionEx<PortRange>();
        private readonly IUIVisualizerService _uiVisualizer;
        private FirewallRuleViewModel _item;

        public Control View { get; private set; }

        public ICommand DeletePortCommand { get; private set; }

        public ICommand AddPortRangeCommand { get; private set; }

        public ObservableCollection<PortRange> Items => _items;

        public PortRange SelectedItem
        {
            get { return GetValue<PortRange>(nameof(SelectedItem)); }
            set {
                // SetValue reports whether the value changed; only then is the delete command told
                // to re-query its can-execute, which needs a selection.
                if (SetValue(nameof(SelectedItem), value))
                    DeletePortCommand.RaiseCanExecuteChanged();
            }
        }

        [ImportingConstructor]
        public PortNumbersDialogViewModel(IUIVisualizerService uiVisualizer) {
            _uiVisualizer = uiVisualizer;

            DeletePortCommand = new DelegateCommand(OnDeletePort, o => SelectedItem != null);
            AddPortRangeCommand = new DelegateCommand(OnAddPortRange);

            View = new PortNumbersDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Must run before UpdateItem, which writes to this rule; ranges are appended to the
        /// existing list without clearing it.
        /// </summary>
        public void Init(FirewallRuleViewModel item) {
            _item = item;
            if (_item.StartEndPort != null)
                _items.AddRange(_item.StartEndPort);

            if (!_items.Any())
                _items.Add(new PortRange(-1, -1));
        }

        private void OnDeletePort(object obj) {
            if (SelectedItem != null)
                _items.Remove(SelectedItem);

            if (!_items.Any())
                _items.Add(new PortRange(-1, -1));
        }

        private void OnAddPortRange(object obj) {
            _uiVisualizer.ShowDialogModel<IPortRangeDialogViewModel>(this, new DialogOptions
            {
                Title = ResHelper<Res>.Get("NewRuleDialog.lblPortNumbers"),
                Click = (o, b) => {
                    // A non-commit button returns true without touching the list; a missing or
                    // invalid view model returns false and nothing is added.
                    if (!b.IsCommit())
                        return true;

                    PortRangeDialogViewModel viewModel = o as PortRangeDialogViewModel;
                    if (viewModel == null || !viewModel.IsValid())
                        return false;

                    // Drops the first entry whose Key is negative, then adds the new range when
                    // the list is empty or its Key is not negative, so the list keeps at least one
                    // entry.
                    PortRange range = _items.FirstOrDefault(p => p.Key < 0);
                    if (range != null)
                        _items.Remove(range);

                    range = viewModel.GetItem();
                    if (!_items.Any() || range.Key >= 0)
                        _items.Add(range);

                    return true;
                }
            });
        }

        public void UpdateItem()
        {
            // Replaces the rule's ranges with a new list of the entries whose Key is not negative;
            // nothing reaches the rule until this runs.
            _item.StartEndPort = _items.Where(item => item.Key >= 0).ToList();
        }
    }

    [Export(typeof(IPortRangeDialogViewModel)),PartCreationPolicy(CreationPolicy.NonShared)]
    public class PortRangeDialogViewModel : ValidationViewModel, IPortRangeDialogViewModel {
        public Control View { get; private set; }

        [Rule(typeof(Res), "NewRuleDialog.InvalidPort")]
        public int SelectedStart { get; set; }

        [Rule(typeof(Res), "NewRuleDialog.InvalidPort")]
        public int SelectedEnd { get; set; }

        public string Start { get; set; }

        public string End { get; set; }

        public bool UsePortEnd
        {
            get { return GetValue<bool>(nameof(UsePortEnd)); }
            set { SetValue(nameof(UsePortEnd), value); }
        }

        /// <summary>
        /// A picked value of 0 or less falls back to parsing the typed text, and unparsable or null
        /// text gives null; for example SelectedStart 0 with Start "8080" yields 8080.
        /// </summary>
        private int? GetStartPort()
        {
            int port;
            if (SelectedStart > 0)
                port = SelectedStart;
            else if (!int.TryParse(Start, out port))
                return null;

            return port;
        }

        private int? GetEndPort()
        {
            int port;
            if (SelectedEnd > 0)
                port = SelectedEnd;
            else if (!int.TryParse(End, out port))
                return null;

            return port;
        }

        public PortRange GetItem()
        {
            // A missing start becomes 0. The end stays null when neither SelectedEnd nor End
            // yields a number, or while UsePortEnd is off.
            return new PortRange(GetStartPort().GetValueOrDefault(), UsePortEnd ? GetEndPort() : null);
        }

        /// <summary>
        /// Runs both property rules; the end rule passes whenever UsePortEnd is off.
        /// </summary>
        public bool IsValid()
        {
            return Validate(nameof(SelectedStart), nameof(SelectedEnd));
        }

        /// <summary>
        /// Number-name pairs shown in the port picker, taken from PortNameConverter.Items.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> PortsCollection => Converters.PortNameConverter.Items;

        public PortRangeDialogViewModel()
        {
            View = new PortRangeDialog();
            View.DataContext = this;

            AddRule(nameof(SelectedStart), new ValidateRule(() =>
            {
                int? port = GetStartPort();
                // Accepts 0 through 65535; a missing or non-numeric start fails.
                return port != null && port <= 65535 && port >= 0;
            }));

            AddRule(nameof(SelectedEnd), new ValidateRule(() =>
            {
                if (!UsePortEnd)
                    return true;

                int? start = GetStartPort();
                int? port = GetEndPort();
                // The end must be a valid port no lower than the start, with a missing start read
                // as 0; for example start 1000 and end 80 fails, while start 80 and end 443
                // passes.
                return port != null && port <= 65535 && port >= 0 && port >= start.GetValueOrDefault();
            }));
        }
    }
}
