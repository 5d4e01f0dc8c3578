// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Lists the descendants of a type in the visual tree, depth first.
    /// </summary>
    public static class ChildrenOfTypeExtensions
    {
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var result = new List<T>();
            Collect(element, result);
            return result;
        }

        private static void Collect<T>(DependencyObject element, List<T> result) where T : DependencyObject
        {
            if (!(element is Visual))
            {
                return;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                {
                    result.Add(match);
                }

                Collect(child, result);
            }
        }
    }
}
