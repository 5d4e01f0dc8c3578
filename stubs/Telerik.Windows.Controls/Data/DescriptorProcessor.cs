// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// Applies filter and sort descriptors to a sequence of data items.
    /// </summary>
    internal static class DescriptorProcessor
    {
        public static List<object> Apply(IEnumerable source, IEnumerable<IFilterDescriptor> filters, IEnumerable<ISortDescriptor> sorts)
        {
            var items = (source?.Cast<object>() ?? Enumerable.Empty<object>())
                .Where(item => filters.All(f => f.SatisfiesFilter(item)));
            IOrderedEnumerable<object> ordered = null;
            foreach (var sort in sorts)
            {
                var descriptor = sort;
                if (ordered == null)
                {
                    ordered = descriptor.SortDirection == ListSortDirection.Ascending
                        ? items.OrderBy(descriptor.GetSortValue, Comparer<object>.Default)
                        : items.OrderByDescending(descriptor.GetSortValue, Comparer<object>.Default);
                }
                else
                {
                    ordered = descriptor.SortDirection == ListSortDirection.Ascending
                        ? ordered.ThenBy(descriptor.GetSortValue, Comparer<object>.Default)
                        : ordered.ThenByDescending(descriptor.GetSortValue, Comparer<object>.Default);
                }
            }

            return (ordered ?? items).ToList();
        }
    }
}
