/*
 * Returns the items of a QueryableCollectionView as T, flattening nested groups when the view is
 * grouped and otherwise enumerating the view directly.
 */
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Data;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public static class QueryableCollectionViewExtensions
    {
        public static IEnumerable<T> GetCurrentItems<T>(this QueryableCollectionView qcv)
            where T : class
        {
            // http://www.telerik.com/forums/viewing-and-reading-data-in-all-groups
            if (qcv.IsGrouped && qcv.Groups.Any())
            {
                List<T> result = new List<T>();

                // Groups are walked depth-first with a stack, so the last top-level group's items
                // come first and the result order differs from the displayed order.
                Stack<QueryableCollectionViewGroup> groupStack = new Stack<QueryableCollectionViewGroup>(qcv.Groups.OfType<QueryableCollectionViewGroup>());

                while (groupStack.Count > 0)
                {
                    QueryableCollectionViewGroup currentGroup = groupStack.Pop();

                    if (currentGroup.IsBottomLevel)
                    {
                        result.AddRange(currentGroup.Items.OfType<T>());
                    }
                    else
                    {
                        foreach (QueryableCollectionViewGroup subGroup in currentGroup.Subgroups.OfType<QueryableCollectionViewGroup>())
                        {
                            groupStack.Push(subGroup);
                        }
                    }
                }
                return result;
            }
            else
            {
                // Without groups the view is enumerated lazily, and items that are not T are
                // skipped.
                return qcv.OfType<T>();
            }
        }
    }
}
