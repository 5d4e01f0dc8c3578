/*
 * AD group selection control; all layout comes from XAML, which the constructor loads through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectAdGroupDialog.xaml
    /// </summary>
    public partial class SelectAdGroupDialog : UserControl
    {
        public SelectAdGroupDialog()
        {
            InitializeComponent();
        }
    }
}
