/*
 * Code-behind for the client internet update dialog, which just loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs
{
    public partial class ClientInternetUpdateDialog : UserControl
    {
        public ClientInternetUpdateDialog()
        {
            InitializeComponent();
        }
    }
}
