using System.Windows.Controls;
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
