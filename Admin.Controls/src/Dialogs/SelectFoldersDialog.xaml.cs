/*
 * Folder selection control built from XAML; the constructor's InitializeComponent call is its only
 * code.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectFoldersDialog.xaml
    /// </summary>
    public partial class SelectFoldersDialog : UserControl
    {
        public SelectFoldersDialog()
        {
            InitializeComponent();
        }
    }
}
