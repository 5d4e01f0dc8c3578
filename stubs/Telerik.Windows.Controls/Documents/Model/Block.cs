// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A paragraph or table.
    /// </summary>
    public abstract class Block : DocumentElement
    {
    }
}
