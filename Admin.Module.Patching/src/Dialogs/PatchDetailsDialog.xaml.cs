/*
 * Code-behind of the patch details dialog; the constructor just loads the XAML layout and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Dialogs
{
    /// <summary>
    /// Interaction logic for PatchDetailsDialog.xaml
    /// </summary>
    public partial class PatchDetailsDialog : UserControl
    {
        public PatchDetailsDialog()
        {
            InitializeComponent();
        }
    }
}
