/*
 * Holds one chart series of release-date points for a priority and blacklist flag, and builds its
 * localized legend text from those two values.
 */
using System.Collections.ObjectModel;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching
{
	public class ReleaseDateSeries
	{
		private ObservableCollection<Controls.DateChartItem> _data;

		public bool Blacklisted { get; set; }

		public Criticality Priority { get; set; }

		/// <summary>
		/// The setter raises no change notification, so a binding sees a replaced collection only
		/// when it reads the property again; changes inside the collection still notify.
		/// </summary>
		public ObservableCollection<Controls.DateChartItem> Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public string LegendName
		{
			get
			{
				// Both properties pick the key. For example, High and not blacklisted reads
				// Common.High from the shared control resources, while High and blacklisted reads
				// PatchesView.HighBlacklisted from this module's resources. Any other priority
				// gives Common.Unknown whatever Blacklisted is.
				switch (Priority)
				{
					case Criticality.High:
						if (!Blacklisted)
							return Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.High");
						return Controls.Helpers.ResHelper<Resources.Res>.Get("PatchesView.HighBlacklisted");
					case Criticality.Low:
						if (!Blacklisted)
							return Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Low");
						return Controls.Helpers.ResHelper<Resources.Res>.Get("PatchesView.LowBlacklisted");
					case Criticality.Normal:
						if (!Blacklisted)
							return Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Normal");
						return Controls.Helpers.ResHelper<Resources.Res>.Get("PatchesView.NormalBlacklisted");
					default:
						return Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Unknown");
				}
			}
		}
	}
}
