// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.Layout
{
    /// <summary>
    /// The box of an inline.
    /// </summary>
    public class InlineLayoutBox : LayoutBox
    {
        internal InlineLayoutBox(Inline inline)
        {
            AssociatedInline = inline;
        }

        public Inline AssociatedInline { get; }
    }
}
