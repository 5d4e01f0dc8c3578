using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    /// <summary>
    /// Static class containing extension methods used on all DependencyObjects, including visual tree traversal.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// Finds the visual parent of the specified type for any DependencyObject.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="d">The object to check.</param>
        /// <returns>The requested parent object or null.</returns>
        public static T GetVisualAncestor<T>(this DependencyObject d) where T : class
        {
            //Guard
            if (d == null)
                return null;

            // The search starts at the parent, so d itself is never returned even when it is
            // already a T.
            DependencyObject current = VisualTreeHelper.GetParent(d);

            // Walks the visual tree only; climbing stops at the first element with no visual
            // parent.
            while (current != null)
            {
                T parent = current as T;
                if (parent != null)
                    return parent;

                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
        /// <summary>
        /// Finds all of the visual children of the specified type for any DependencyObject.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="d">The object to check.</param>
        /// <returns>The requested descendent object or null.</returns>
        /// <remarks>This is an expensive method, so there's no point calling it more than you need to.</remarks>
        public static IEnumerable<T> GetVisualDescendents<T>(this DependencyObject d) where T : DependencyObject
        {
            // d must not be null; no guard is applied here.
            int count = VisualTreeHelper.GetChildrenCount(d);

            // Results come in depth-first pre-order: each child, then all its matches, then the
            // next sibling.
            for (int i = 0; i < count; i++)
            {
                // Nothing runs until the result is enumerated, and each enumeration walks the tree
                // again.
                DependencyObject current = VisualTreeHelper.GetChild(d, i);

                T descendent = current as T;
                if (descendent != null)
                    yield return descendent;

                foreach (T subcurrent in GetVisualDescendents<T>(current))
                    yield return subcurrent;
            }
        }

        /// <summary>
        /// Finds the first visual children of the specified type for any DependencyObject.
        /// </summary>
        /// <typeparam name="T">The requested type.</typeparam>
        /// <param name="d">The object to check.</param>
        /// <returns>The first requested descendent object or null.</returns>
        /// <remarks>
        /// Like GetVisualDescendents, this method is expensive, so you should try to store the calling code as much
        /// as possible.
        /// </remarks>
        public static T GetVisualDescendent<T>(this DependencyObject d) where T : DependencyObject
        {
            // Stops the lazy walk at the first match, so only the part of the tree up to that
            // match is visited.
            return d.GetVisualDescendents<T>().FirstOrDefault();
        }

        /// <summary>
        /// Finds the visual child of the specified type and name.
        /// </summary>
        /// <typeparam name="T">The object type required.</typeparam>
        /// <param name="parent">The object to search within.</param>
        /// <param name="name">The name to search for.</param>
        /// <returns>The requested child of the requested type or null.</returns>        
        public static T FindVisualChildByName<T>( this DependencyObject parent, string name )
            where T : DependencyObject
        {
            // Depth-first: a child's whole subtree is searched before its next sibling, so the
            // first match in that order wins.
            for( int i = 0; i < VisualTreeHelper.GetChildrenCount( parent ); i++ )
            {
                var child = VisualTreeHelper.GetChild( parent, i );
                if( child.GetValue( FrameworkElement.NameProperty ) as string == name )
                {
                    return child as T;
                }

                var childOfChild = FindVisualChildByName<T>( child, name );
                if( childOfChild != null )
                    return childOfChild;
            }
            return null;
        }        
    }
}
