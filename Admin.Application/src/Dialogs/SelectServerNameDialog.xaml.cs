/*
 * Code-behind of the server-name picker control; the XAML does all the work, and the constructor
 * only loads it.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Dialogs
{
    /// <summary>
    /// Interaction logic for SelectServerNameDialog.xaml
    /// </summary>
    public partial class SelectServerNameDialog : UserControl
    {
        public SelectServerNameDialog()
        {
            InitializeComponent();
        }
    }
}
