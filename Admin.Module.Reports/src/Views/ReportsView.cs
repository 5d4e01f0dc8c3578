/*
 * Code-behind for the reports grid. On Loaded it reads a pending notification-bar request from the
 * admin settings and applies the matching filters. It then clears the request so it is applied
 * only once. ApplyFilters acts only for six request types: it hides read reports, updates the grid
 * filters through ReportsViewFilterSettings, and refreshes the view model. SaveSettings and
 * LoadSettings delegate to the grid settings control.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views
{
    public partial class ReportsView
    {
        public ReportsView()
        {
            InitializeComponent();
            Loaded += DefaultView_Loaded;

        }

        void DefaultView_Loaded(object sender, RoutedEventArgs e)
        {
            IAdminSettings settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
            ApplyFilters(settings, settings.NotificationBarRequestType);
            // Clearing the request stops a later Loaded event from applying the same filters
            // again.
            settings.NotificationBarRequestType = null;
        }

        public void ApplyFilters(IAdminSettings adminSettings, NotificationBarRequestType? t)
        {
            // && binds tighter than ||, so the method returns when t is null or is none of the six
            // listed types.
            if(t==null || t != NotificationBarRequestType.Malware
            && t != NotificationBarRequestType.Pup
            && t != NotificationBarRequestType.Suspicion
            && t != NotificationBarRequestType.Impassable
            && t != NotificationBarRequestType.Exploit
            && t != NotificationBarRequestType.MoreSuspition) return;

           // Assumes the DataContext is a ReportsViewModel.
           var vm=DataContext as ReportsViewModel; vm.SetHideReadReport();

            ReportsViewFilterSettings.Update(adminSettings, gridViewSettings, t.Value,
                vm);
            // Refreshing last makes the view reload with the filters just applied.
            vm.RefreshViewCommand.Execute(null);
        }
        public void SaveSettings()
        {
            gridViewSettings.SaveSettings();
        }

        public void LoadSettings()
        {
            gridViewSettings.LoadSettings();
        }
    }
}
