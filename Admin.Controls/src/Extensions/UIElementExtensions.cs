using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    /// <summary>
    /// Static class containing extension methods used on all UIElements, including visual tree traversal.
    /// </summary>
    public static class UIElementExtensions
    {
        /// <summary>
        /// Gets the first parent of a specific type in the visual tree. If none are
        /// found null is returned.
        /// </summary>
        /// <typeparam name="T">The type of item to look for in the visual tree.</typeparam>
        /// <param name="element">The element within which to look for parents.</param>
        /// <returns>An instance of T or null.</returns>
        /// <remarks>
        /// If the next visual ancestor is not a FrameworkElement (e.g. it is a DrawingVisual) and
        /// T is not its type, we can continue up the tree using the VisualTreeHelper, otherwise
        /// we try the FrameworkElements parent (if that exists).
        /// </remarks>
        public static T ParentOfType<T>(this UIElement element) where T : DependencyObject
        {
            // A null element returns null instead of throwing.
            if (element == null)
            { //Guard
                return null;
            }

            var foundParent = VisualTreeHelper.GetParent(element);
            // The start element itself is never tested; the search begins at its parent.
            while (foundParent != null && !(foundParent is T))
            {
                var nextParent = VisualTreeHelper.GetParent(foundParent);

                if (nextParent != null)
                {
                    foundParent = nextParent;
                }
                else
                {
                    // When the visual tree ends, the logical Parent of a FrameworkElement keeps
                    // the climb going. Any other element type ends the search.
                    var fe = foundParent as FrameworkElement;
                    if (fe == null)
                    {
                        break;
                    }
                    foundParent = fe.Parent;
                }
            }
            // Returns null if the loop stopped on an element that is not a T.
            return foundParent as T;
        }

        /// <summary>
        /// Finds the child items of a particular type within the visual tree of the given parent.
        /// </summary>
        /// <typeparam name="T">The type of item to find.</typeparam>
        /// <param name="element">The parent with children of the given type.</param>
        /// <returns>An IList containing references to items in the parents visual tree 
        /// of the given type or empty list.</returns>
        public static IList<T> ChildrenOfType<T>(this UIElement element) where T : UIElement
        {
            var list = new List<T>();
            // A null element gives an empty list, not an exception.
            if (element != null)
            {
                element.ChildrenOfType(ref list);
            }
            return list;
        }

        /// <summary>
        /// Checks if the specified element is an ancestor of the target.
        /// </summary>
        /// <param name="target">The element to check against.</param>
        /// <param name="element">The element that we are seeing if it's up the tree of the target.</param>
        /// <returns>True if this is the case.</returns>
        public static bool IsAncestorOf(this UIElement target, DependencyObject element)
        {
            // An element counts as its own ancestor. This check runs before the null check, so
            // passing null for both returns true.
            if (target == element)
            {
                return true;
            }

            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Non-UIElement objects return false without walking the tree.
            if (!(element is UIElement))
            {
                return false;
            }

            DependencyObject parent = element;
            do
            {
                var visualParent = VisualTreeHelper.GetParent(parent);
                var fe = parent as FrameworkElement;

                // Uses the logical Parent only where the visual tree ends, the same fallback
                // ParentOfType uses.
                if (visualParent == null && (fe) != null)
                {
                    parent = fe.Parent;
                }
                else
                {
                    parent = visualParent;
                }

                // Each step is compared before the loop ends, so reaching a null root returns
                // false.
                if (parent == target)
                {
                    return true;
                }
            } while (parent != null);

            return false;
        }

        /// <summary>
        /// Recursively called method to locate children of a given type within the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element for which children are searched.</typeparam>
        /// <param name="element">The element within which to search for children.</param>
        /// <param name="list">The received data will be placed in this parameter, hence you should specify the ref
        /// keyword.</param>
        /// <returns>A list of references to the children of the type specified.</returns>
        private static IList<T> ChildrenOfType<T>(this UIElement element, ref List<T> list) where T : UIElement
        {
            var count = VisualTreeHelper.GetChildrenCount(element);
            for (var i = 0; i < count; i++)
            {
                // A single shared list collects matches from every level of the recursion.
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T)
                {
                    list.Add((T)child);
                }
                // Recursion continues only through UIElement children, so matches below other
                // visual types are not found.
                var uiChild = child as UIElement;
                if (uiChild != null)
                {
                    uiChild.ChildrenOfType(ref list);
                }
            }
            return list;
        }
    }
}
