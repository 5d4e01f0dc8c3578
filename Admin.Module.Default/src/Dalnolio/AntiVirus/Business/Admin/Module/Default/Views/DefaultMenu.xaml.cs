using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Views
{
    /// <summary>
    /// The main menu; each entry is a MenuItemModel of the view model's Items.
    /// </summary>
    public partial class DefaultMenu : UserControl
    {
        public DefaultMenu()
        {
            InitializeComponent();
        }
    }
}
