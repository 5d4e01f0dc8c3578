// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Linq;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// Edits a document at its caret: each insert goes after the caret's inline and moves the caret
    /// after the new one.
    /// </summary>
    public class RadDocumentEditor
    {
        private readonly RadDocument _document;
        private FieldDisplayMode _fieldMode = FieldDisplayMode.Result;

        public RadDocumentEditor(RadDocument document)
        {
            _document = document;
        }

        public void Insert(string text)
        {
            InsertInline(new Span(text));
        }

        public void InsertField(Field field)
        {
            InsertInline(new FieldInline(field, _fieldMode));
        }

        public void UpdateAllFields(FieldDisplayMode displayMode)
        {
            ChangeAllFieldsDisplayMode(displayMode);
        }

        public void ChangeAllFieldsDisplayMode(FieldDisplayMode displayMode)
        {
            _fieldMode = displayMode;
            foreach (var field in _document.EnumerateChildrenOfType<FieldInline>().ToList())
            {
                field.Show(displayMode);
            }
        }

        private void InsertInline(Inline inline)
        {
            var caret = _document.CaretPosition.Inline;
            if (caret?.Parent is Paragraph paragraph)
            {
                paragraph.Inlines.Insert(paragraph.Inlines.IndexOf(caret) + 1, inline);
            }
            else
            {
                _document.LastParagraph().Inlines.Add(inline);
            }

            _document.CaretPosition.Inline = inline;
        }
    }
}
