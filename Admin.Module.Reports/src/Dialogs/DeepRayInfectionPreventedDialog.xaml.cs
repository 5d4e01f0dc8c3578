/*
 * Code-behind of this details dialog; its constructor does nothing but load the XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class DeepRayInfectionPreventedDialog : UserControl
    {
        public DeepRayInfectionPreventedDialog()
        {
            InitializeComponent();
        }
    }
}
