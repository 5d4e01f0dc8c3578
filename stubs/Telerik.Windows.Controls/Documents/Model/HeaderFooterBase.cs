// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A header or footer: a document of its own shown on each page.
    /// </summary>
    public abstract class HeaderFooterBase
    {
        public RadDocument Body { get; set; }
    }
}
