/*
 * Code-behind for the logs view that, on load, applies a one-shot filter request stored in the
 * shared admin settings. For a request to show new logs or new reports, it hides already-read
 * reports. It then pushes the grid filter settings through LogsViewFilterSettings.Update and
 * refreshes the view model.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Views
{
    public partial class LogsView
    {
        public LogsView()
        {
            this.InitializeComponent();
            this.Loaded += this.DefaultView_Loaded;
        }

        private void DefaultView_Loaded(object sender, RoutedEventArgs e)
        {
            var adminSettings = CompositionResolver.Instance.Resolve<IAdminSettings>();
            ApplyFilters(adminSettings, adminSettings.NotificationBarRequestType);
            // Clearing the request after applying it makes it one-shot: a later Loaded event sees
            // null and leaves the filters alone.
            adminSettings.NotificationBarRequestType = null;
        }

        public void ApplyFilters(IAdminSettings adminSettings, NotificationBarRequestType? t)
        {
            if (t != null)
            {
                if (t.Value == NotificationBarRequestType.ShowNewLogs || t.Value == NotificationBarRequestType.ShowNewReports)
                {
                    var vm = this.DataContext as LogsViewModel;
                    vm.SetHideReadReport();
                    LogsViewFilterSettings.Update(adminSettings, this.gridViewSettings, vm);
                    vm.RefreshCommand.Execute(null);
                }
            }
        }
    }
}
