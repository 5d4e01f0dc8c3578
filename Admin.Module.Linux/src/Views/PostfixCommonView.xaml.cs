/*
 * Code-behind with no logic of its own; the constructor only loads the view's XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views
{
    /// <summary>
    /// Interaction logic for PostfixCommonView.xaml
    /// </summary>
    public partial class PostfixCommonView : UserControl
    {
        public PostfixCommonView()
        {
            InitializeComponent();
        }
    }
}
