// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.DocumentStructure
{
    public static class DocumentStructureCollection
    {
        public static int GetChildrenCount(LayoutBox box)
        {
            return box?.Children.Count ?? 0;
        }
    }
}
