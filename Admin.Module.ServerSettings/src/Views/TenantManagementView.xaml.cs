/*
 * Code-behind for the tenant management view, which does nothing beyond InitializeComponent
 * building its XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for TenantManagementView.xaml
    /// </summary>
    public partial class TenantManagementView : UserControl
    {
        public TenantManagementView()
        {
            InitializeComponent();
        }
    }
}
