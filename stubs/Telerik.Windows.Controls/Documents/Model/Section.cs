// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A part of a document with its own headers and footers.
    /// </summary>
    public class Section : DocumentElement
    {
        public Section()
        {
            Blocks = new DocumentElementCollection<Block>(this);
        }

        public DocumentElementCollection<Block> Blocks { get; }

        public Headers Headers { get; } = new Headers();

        public Footers Footers { get; } = new Footers();

        internal override IEnumerable<DocumentElement> Children => Blocks;
    }
}
