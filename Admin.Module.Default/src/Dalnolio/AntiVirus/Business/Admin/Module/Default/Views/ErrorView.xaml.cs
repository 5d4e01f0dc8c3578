using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Views
{
    /// <summary>
    /// Shows the error text of a module that could not be shown.
    /// </summary>
    public partial class ErrorView : UserControl
    {
        public ErrorView()
        {
            InitializeComponent();
        }
    }
}
