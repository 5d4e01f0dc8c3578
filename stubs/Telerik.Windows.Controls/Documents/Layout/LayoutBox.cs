// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Layout
{
    /// <summary>
    /// A box that the layout of a document made.
    /// </summary>
    public class LayoutBox
    {
        internal LayoutBox()
        {
        }

        internal List<LayoutBox> Children { get; } = new List<LayoutBox>();
    }
}
