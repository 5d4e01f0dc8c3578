using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Views
{
    /// <summary>
    /// Interaction logic for WebView.xaml
    /// </summary>
    public partial class WebView : UserControl
    {
        public WebView()
        {
            // Named controls from WebView.xaml stay null until this call runs.
            InitializeComponent();
        }
    }
}
