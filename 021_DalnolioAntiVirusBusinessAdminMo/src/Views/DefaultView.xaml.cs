using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views
{
    /// <summary>
    /// Interaktionslogik für DefaultView.xaml
    /// </summary>
    public partial class DefaultView : UserControl
    {
        /// <summary>
        /// Only loads the XAML, which declares no child content.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
    }
}
