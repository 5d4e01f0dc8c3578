/*
 * Code-behind for a print dialog view: the constructor only loads the content defined in its XAML
 * through InitializeComponent.
 */
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintClientsDialog.xaml
    /// </summary>
    public partial class PrintClientsDialog : UserControl
    {
        public PrintClientsDialog()
        {
            InitializeComponent();
        }
    }
}
