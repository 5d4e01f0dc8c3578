/*
 * File and folder selector control; the code-behind only calls InitializeComponent, so the
 * elements and bindings defined in XAML get created.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for FileFolderSelectorDialog.xaml
    /// </summary>
    public partial class FileFolderSelectorDialog : UserControl
    {
        public FileFolderSelectorDialog()
        {
            InitializeComponent();
        }
    }
}
