// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The footers of a section.
    /// </summary>
    public class Footers
    {
        public Footer Default { get; set; } = new Footer();
    }
}
