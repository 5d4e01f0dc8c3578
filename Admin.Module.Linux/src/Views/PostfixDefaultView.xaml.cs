/*
 * Code-behind of a user control whose constructor only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views
{
    /// <summary>
    /// Interaction logic for PostfixDefaultView.xaml
    /// </summary>
    public partial class PostfixDefaultView : UserControl
    {
        public PostfixDefaultView()
        {
            InitializeComponent();
        }
    }
}
