using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Views
{
    /// <summary>
    /// The counters of the connected servers; a counter opens the module that lists its entries.
    /// </summary>
    public partial class NotificationBar : UserControl
    {
        public NotificationBar()
        {
            InitializeComponent();
        }
    }
}
