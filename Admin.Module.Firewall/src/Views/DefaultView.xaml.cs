using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views
{
    /// <summary>
    /// Interaktionslogik für DefaultView.xaml
    /// </summary>
    public partial class DefaultView : UserControl
    {
        /// <summary>
        /// The list of firewall pages above the region that FirewallViewController fills.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
    }
}
