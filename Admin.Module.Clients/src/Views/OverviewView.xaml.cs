/*
 * Code-behind for the clients overview. It hands its grid to the overview view model when the data
 * context changes, and on load applies a one-shot filter request left in the admin settings by the
 * notification bar. ApplyFilters acts only on obsolete-client and old-signature requests, updating
 * the grid filters and then refreshing the view model's data. SaveSettings and LoadSettings pass
 * through to the grid settings object.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Views
{
  public partial class OverviewView : UserControl
  {
    public OverviewView()
    {
      InitializeComponent();
      Loaded += DefaultView_Loaded;
      DataContextChanged += OverviewView_DataContextChanged;
    }

    private void OverviewView_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
    {
      var viewModel = DataContext as IOverviewViewModel;
      if (viewModel != null)
      {
        viewModel.SetGridView(Lv);
      }
    }

    private void DefaultView_Loaded(object sender, RoutedEventArgs e)
    {
      var adminSettings = CompositionResolver.Instance.Resolve<IAdminSettings>();
      ApplyFilters(adminSettings, adminSettings.NotificationBarRequestType);
      // Clearing the request after applying it makes it one-shot, so a later Loaded event, such as
      // when the view is shown again, does not reapply it.
      adminSettings.NotificationBarRequestType = null;
    }

    public void ApplyFilters(IAdminSettings adminSettings, NotificationBarRequestType? requestType)
    {
      if (requestType.HasValue &&
          (requestType.Value == NotificationBarRequestType.ObsoleteClients
           || requestType.Value == NotificationBarRequestType.OldSignatures))
      {
        // Casts to the concrete OverviewViewModel; with any other data context vm is null, Update
        // still receives null, and no refresh runs.
        var vm = DataContext as OverviewViewModel;
        ClientsViewFilterSettings.Update(adminSettings, GridViewSettings, requestType.Value, vm);
        vm?.RefreshCommand.Execute(null);
      }
    }

    public void SaveSettings()
    {
      GridViewSettings.SaveSettings();
    }

    public void LoadSettings()
    {
      GridViewSettings.LoadSettings();
    }
  }
}
