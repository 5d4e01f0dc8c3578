using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for EMailView.xaml
    /// </summary>
    public partial class EMailView : UserControl
    {
        public EMailView()
        {
            // Named controls from EMailView.xaml stay null until this call runs.
            InitializeComponent();
        }
    }
}
