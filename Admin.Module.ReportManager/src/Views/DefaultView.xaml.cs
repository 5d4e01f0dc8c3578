/*
 * Code-behind for the default report view. It passes settings save and load to the grid settings
 * object, and asks the view model to show history for each nested list or grid as it loads. It
 * also hides the context menu outside grid cells.
 */
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.PresentationModels;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Views
{
    public partial class DefaultView : UserControl
    {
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

        private void childGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Passes the loaded control's own DataContext to the command; nothing runs unless the
            // view's DataContext is a DefaultViewModel.
            if (sender is ListBox)
            {
                (DataContext as DefaultViewModel)?.ShowHistoryCommand.Execute((sender as ListBox)?.DataContext);
            }
            else if (sender is RadGridView)
            {
                (DataContext as DefaultViewModel)?.ShowHistoryCommand.Execute((sender as RadGridView)?.DataContext);
            }
        }

        private void radContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var radContextMenu = sender as RadContextMenu;
            // Closes the menu at once when the click did not land on a grid cell, such as a header
            // or an empty area.
            if (radContextMenu.GetClickedElement<GridViewCell>() == null)
            {
                radContextMenu.IsOpen = false;
            }
        }
    }
}
