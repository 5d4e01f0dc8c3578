// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Layout
{
    /// <summary>
    /// The box of a whole document; its children are the pages.
    /// </summary>
    public class DocumentLayoutBox : LayoutBox
    {
        internal DocumentLayoutBox()
        {
        }
    }
}
