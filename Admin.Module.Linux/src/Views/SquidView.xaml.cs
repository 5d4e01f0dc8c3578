using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views
{
    /// <summary>
    /// Interaction logic for SquidView.xaml
    /// </summary>
    public partial class SquidView : UserControl
    {
        public SquidView()
        {
            InitializeComponent();
        }
    }
}
