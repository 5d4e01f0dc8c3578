/*
 * Hosts the rule sets grid gv; ResizeColumnWidths sets every column to Auto width and calls
 * UpdateLayout so the grid remeasures at once to its current content.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Views
{
    /// <summary>
    /// Interaktionslogik für RuleSetsView.xaml
    /// </summary>
    public partial class RuleSetsView : UserControl
    {
        public RuleSetsView()
        {
            InitializeComponent();
        }

        public void ResizeColumnWidths()
        {
            foreach (var item in gv.Columns)
            {
                item.Width = new GridViewLength(1, GridViewLengthUnitType.Auto);
            }

            gv.UpdateLayout();
        }
    }
}
