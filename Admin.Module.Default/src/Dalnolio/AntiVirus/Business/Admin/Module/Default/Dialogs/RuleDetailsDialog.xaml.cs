using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.ViewModels;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// A move rule and the group tree of its server. Expanding a node loads its children; a
    /// double click on a group adds its name to the rule's group pattern.
    /// </summary>
    public partial class RuleDetailsDialog : UserControl
    {
        public RuleDetailsDialog()
        {
            InitializeComponent();
            tree.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
        }

        private RuleDetailsDialogViewModel ViewModel => DataContext as RuleDetailsDialogViewModel;

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            ViewModel?.LoadCommand.Execute(new MapEventArgs { EventArgs = e, Sender = tree });
        }

        private void OnTreeDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var container = (e.OriginalSource as DependencyObject)?.ParentOfType<TreeViewItem>();
            if (container == null) return;
            ViewModel?.AddCommand.Execute(new MapEventArgs
            {
                EventArgs = new RoutedEventArgs(Control.MouseDoubleClickEvent, container),
                Sender = tree
            });
        }
    }
}
