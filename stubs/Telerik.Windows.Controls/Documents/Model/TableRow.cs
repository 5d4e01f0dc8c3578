// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;

namespace Telerik.Windows.Documents.Model
{
    public class TableRow : DocumentElement
    {
        public TableRow()
        {
            Cells = new DocumentElementCollection<TableCell>(this);
        }

        public DocumentElementCollection<TableCell> Cells { get; }

        internal override IEnumerable<DocumentElement> Children => Cells;
    }
}
