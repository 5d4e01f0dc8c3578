// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The headers of a section.
    /// </summary>
    public class Headers
    {
        public Header Default { get; set; } = new Header();
    }
}
