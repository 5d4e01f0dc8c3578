using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Telerik.Windows.Controls.Docking;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Views
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl
    {
        public MainView()
        {
            InitializeComponent();
            // The notification bar starts as the View menu's check mark shows it, and the menu
            // shows or hides it.
            notificationBarPane.IsHidden = CompositionResolver.Instance.Resolve<IAdminSettings>().NotificationBarHidden == true;
            CompositionResolver.Instance.Resolve<IMessenger>().Subscribe<ShowPaneEvent>(ShowPane);
        }

        public void ShowPane(ShowPaneEvent e)
        {
            if (e.Pane != PaneType.NotificationBar)
                return;

            notificationBarPane.IsHidden = !e.Show;
            CompositionResolver.Instance.Resolve<IAdminSettings>().NotificationBarHidden = !e.Show;
        }

        /// <summary>
        ///     Hides the center arrow (can not be deactivated with FloatingGroupBehavior)
        /// </summary>
        private void docking_PreviewShowCompass(object sender, PreviewShowCompassEventArgs e)
        {
            // Applied every time the compass appears, so dragged panes can still dock to the sides
            // but never into the centre.
            e.Compass.IsCenterIndicatorVisible = false;
        }
    }
}
