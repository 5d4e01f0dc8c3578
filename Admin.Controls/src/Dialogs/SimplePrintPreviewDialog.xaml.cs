/*
 * Print preview control built from XAML; its constructor only calls InitializeComponent to create
 * the elements of the markup.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for SimplePrintPreviewDialog.xaml
    /// </summary>
    public partial class SimplePrintPreviewDialog : UserControl
    {
        public SimplePrintPreviewDialog()
        {
            InitializeComponent();
        }
    }
}
