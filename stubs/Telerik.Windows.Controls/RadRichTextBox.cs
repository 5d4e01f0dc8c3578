// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.UI;
using Flow = System.Windows.Documents;
using Model = Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Shows a RadDocument and prints it. The document is shown, and printed after the print
    /// dialog, as one flow of pages: the first section's header, the sections, then the footer.
    /// </summary>
    public class RadRichTextBox : Control
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(RadDocument), typeof(RadRichTextBox),
            new PropertyMetadata(null, (d, e) => ((RadRichTextBox)d).ShowDocument()));

        private FlowDocumentScrollViewer _viewer;

        static RadRichTextBox()
        {
            TemplateProperty.OverrideMetadata(typeof(RadRichTextBox), new FrameworkPropertyMetadata(
                new ControlTemplate(typeof(RadRichTextBox)) { VisualTree = new FrameworkElementFactory(typeof(FlowDocumentScrollViewer), "PART_Viewer") }));
        }

        public event EventHandler<PrintCompletedEventArgs> PrintCompleted;

        public RadDocument Document
        {
            get => (RadDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _viewer = GetTemplateChild("PART_Viewer") as FlowDocumentScrollViewer;
            ShowDocument();
        }

        private void ShowDocument()
        {
            if (_viewer != null)
            {
                // The document is shown read-only and rebuilt only when Document is set or the
                // template is applied. In Telerik the control is an editor that follows changes to
                // its document, so edits made inside the same RadDocument are not shown here.
                _viewer.Document = Document == null ? null : CreateFlowDocument(Document);
            }
        }

        public void Print(string printDocumentName)
        {
            var dialog = new PrintDialog();
            if (Document != null && dialog.ShowDialog() == true)
            {
                dialog.PrintDocument(((IDocumentPaginatorSource)CreateFlowDocument(Document)).DocumentPaginator, printDocumentName);
            }

            PrintCompleted?.Invoke(this, new PrintCompletedEventArgs());
        }

        private static FlowDocument CreateFlowDocument(RadDocument document)
        {
            var flow = new FlowDocument();
            if (!document.SectionDefaultPageSize.IsEmpty && document.SectionDefaultPageSize.Width > 0)
            {
                flow.PageWidth = document.SectionDefaultPageSize.Width;
                flow.PageHeight = document.SectionDefaultPageSize.Height;
                flow.ColumnWidth = flow.PageWidth;
            }

            var margin = document.SectionDefaultPageMargin;
            flow.PagePadding = new Thickness(margin.Left, margin.Top, margin.Right, margin.Bottom);
            // Only the first section's default header and footer are used, each once around all
            // sections, and every section takes the document's default page size and margin.
            // Telerik lays out each section with its own page settings and repeats headers and
            // footers on each page.
            var first = document.Sections.First;
            AddBlocks(flow.Blocks, first?.Headers.Default?.Body);
            AddBlocks(flow.Blocks, document);
            AddBlocks(flow.Blocks, first?.Footers.Default?.Body);
            return flow;
        }

        private static void AddBlocks(BlockCollection target, RadDocument document)
        {
            if (document == null)
            {
                return;
            }

            foreach (var section in document.Sections)
            {
                foreach (var block in section.Blocks)
                {
                    target.Add(CreateBlock(block));
                }
            }
        }

        private static Flow.Block CreateBlock(Model.Block block)
        {
            if (block is Model.Table table)
            {
                var result = new Flow.Table();
                var rows = new Flow.TableRowGroup();
                result.RowGroups.Add(rows);
                var bordered = table.Borders?.All?.Style == BorderStyle.Single;
                foreach (var row in table.Rows)
                {
                    var flowRow = new Flow.TableRow();
                    foreach (var cell in row.Cells)
                    {
                        var flowCell = new Flow.TableCell();
                        if (bordered)
                        {
                            flowCell.BorderBrush = Brushes.Black;
                            flowCell.BorderThickness = new Thickness(0.5);
                        }

                        foreach (var cellBlock in cell.Blocks)
                        {
                            var flowBlock = CreateBlock(cellBlock);
                            if (cell.TextAlignment == Telerik.Windows.Documents.Layout.RadTextAlignment.Right)
                            {
                                flowBlock.TextAlignment = TextAlignment.Right;
                            }

                            flowCell.Blocks.Add(flowBlock);
                        }

                        flowRow.Cells.Add(flowCell);
                    }

                    rows.Rows.Add(flowRow);
                }

                return result;
            }

            var paragraph = new Flow.Paragraph();
            foreach (var inline in (block as Model.Paragraph)?.Inlines ?? (IEnumerable<Model.Inline>)new Model.Inline[0])
            {
                if (inline is Model.Span span)
                {
                    paragraph.Inlines.Add(new Run(span.Text) { FontSize = span.FontSize, FontWeight = span.FontWeight });
                }
                else if (inline is ImageInline image)
                {
                    paragraph.Inlines.Add(new InlineUIContainer(new Image { Source = image.ImageSource, Stretch = Stretch.None }));
                }
            }

            return paragraph;
        }
    }
}
