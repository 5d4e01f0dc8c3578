/*
 * Stores one grid column's filter so it can be compared with a stored copy and cloned before
 * editing. Its equality reuses the list comparison of GridViewSettings.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// The saved filter of one grid column: up to two field filters and the chosen distinct values.
    /// </summary>
    public sealed class FilterSetting : IDeepCloneable<FilterSetting>
    {
        public string ColumnUniqueName { get; set; }

        public FilterCompositionLogicalOperator LogicalOperator { get; set; }

        public FilterDescriptorProxy Filter1 { get; set; }

        public FilterDescriptorProxy Filter2 { get; set; }

        public List<object> SelectedDistinctValues { get; set; } = new List<object>();

        public override bool Equals(object obj)
        {
            // The distinct values must match in the same order, so [a, b] and [b, a] count as
            // different. Two null lists are equal; a null list and an empty one are not.
            return obj is FilterSetting f && ColumnUniqueName == f.ColumnUniqueName && LogicalOperator == f.LogicalOperator
                   && Equals(Filter1, f.Filter1) && Equals(Filter2, f.Filter2)
                   && GridViewSettings.SequenceEqual(SelectedDistinctValues, f.SelectedDistinctValues);
        }

        public override int GetHashCode()
        {
            // Only the column name is hashed; this stays consistent with Equals because equal
            // settings always have equal names.
            return ColumnUniqueName?.GetHashCode() ?? 0;
        }

        public FilterSetting DeepClone()
        {
            // The filter proxies get their own DeepClone, but ToList copies only the list, so the
            // distinct value objects are shared with the original.
            return new FilterSetting
            {
                ColumnUniqueName = ColumnUniqueName,
                LogicalOperator = LogicalOperator,
                Filter1 = Filter1?.DeepClone(),
                Filter2 = Filter2?.DeepClone(),
                SelectedDistinctValues = SelectedDistinctValues?.ToList()
            };
        }
    }
}
