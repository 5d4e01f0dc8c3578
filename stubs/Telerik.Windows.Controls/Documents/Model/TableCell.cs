// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.Model
{
    public class TableCell : DocumentElement
    {
        public TableCell()
        {
            Blocks = new DocumentElementCollection<Block>(this);
        }

        public DocumentElementCollection<Block> Blocks { get; }

        public TableWidthUnit PreferredWidth { get; set; }

        public RadTextAlignment TextAlignment { get; set; }

        internal override IEnumerable<DocumentElement> Children => Blocks;
    }
}
