using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views
{
    /// <summary>
    /// The clients with the most virus detections, as a table or a bar chart.
    /// </summary>
    public partial class HitlistClientsView : UserControl
    {
        public HitlistClientsView()
        {
            InitializeComponent();
        }
    }
}
