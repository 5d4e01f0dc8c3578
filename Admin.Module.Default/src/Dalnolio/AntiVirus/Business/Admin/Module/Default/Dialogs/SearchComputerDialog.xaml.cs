using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Dialogs
{
    /// <summary>
    /// The address range to search and the computers found in it.
    /// </summary>
    public partial class SearchComputerDialog : UserControl
    {
        public SearchComputerDialog()
        {
            InitializeComponent();
        }
    }
}
