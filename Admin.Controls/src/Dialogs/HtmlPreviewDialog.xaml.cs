/*
 * HTML preview control defined in XAML; the constructor loads that markup, and the class adds no
 * behavior of its own.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for HtmlPreviewDialog.xaml
    /// </summary>
    public partial class HtmlPreviewDialog : UserControl
    {
        public HtmlPreviewDialog()
        {
            InitializeComponent();
        }
    }
}
