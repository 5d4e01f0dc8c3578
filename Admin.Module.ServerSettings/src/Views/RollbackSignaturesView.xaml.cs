/*
 * Code-behind for the rollback signatures view, which just runs InitializeComponent to load its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Views
{
    /// <summary>
    /// Interaction logic for RollbackSignaturesView.xaml
    /// </summary>
    public partial class RollbackSignaturesView : UserControl
    {
        public RollbackSignaturesView()
        {
            InitializeComponent();
        }
    }
}
