/*
 * Code-behind of the patch list with its release-date bar chart. The constructor seeds default
 * distinct filters on two columns when no saved settings exist under Patching.PatchesView.
 * Hyperlinks open http and https addresses with the system's default handler. Legend checkboxes
 * switch a series between the normal and disabled point styles. The tick interval of the
 * release-date axis follows the last known item count and the chart's width.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views
{
	/// <summary>
	/// Interaction logic for PatchesView.xaml
	/// </summary>
	public partial class PatchesView : UserControl
	{
		/// <summary>
		/// Last item count passed to UpdateChartInterval, kept so a size change can recompute the
		/// interval without a new count.
		/// </summary>
		private int _itemsCount;

		public PatchesView()
		{
			InitializeComponent();

			IAdminSettings settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
			if (settings.GridSettings == null || !settings.GridSettings.ContainsKey("Patching.PatchesView"))
			{
				var column = lv.Columns["BlacklistedString"];
				if (column != null)
					column.ColumnFilterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.No"));

				column = lv.Columns["PatchTypeString"];
				if (column != null)
					column.ColumnFilterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Patch"));
			}
		}

		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			try
			{
				// Only http and https links are started; other schemes are ignored, and any
				// failure while starting the process is swallowed by the empty catch.
				if (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps)
				{
					System.Diagnostics.ProcessStartInfo sInfo = new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri);
					// The using block disposes the returned Process object at once; this does not
					// stop the started program.
					using (System.Diagnostics.Process.Start(sInfo))
					{
					}
				}
			}
			catch
			{
			}
		}

		public void UpdateChartInterval(int? itemsCount = null)
		{
			if (itemsCount.HasValue)
				this._itemsCount = itemsCount.Value;

			// Allows one tick label per 120 pixels of width. For example, 50 items at width 600
			// give 5 slots and an interval of 10, while 3 items give 0, raised to 1. A zero count
			// or a width under 120 leaves the interval unchanged and avoids dividing by zero.
			if (_itemsCount != 0 && (int) (FluidContentControl.ActualWidth/120) > 0)
				this.ReleaseDateAxis.MajorTickInterval = Math.Max(1, _itemsCount/(int) (FluidContentControl.ActualWidth/120));
		}

		private void ReleaseTile_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateChartInterval();
		}

		private void CheckBox_Checked(object sender, RoutedEventArgs e)
		{
			var elem = sender as CheckBox;
			if (elem != null)
			{
				var legenditem = elem.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
				if (legenditem != null)
				{
					var series = legenditem.Presenter as Telerik.Windows.Controls.ChartView.BarSeries;
					if (series != null)
						series.DefaultVisualStyle = this.Resources["ReleasePointStyle"] as Style;
				}
			}
		}

		private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			var elem = sender as CheckBox;
			if (elem != null)
			{
				var legenditem = elem.DataContext as Telerik.Windows.Controls.Legend.LegendItem;
				if (legenditem != null)
				{
					var series = legenditem.Presenter as Telerik.Windows.Controls.ChartView.BarSeries;
					if (series != null)
						series.DefaultVisualStyle = this.Resources["ReleasePointStyleDisabled"] as Style;
				}
			}
		}

		private void ReleaseChart_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Marking the wheel event handled stops it from routing further up from the chart.
			e.Handled = true;
		}
	}
}
