// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Model
{
    public class Paragraph : Block
    {
        public Paragraph()
        {
            Inlines = new DocumentElementCollection<Inline>(this);
        }

        public DocumentElementCollection<Inline> Inlines { get; }

        internal override IEnumerable<DocumentElement> Children => Inlines;
    }
}
