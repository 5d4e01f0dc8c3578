// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents
{
    /// <summary>
    /// A position in a document: after an inline, where the editor inserts.
    /// </summary>
    public class DocumentPosition
    {
        internal Inline Inline { get; set; }

        public void MoveToInline(InlineLayoutBox inlineBox, int positionInInline)
        {
            Inline = inlineBox?.AssociatedInline;
        }
    }
}
