using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for DefaultView.xaml
    /// </summary>
    public partial class DefaultView : UserControl
    {
        public DefaultView()
        {
            // Loads DefaultView.xaml, which holds only an empty Grid.
            InitializeComponent();
        }
    }
}
