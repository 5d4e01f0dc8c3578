/*
 * Code-behind for the hardware inventory screen that hands its grid Lv to the view model each time
 * the data context becomes an IHardwareInventoryViewModel.
 */
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views
{
  public partial class HardwareInventoryView : UserControl
  {
    public HardwareInventoryView()
    {
      InitializeComponent();
      DataContextChanged += HardwareInventoryView_DataContextChanged;
    }

    private void HardwareInventoryView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      var viewModel = DataContext as IHardwareInventoryViewModel;
      // Other or null data contexts are ignored, leaving the grid with whichever view model last
      // received it.
      if (viewModel != null)
      {
        viewModel.SetGridView(Lv);
      }
    }
  }
}
