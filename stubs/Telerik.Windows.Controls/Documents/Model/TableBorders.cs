// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The borders of a table; one border for all its lines.
    /// </summary>
    public class TableBorders
    {
        public TableBorders(Border all)
        {
            All = all;
        }

        public Border All { get; }
    }
}
