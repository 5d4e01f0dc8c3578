/*
 * Code-behind for the jobs grid view. It forwards saving and loading of the grid layout to the
 * gridViewSettings element and keeps at most one detail row expanded at a time. While the pointer
 * is over a child grid, it removes the command from the cmd element and puts it back when the
 * pointer leaves.
 */
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.TriggerActions;
using Telerik.Windows.Controls.GridView;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.PresentationModels;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Views
{
    /// <summary>
    /// Interaction logic for DefaultView.xaml
    /// </summary>
    public partial class DefaultView : UserControl
    {
        /// <summary>
        /// Holds the command taken from cmd on the first mouse enter, so that it can be restored on
        /// leave.
        /// </summary>
        private object _tmp;
        public DefaultView()
        {
            InitializeComponent();
        }

        public void SaveSettings()
        {
            gridViewSettings.SaveSettings();
        }

        public void LoadSettings()
        {
            gridViewSettings.LoadSettings();
        }

        private GridViewRow _lastExpandedRow = null;


        /// <summary>
        /// When a different row expands, the row expanded before it is collapsed and the view
        /// model's selected patch items are cleared. Collapsing a row, or expanding the same row
        /// again, changes nothing.
        /// </summary>
        private void jobDetailsOpened(object sender, RowEventArgs e)
        {
            if (((GridViewRow)e.Row).IsExpanded)
            {
                if (_lastExpandedRow != null && (GridViewRow)e.Row != _lastExpandedRow)
                {
                    _lastExpandedRow.IsExpanded = false;

                    var viewModel = DataContext as DefaultViewModel;
                    if (viewModel != null)
                        viewModel.SelectedPatchItems.Clear();
                }
                _lastExpandedRow = (GridViewRow)e.Row;
            }
        }

        private void childGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            // Puts the saved command back on leave. _tmp keeps its value afterwards.
            if (_tmp != null) cmd.SetValue(MapMouseEventToCommand.CommandProperty, _tmp);
        }

        private void childGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Captured only once, so later enters keep and restore the first command that was
            // seen.
            if (_tmp == null)
                _tmp = cmd.GetValue(MapMouseEventToCommand.CommandProperty);

            cmd.SetValue(MapMouseEventToCommand.CommandProperty, null);
        }
    }
}
