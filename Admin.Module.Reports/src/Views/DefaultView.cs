using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views
{
    public partial class DefaultView : UserControl
    {
        /// <summary>
        /// The sub-module list and the region that shows the selected sub-module's view.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
    }
}
