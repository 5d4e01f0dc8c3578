/*
 * Code-behind for the software inventory screen, which holds Telerik grid controls. It gives the
 * main grid Lv to the view model whenever the data context becomes an ISoftwareInventoryViewModel,
 * presets a default filter when no saved grid settings exist, and keeps a selection in only one
 * grid at a time by clearing the others.
 */
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views
{
  public partial class SoftwareInventoryView : UserControl
  {
    /// <summary>
    /// Re-entrancy guard: clearing SelectedItems on the other grids raises SelectionChanged again,
    /// and this flag makes those nested calls return at once.
    /// </summary>
    private bool _changingSelection;

    public SoftwareInventoryView()
    {
      InitializeComponent();

      var adminSettings = CompositionResolver.Instance.Resolve<IAdminSettings>();
      // The default filter applies only when there are no stored settings under
      // "SoftwareInventory.GridSettings"; otherwise the saved settings decide. It preselects the
      // localized "Yes" value in the InstalledString column filter.
      if (adminSettings.GridSettings == null || !adminSettings.GridSettings.ContainsKey("SoftwareInventory.GridSettings"))
      {
        Lv.Columns["InstalledString"].ColumnFilterDescriptor.DistinctFilter.AddDistinctValue(Dalnolio.AntiVirus.Business.Admin.Controls.Helpers.ResHelper<Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res>.Get("Common.Yes"));
      }

      DataContextChanged += SoftwareInventoryView_DataContextChanged;
    }

    private void SoftwareInventoryView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      var viewModel = DataContext as ISoftwareInventoryViewModel;
      if (viewModel != null)
      {
        viewModel.SetGridView(Lv);
      }
    }

    private void SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
    {
      if (_changingSelection)
      {
        return;
      }

      _changingSelection = true;
      // Every GridViewDataControl below this view, except the one that raised the event, loses its
      // selection.
      foreach (var dc in this.ChildrenOfType<GridViewDataControl>().Where(dc => dc != e.OriginalSource))
      {
        dc.SelectedItems.Clear();
      }
      _changingSelection = false;
    }
  }
}
