// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A part of a RadDocument: a section, block, table part or inline.
    /// </summary>
    public abstract class DocumentElement
    {
        internal readonly List<LayoutBox> LayoutBoxes = new List<LayoutBox>();

        public DocumentElement Parent { get; internal set; }

        /// <summary>
        /// All descendants of type T, depth first.
        /// </summary>
        public IEnumerable<T> EnumerateChildrenOfType<T>() where T : DocumentElement
        {
            foreach (var child in Children)
            {
                if (child is T match)
                {
                    yield return match;
                }

                foreach (var descendant in child.EnumerateChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }

        internal virtual IEnumerable<DocumentElement> Children => Enumerable.Empty<DocumentElement>();
    }
}
