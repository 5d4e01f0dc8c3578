// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A run of content inside a paragraph.
    /// </summary>
    public abstract class Inline : DocumentElement
    {
        /// <summary>
        /// The layout boxes the last layout of the document made for this inline.
        /// </summary>
        public IEnumerable<LayoutBox> GetAssociatedLayoutBoxes()
        {
            return LayoutBoxes;
        }
    }
}
