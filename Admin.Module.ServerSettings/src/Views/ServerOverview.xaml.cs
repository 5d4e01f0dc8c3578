using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for ServerOverview.xaml
    /// </summary>
    public partial class ServerOverview : UserControl
    {
        public ServerOverview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the default filters of a notification-bar request into the grid.
        /// </summary>
        public void ApplyFilters(IAdminSettings settings, NotificationBarRequestType t)
        {
            ServerOverviewViewFilterSettings.Update(settings, gridViewSettings, t, DataContext as ServerOverviewViewModel);
        }
    }
}
