/*
 * Code-behind of the patch overview grid. When no saved grid settings exist under
 * Patching.Overview, the constructor preselects default distinct filter values on three columns.
 * On load it applies a pending notification-bar request through ApplyFilters and then clears it.
 * Only a RequestPatchesStates request changes the filters.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Views
{
	/// <summary>
	/// Interaction logic for Overview.xaml
	/// </summary>
	public partial class Overview : UserControl
	{
		public Overview()
		{
			InitializeComponent();
			this.Loaded += DefaultView_Loaded;
			IAdminSettings settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
			// Defaults are seeded only when GridSettings is null or has no Patching.Overview
			// entry; once that entry exists, this block is skipped.
			if (settings.GridSettings == null || !settings.GridSettings.ContainsKey("Patching.Overview"))
			{
				// Each column is looked up by name and skipped if absent, so a missing column does
				// not stop construction.
				var column = lv.Columns["IsBlacklistedString"];
				if (column != null)
					column.ColumnFilterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.No"));

				column = lv.Columns["PatchTypeString"];
				if (column != null)
					column.ColumnFilterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Patch"));

				// Three state values are preselected together on this column, unlike the single
				// values on the other two columns.
				column = lv.Columns["StateString"];
				if (column != null)
				{
					var filterDescriptor = column.ColumnFilterDescriptor;

					filterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Installed"));
					filterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.NotInstalled"));
					filterDescriptor.DistinctFilter.AddDistinctValue(Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Detecting"));
				}
			}
		}

		void DefaultView_Loaded(object sender, RoutedEventArgs e)
		{
			IAdminSettings settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
			ApplyFilters(settings.NotificationBarRequestType);
			// Clearing the request after use keeps a later load of this view from applying the
			// same filters again.
			settings.NotificationBarRequestType = null;
		}

		public void ApplyFilters(NotificationBarRequestType? requestType)
		{
			// Null or any request type other than RequestPatchesStates leaves the grid unchanged.
			if (requestType.HasValue && requestType.Value == NotificationBarRequestType.RequestPatchesStates)
			{
				IAdminSettings settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
				// GridSettings may still be null on first use, so an empty dictionary is created
				// before GridFilterSettings receives the settings object.
				if (settings.GridSettings == null)
					settings.GridSettings = new Dictionary<string, GridViewSettings>();

				GridFilterSettings fSettings = new GridFilterSettings(settings, this.gridViewSettings.SettingsName);

				// Together these four entries select not-installed, high-criticality,
				// non-blacklisted entries of type Patch.
				fSettings.Add("StateString", Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.NotInstalled"));
				fSettings.Add("PatchTypeString", Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.Patch"));
				fSettings.Add("IsBlacklistedString", Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.No"));
				fSettings.Add("CriticalityString", Controls.Helpers.ResHelper<Controls.Resources.Res>.Get("Common.High"));

				// The filters take effect only through this call; the Add calls above only build
				// them.
				this.gridViewSettings.LoadSettings(fSettings.GridSettings, null);
			}
		}
	}

}
