/*
 * Code-behind for the updates module view; it only loads the XAML layout through
 * InitializeComponent.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class UpdatesModuleView : UserControl
    {
        public UpdatesModuleView()
        {
            this.InitializeComponent();
        }
    }
}
