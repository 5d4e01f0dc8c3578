/*
 * Code-behind that only loads the license count dialog's layout from XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for LicenseCountDialog.xaml
    /// </summary>
    public partial class LicenseCountDialog : UserControl
    {
        public LicenseCountDialog()
        {
            InitializeComponent();
        }
    }
}
