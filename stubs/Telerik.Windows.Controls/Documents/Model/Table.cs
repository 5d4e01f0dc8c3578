// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Model
{
    public class Table : Block
    {
        public Table()
        {
            Rows = new DocumentElementCollection<TableRow>(this);
        }

        public DocumentElementCollection<TableRow> Rows { get; }

        public TableWidthUnit PreferredWidth { get; set; }

        public TableLayoutMode LayoutMode { get; set; }

        public TableBorders Borders { get; set; }

        internal override IEnumerable<DocumentElement> Children => Rows;
    }
}
