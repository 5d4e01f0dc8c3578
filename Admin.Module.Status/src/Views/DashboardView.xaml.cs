/*
 * Code-behind for the dashboard that passes chart selections to DashboardViewModel and restyles
 * bar series when their legend checkboxes change. The checkbox handlers swap a series'
 * DefaultVisualStyle between this view's BarStyle and DisabledBarStyle resources.
 */
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.PresentationModels;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.Legend;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.Views
{
    public partial class DashboardView : UserControl
    {
        public DashboardView()
        {
            InitializeComponent();
        }

        private void ChartSelectionBehavior_SelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            // Events that only remove points are ignored. When several points are added, only the
            // first is passed on, and its data item must be a ClientStateItem.
            if (e.AddedPoints != null && e.AddedPoints.Count > 0)
            {
                // Nothing happens unless the DataContext is a DashboardViewModel.
                var model = this.DataContext as DashboardViewModel;
                if (model != null)
                {
                    model.OnSelectionChanged((ClientStateItem)e.AddedPoints[0].DataItem);
                }
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var chck = sender as CheckBox;
            if (chck != null)
            {
                // The checkbox sits inside a legend item whose Presenter is the series it stands
                // for. Series that are not BarSeries are left unchanged.
                var li = chck.DataContext as LegendItem;
                if (li != null)
                {
                    var barSeries = li.Presenter as BarSeries;
                    if (barSeries != null)
                    {
                        barSeries.DefaultVisualStyle = (this.Resources["BarStyle"] as Style);
                    }
                }
            }
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var chck = sender as CheckBox;
            if (chck != null)
            {
                var li = chck.DataContext as LegendItem;
                if (li != null)
                {
                    var barSeries = li.Presenter as BarSeries;
                    if (barSeries != null)
                    {
                        // Unchecking gives the series the DisabledBarStyle resource. If that
                        // resource is not a Style, the style becomes null.
                        barSeries.DefaultVisualStyle = (this.Resources["DisabledBarStyle"] as Style);
                    }
                }
            }
        }
    }
}
