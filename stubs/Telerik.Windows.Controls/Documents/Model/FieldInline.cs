// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// The text a field shows in a paragraph.
    /// </summary>
    internal sealed class FieldInline : Span
    {
        public FieldInline(Field field, FieldDisplayMode mode)
        {
            Field = field;
            Show(mode);
        }

        public Field Field { get; }

        public void Show(FieldDisplayMode mode)
        {
            Text = mode == FieldDisplayMode.Code ? Field.Code : Field.Result;
        }
    }
}
