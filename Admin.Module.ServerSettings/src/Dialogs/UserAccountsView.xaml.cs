/*
 * Code-behind of the user accounts view, which holds no logic beyond InitializeComponent loading
 * its XAML.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Dialogs
{
    /// <summary>
    /// Interaction logic for UserAccountsView.xaml
    /// </summary>
    public partial class UserAccountsView : UserControl
    {
        public UserAccountsView()
        {
            InitializeComponent();
        }
    }
}
