using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views
{
    /// <summary>
    /// Interaktionslogik für OverviewView.xaml
    /// </summary>
    public partial class OverviewView : UserControl
    {

        /// <summary>
        /// Only loads the XAML, which declares no child content.
        /// </summary>
        public OverviewView()
        {
            InitializeComponent();
        }

    }
}
