/*
 * Checks that GridFilterSettings starts from a private copy of the saved grid layout for a key,
 * with the copy's filter list emptied. It also checks that Add keeps one filter entry per column,
 * replacing an earlier entry for that column and keeping its position.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Controls
{
    public class GridFilterSettingsTests
    {
        [Fact]
        public void StartsFromACopyOfTheSavedLayoutWithoutItsFilters()
        {
            var saved = new GridViewSettings
            {
                FrozenColumnCount = 2,
                FilterSettings = new List<FilterSetting> { new FilterSetting { ColumnUniqueName = "Old" } }
            };
            var settings = new AdminSettings { GridSettings = new Dictionary<string, GridViewSettings> { ["Logs"] = saved } };

            var filter = new GridFilterSettings(settings, "Logs");

            // The saved layout is copied, not shared: FrozenColumnCount 2 carries over, the copy
            // starts with no filters, and the saved layout still holds its one filter.
            Assert.NotSame(saved, filter.GridSettings);
            Assert.Equal(2, filter.GridSettings.FrozenColumnCount);
            Assert.Empty(filter.GridSettings.FilterSettings);
            Assert.Single(saved.FilterSettings);
        }

        [Fact]
        public void AddSetsTheDistinctValuesOfOneColumnAndReplacesAnEarlierOne()
        {
            // A key with no saved layout still gives GridSettings with a filter list that Add can
            // fill.
            var filter = new GridFilterSettings(new AdminSettings(), "Unknown");

            filter.Add("State", "A");
            filter.Add("State", "B", "C");
            filter.Add("Type", "X");

            // Three calls on two columns leave two entries. The second "State" call replaces the
            // first in place at index 0 with B and C only, and "Type" follows at index 1.
            Assert.Equal(2, filter.GridSettings.FilterSettings.Count);
            Assert.Equal("State", filter.GridSettings.FilterSettings[0].ColumnUniqueName);
            Assert.Equal(new object[] { "B", "C" }, filter.GridSettings.FilterSettings[0].SelectedDistinctValues);
            Assert.Equal(new object[] { "X" }, filter.GridSettings.FilterSettings[1].SelectedDistinctValues);
        }
    }
}
