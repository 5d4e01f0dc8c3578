// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A field of a document, shown as its code or its result.
    /// </summary>
    public abstract class Field
    {
        internal abstract string Code { get; }

        internal abstract string Result { get; }
    }
}
