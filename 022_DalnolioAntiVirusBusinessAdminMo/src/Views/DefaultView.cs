using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views
{
    public partial class DefaultView : UserControl
    {
        /// <summary>
        /// Placeholder view whose XAML holds only an empty grid.
        /// </summary>
        public DefaultView()
        {
            InitializeComponent();
        }
    }
}
