/*
 * Code-behind of the list item dialog. Its constructor only builds the control's elements from the
 * XAML layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Views
{
    /// <summary>
    /// Interaction logic for SquidBlacklistItemDialog.xaml
    /// </summary>
    public partial class SquidBlacklistItemDialog : UserControl
    {
        public SquidBlacklistItemDialog()
        {
            InitializeComponent();
        }
    }
}
