/*
 * Server update interval control; its elements come from XAML and are created by
 * InitializeComponent in the constructor.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ServerUpdateIntervalDialog.xaml
    /// </summary>
    public partial class ServerUpdateIntervalDialog : UserControl
    {
        public ServerUpdateIntervalDialog()
        {
            InitializeComponent();
        }
    }
}
