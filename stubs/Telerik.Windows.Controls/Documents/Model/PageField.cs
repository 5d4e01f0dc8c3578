// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The number of the page. The stand-in lays a document out as one page, so it is 1.
    /// </summary>
    public class PageField : Field
    {
        internal override string Code => "PAGE";

        internal override string Result => "1";
    }
}
