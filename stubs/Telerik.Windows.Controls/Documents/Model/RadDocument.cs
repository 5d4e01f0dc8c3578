// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Documents.Layout;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// A document of sections. Its layout, made by MeasureAndArrangeInDefaultSize, is one page
    /// with a box for each inline.
    /// </summary>
    public class RadDocument : DocumentElement
    {
        public RadDocument()
        {
            Sections = new DocumentElementCollection<Section>(this);
        }

        public DocumentElementCollection<Section> Sections { get; }

        public DocumentLayoutMode LayoutMode { get; set; }

        public double ParagraphDefaultSpacingAfter { get; set; }

        public double ParagraphDefaultSpacingBefore { get; set; }

        public Padding SectionDefaultPageMargin { get; set; }

        public Size SectionDefaultPageSize { get; set; }

        public DocumentPosition CaretPosition { get; } = new DocumentPosition();

        public DocumentLayoutBox DocumentLayoutBox { get; private set; }

        internal override IEnumerable<DocumentElement> Children => Sections;

        public void MeasureAndArrangeInDefaultSize()
        {
            DocumentLayoutBox = new DocumentLayoutBox();
            var page = new LayoutBox();
            DocumentLayoutBox.Children.Add(page);
            foreach (var inline in EnumerateChildrenOfType<Inline>())
            {
                var box = new InlineLayoutBox(inline);
                inline.LayoutBoxes.Clear();
                inline.LayoutBoxes.Add(box);
                page.Children.Add(box);
            }
        }

        /// <summary>
        /// The paragraph that text goes into when the caret is on no inline: the last one, made if
        /// there is none.
        /// </summary>
        internal Paragraph LastParagraph()
        {
            if (Sections.Count == 0)
            {
                Sections.Add(new Section());
            }

            var section = Sections.Last;
            if (!(section.Blocks.Last is Paragraph paragraph))
            {
                paragraph = new Paragraph();
                section.Blocks.Add(paragraph);
            }

            return paragraph;
        }
    }
}
