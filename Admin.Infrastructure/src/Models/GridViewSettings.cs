/*
 * Captures a grid's layout as plain lists that can be compared and deep-copied. Each nested type
 * (Column, Sort, ColumnGroup, Group) defines value equality over its own fields. Equals on the
 * whole settings walks every list in order through SequenceEqual. DeepClone copies each list and
 * each nested item, so edits to a clone never reach the stored settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    /// <summary>
    /// The saved layout of one grid: columns, sorting, grouping, filters and expanded rows. Two
    /// settings are equal when every part is equal, so an unchanged layout is not stored again.
    /// </summary>
    public sealed class GridViewSettings : IDeepCloneable<GridViewSettings>
    {
        public int FrozenColumnCount { get; set; }

        public List<Column> ColumnSettings { get; set; }

        public List<Sort> SortSettings { get; set; }

        public List<ColumnGroup> ColumnGroupSettings { get; set; }

        public List<Group> GroupSettings { get; set; }

        public List<FilterSetting> FilterSettings { get; set; }

        public List<string> ExpandedRows { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as GridViewSettings;
            // Anything that is not a GridViewSettings, null included, is unequal.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Every list is compared element by element in order, so the same columns listed in a
            // different order make the settings unequal.
            return FrozenColumnCount == other.FrozenColumnCount
                   && SequenceEqual(ColumnSettings, other.ColumnSettings)
                   && SequenceEqual(SortSettings, other.SortSettings)
                   && SequenceEqual(ColumnGroupSettings, other.ColumnGroupSettings)
                   && SequenceEqual(GroupSettings, other.GroupSettings)
                   && SequenceEqual(FilterSettings, other.FilterSettings)
                   && SequenceEqual(ExpandedRows, other.ExpandedRows);
        }

        public override int GetHashCode()
        {
            // The frozen column count is the only field in the hash. Equal settings always share
            // it, so hashing stays consistent with Equals.
            return FrozenColumnCount;
        }

        public GridViewSettings DeepClone()
        {
            // A null list stays null in the clone rather than becoming empty, so the clone still
            // compares equal to the original.
            return new GridViewSettings
            {
                FrozenColumnCount = FrozenColumnCount,
                ColumnSettings = ColumnSettings?.Select(c => c.DeepClone()).ToList(),
                SortSettings = SortSettings?.Select(s => s.DeepClone()).ToList(),
                ColumnGroupSettings = ColumnGroupSettings?.Select(g => g.DeepClone()).ToList(),
                GroupSettings = GroupSettings?.Select(g => g.DeepClone()).ToList(),
                FilterSettings = FilterSettings?.Select(f => f.DeepClone()).ToList(),
                ExpandedRows = ExpandedRows?.ToList()
            };
        }

        /// <summary>
        /// Internal so that FilterSetting can compare its distinct values the same way. Both null
        /// counts as equal and exactly one null as unequal, so null and an empty list differ.
        /// Otherwise the elements are compared in order with each type's own Equals.
        /// </summary>
        internal static bool SequenceEqual<T>(List<T> a, List<T> b)
        {
            if (a == null || b == null)
                return a == null && b == null;
            return a.SequenceEqual(b);
        }

        public sealed class Column : IDeepCloneable<Column>
        {
            public string UniqueName { get; set; }

            public double Width { get; set; }

            public int DisplayIndex { get; set; }

            public bool IsVisible { get; set; }

            public bool IsAutoWidth { get; set; }

            public override bool Equals(object obj)
            {
                // Width uses double.Equals, an exact comparison, so 120.0 and 120.0000001 differ.
                // double.Equals also treats two NaN widths as equal, which == would not.
                return obj is Column c && UniqueName == c.UniqueName && Width.Equals(c.Width) && DisplayIndex == c.DisplayIndex
                       && IsVisible == c.IsVisible && IsAutoWidth == c.IsAutoWidth;
            }

            public override int GetHashCode()
            {
                return UniqueName?.GetHashCode() ?? 0;
            }

            public Column DeepClone()
            {
                // All fields are strings or values, so MemberwiseClone yields an independent copy;
                // the same holds for Sort, ColumnGroup and Group.
                return (Column)MemberwiseClone();
            }
        }

        public sealed class Sort : IDeepCloneable<Sort>
        {
            public string UniqueName { get; set; }

            public int SortDirection { get; set; }

            public override bool Equals(object obj)
            {
                return obj is Sort s && UniqueName == s.UniqueName && SortDirection == s.SortDirection;
            }

            public override int GetHashCode()
            {
                return UniqueName?.GetHashCode() ?? 0;
            }

            public Sort DeepClone()
            {
                return (Sort)MemberwiseClone();
            }
        }

        public sealed class ColumnGroup : IDeepCloneable<ColumnGroup>
        {
            public string UniqueName { get; set; }

            /// <summary>
            /// Null means no direction; in Equals two nulls compare equal, while a null and a set
            /// value do not.
            /// </summary>
            public int? SortDirection { get; set; }

            public override bool Equals(object obj)
            {
                return obj is ColumnGroup g && UniqueName == g.UniqueName && SortDirection == g.SortDirection;
            }

            public override int GetHashCode()
            {
                return UniqueName?.GetHashCode() ?? 0;
            }

            public ColumnGroup DeepClone()
            {
                return (ColumnGroup)MemberwiseClone();
            }
        }

        public sealed class Group : IDeepCloneable<Group>
        {
            public string Member { get; set; }

            public int? SortDirection { get; set; }

            public override bool Equals(object obj)
            {
                return obj is Group g && Member == g.Member && SortDirection == g.SortDirection;
            }

            public override int GetHashCode()
            {
                return Member?.GetHashCode() ?? 0;
            }

            public Group DeepClone()
            {
                return (Group)MemberwiseClone();
            }
        }
    }
}
