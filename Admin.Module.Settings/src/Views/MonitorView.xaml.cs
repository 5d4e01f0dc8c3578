using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for MonitorView.xaml
    /// </summary>
    public partial class MonitorView : UserControl
    {
        public MonitorView()
        {
            // Named controls from MonitorView.xaml stay null until this call runs.
            InitializeComponent();
        }
    }
}
