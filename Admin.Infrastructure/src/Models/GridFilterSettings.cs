using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// Builds a grid layout with preset column filters, starting from the layout saved under a
    /// settings name. Each Add replaces the filter of one column by a distinct-values filter; the
    /// result in GridSettings is then loaded into the grid (RadGridViewSettings.LoadSettings).
    /// </summary>
    public sealed class GridFilterSettings
    {
        public GridFilterSettings(IAdminSettings settings, string settingsName)
        {
            GridViewSettings saved = null;
            if (settings?.GridSettings != null && !string.IsNullOrEmpty(settingsName))
                settings.GridSettings.TryGetValue(settingsName, out saved);

            // The saved layout is copied, so the preset filters reach the stored settings only
            // when the grid saves them after loading.
            GridSettings = saved?.DeepClone() ?? new GridViewSettings();
            // The preset filters replace all saved ones, so only the requested rows show.
            GridSettings.FilterSettings = new List<FilterSetting>();
        }

        public GridViewSettings GridSettings { get; }

        /// <summary>
        /// Shows only the rows whose column value is one of the given values.
        /// </summary>
        public void Add(string columnUniqueName, params string[] values)
        {
            GridSettings.FilterSettings.RemoveAll(f => f.ColumnUniqueName == columnUniqueName);
            GridSettings.FilterSettings.Add(new FilterSetting
            {
                ColumnUniqueName = columnUniqueName,
                SelectedDistinctValues = (values ?? new string[0]).Cast<object>().ToList()
            });
        }
    }
}
