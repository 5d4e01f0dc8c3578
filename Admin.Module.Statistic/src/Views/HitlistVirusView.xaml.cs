/*
 * Code-behind of the most-detected-viruses view. On top of loading its XAML, it prints the bound
 * view model's chart data in portrait through its own paginator, under the localized title.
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
    /// The most often detected viruses, as a table or a bar chart.
    /// </summary>
    public partial class HitlistVirusView : UserControl
    {
        public HitlistVirusView()
        {
            InitializeComponent();
        }

        private void OnPrint(object sender, RoutedEventArgs e)
        {
            // Nothing is printed unless the DataContext is a HitlistVirusViewModel, so a print
            // request before binding does nothing.
            if (DataContext is HitlistVirusViewModel model)
                new PrintHelper(PageOrientation.Portrait, ResHelper<Res>.Get("HitlistVirusView.Title"), new HitlistVirusPaginator(model.ChartData)).Print();
        }
    }
}
