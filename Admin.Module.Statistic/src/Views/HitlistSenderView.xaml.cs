/*
 * Code-behind of the per-component detection hit list view. Besides loading its XAML, it handles
 * the print event by sending the view model's chart data through a paginator to a portrait print
 * job. The print job carries the localized view title.
 */
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Views
{
    /// <summary>
    /// The virus detections per detecting component, as a table or a pie chart.
    /// </summary>
    public partial class HitlistSenderView : UserControl
    {
        public HitlistSenderView()
        {
            InitializeComponent();
        }

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            // Printing is silently skipped when the DataContext is not a HitlistSenderViewModel,
            // for example while nothing is bound yet.
            if (DataContext is HitlistSenderViewModel model)
                new PrintHelper(PageOrientation.Portrait, ResHelper<Res>.Get("HitlistSenderView.Title"), new HitlistSenderPaginator(model.ChartData)).Print();
        }
    }
}
