/*
 * Code-behind of the comment dialog; the constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs
{
    public partial class EditCommentDialog : UserControl
    {
        public EditCommentDialog()
        {
            InitializeComponent();
        }
    }
}
