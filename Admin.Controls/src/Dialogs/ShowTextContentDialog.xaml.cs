/*
 * Text content control defined in XAML; the code-behind does nothing except call
 * InitializeComponent when it is constructed.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ShowTextContentDialog.xaml
    /// </summary>
    public partial class ShowTextContentDialog : UserControl
    {
        public ShowTextContentDialog()
        {
            InitializeComponent();
        }
    }
}
