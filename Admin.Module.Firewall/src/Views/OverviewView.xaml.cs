using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views
{
    /// <summary>
    /// Interaktionslogik für OverviewView.xaml
    /// </summary>
    public partial class OverviewView : UserControl
    {

        /// <summary>
        /// The firewall settings and profiles of the selected clients, bound to OverviewViewModel.
        /// </summary>
        public OverviewView()
        {
            InitializeComponent();
        }

    }
}
