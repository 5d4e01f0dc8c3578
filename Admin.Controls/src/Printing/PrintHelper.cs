using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents;
using Telerik.Windows.Documents.DocumentStructure;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Media.Imaging;
using FieldDisplayMode = Telerik.Windows.Documents.Model.FieldDisplayMode;
using UIPrintEventArgs = Telerik.Windows.Documents.UI.PrintCompletedEventArgs;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Printing
{
    /// <summary>
    /// Class that contains information on a printed page.
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// Takes all six values as given. Margins are derived from them, so an origin plus content
        /// larger than the media size gives a negative right or bottom margin.
        /// </summary>
        public PageInfo(double mediaSizeWidth, double mediaSizeHeight, double extentWidth, double extentHeight, double originWidth, double originHeight)
        {
            MediaWidth = mediaSizeWidth;
            MediaHeight = mediaSizeHeight;
            ContentWidth = extentWidth;
            ContentHeight = extentHeight;
            OriginLeft = originWidth;
            OriginTop = originHeight;
        }

        /// <summary>
        /// Portrait is 793 wide with content 713 at left 40, which leaves a right margin of 793 -
        /// 713 - 40 = 40. It is 1122 high with content 1082 at top 20, which leaves a bottom margin
        /// of 1122 - 1082 - 20 = 20. Landscape swaps the axes, so left and right margins are 20 and
        /// top and bottom are 40.
        /// </summary>
        public PageInfo(PageOrientation orientation)
        {
            if (orientation == PageOrientation.Landscape)
            {
                MediaHeight = 793;
                MediaWidth = 1122;
                ContentWidth = MediaWidth - 40.0;
                ContentHeight = MediaHeight - 80.0;
                OriginLeft = 20;
                OriginTop = 40;
            }
            else
            {
                MediaHeight = 1122;
                MediaWidth = 793;
                ContentWidth = MediaWidth - 80.0;
                ContentHeight = MediaHeight - 40.0;
                OriginLeft = 40;
                OriginTop = 20;
            }
        }
        public double MediaWidth { get; set; }

        public double MediaHeight { get; set; }

        public double ContentWidth { get; set; }

        public double ContentHeight { get; set; }

        public double OriginLeft { get; set; }

        public double OriginTop { get; set; }

        /// <summary>
        /// The four margins are computed, not stored, and each int cast truncates toward zero.
        /// Bottom and right are whatever remains after origin and content; for example, the
        /// landscape bottom is 793 - 713 - 40 = 40.
        /// </summary>
        public int MarginTop
        {
            get { return (int) OriginTop; }
        }

        public int MarginLeft
        {
            get { return (int) OriginLeft; }
        }

        public int MarginBottom
        {
            get { return (int) (MediaHeight - ContentHeight - OriginTop); }
        }

        public int MarginRight
        {
            get { return (int) (MediaWidth - ContentWidth - OriginLeft); }
        }
    }

    /// <summary>
    /// Class that represents information on print settings.
    /// </summary>
    public class PrintHelper
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintHelper"/> class.
        /// </summary>
        /// <param name="pageOrientation">The page orientation.</param>
        /// <param name="header">The header.</param>
        /// <param name="paginator">The paginator.</param>
        public PrintHelper(PageOrientation pageOrientation, string header, IDocumentCreator paginator)
        {
            // Assigning through the property setter runs AdjustPageInfoWithMargin. _minMargin
            // already holds 20 here because field initializers run before the constructor body.
            PageInfo = new PageInfo(pageOrientation);
            Paginator = paginator;
            Header = header;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Prints the settings.
        /// </summary>
        public void Print()
        {
            // The creator receives the already clamped PageInfo. Headers and footers are attached
            // afterwards, and the final measure lays the document out with them in place.
            RadDocument doc = Paginator.CreateDocument(PageInfo);
            AddHeadersAndFooters(doc, DocumentLayoutMode.Paged);
            doc.MeasureAndArrangeInDefaultSize();

            // Printing goes through a RadRichTextBox placed in the visual tree, hosted by the
            // first Grid found under the main window. If no Grid is found, nothing is printed.
            System.Windows.Controls.Grid layoutRoot = Application.Current.MainWindow.GetVisualDescendent<System.Windows.Controls.Grid>();
            if (layoutRoot != null)
            {
                // Height 0 keeps the host control out of sight. It is inserted at index 0 and
                // removed when PrintCompleted fires, so each Print call adds and later removes one
                // control.
                RadRichTextBox rtb = new RadRichTextBox {Height = 0};
                layoutRoot.Children.Insert(0, rtb);

                // UpdateLayout lays out the control with the assigned document before printing
                // starts.
                rtb.Document = doc;
                rtb.UpdateLayout();
                rtb.PrintCompleted += (o, e) => layoutRoot.Children.Remove(rtb);
                rtb.Print("Document");
            }
        }

        /// <summary>
        /// Header paragraphs get size 11 bold text; all others get size 10 normal.
        /// </summary>
        public static Paragraph CreateTextParagraph(string text, bool isHeader = false)
        {
            Span spanText = new Span
                            {
                                Text = text,
                                FontSize = isHeader ? 11 : 10,
                                FontWeight = isHeader ? FontWeights.Bold : FontWeights.Normal
                            };

            Paragraph parText = new Paragraph();
            parText.Inlines.Add(spanText);
            return parText;
        }

        /// <summary>
        /// Renders the chart as PNG into memory and rewinds the stream so decoding starts at its
        /// first byte. The decoded bitmap is wrapped in a WriteableBitmap for an ImageInline, built
        /// inside the using block while the stream is still open.
        /// </summary>
        public static Paragraph GetImageParagraphFromChart(FrameworkElement chart)
        {
            Paragraph parImage = new Paragraph();
            using (Stream stream = new MemoryStream())
            {
                chart.ExportToImage(stream, new PngBitmapEncoder());
                stream.Flush();
                stream.Position = 0;

                BitmapImage bmi = new BitmapImage();
                bmi.BeginInit();
                bmi.StreamSource = stream;
                bmi.EndInit();
                ImageInline image = new ImageInline(new WriteableBitmap(bmi));
                parImage.Inlines.Add(image);
            }

            return parImage;

        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Raises each margin to at least _minMargin, then shrinks the content box if it would
        /// overlap the raised margins, moving its origin to _minMargin. Example: width 793 with
        /// content 778 at left 5 (right margin 10) gives margins of 20 and 20. Since 778 &gt; 753,
        /// content becomes 753 at left 20. The orientation defaults already have margins of 20 or
        /// more and pass through unchanged.
        /// </summary>
        private void AdjustPageInfoWithMargin()
        {
            double marginLeft = Math.Max(_minMargin, PageInfo.MarginLeft);
            double marginRight = Math.Max(_minMargin, PageInfo.MarginRight);
            double marginTop = Math.Max(_minMargin, PageInfo.MarginTop);
            double marginBottom = Math.Max(_minMargin, PageInfo.MarginBottom);

            if (PageInfo.ContentWidth > PageInfo.MediaWidth - marginRight - marginLeft)
            {
                PageInfo.ContentWidth = PageInfo.MediaWidth - marginRight - marginLeft;
                PageInfo.OriginLeft = _minMargin;
            }

            if (PageInfo.ContentHeight > PageInfo.MediaHeight - marginTop - marginBottom)
            {
                PageInfo.ContentHeight = PageInfo.MediaHeight - marginTop - marginBottom;
                PageInfo.OriginTop = _minMargin;
            }
        }

        private Paragraph GetParagraphWithText(string text)
        {
            var par = new Paragraph();
            par.Inlines.Add(new Span(text));
            return par;
        }

        /// <summary>
        /// Builds a standalone header document: a one-row table with single-line borders. The first
        /// cell holds Header, optionally followed by the short date captured when this helper was
        /// created. A right-aligned second cell with page text is added only when insertPageCount
        /// is set.
        /// </summary>
        private RadDocument CreateHeaderBody(bool insertPageCount = false, bool insertPrintDate = false, DocumentLayoutMode layoutMode = DocumentLayoutMode.Paged)
        {
            var body = new RadDocument { LayoutMode = layoutMode };
            var editorBody = new RadDocumentEditor(body);
            var sec = new Section();

            var table = new Table();
            var row = new TableRow();
            var cell1 = new TableCell();
            if (insertPrintDate)
                cell1.Blocks.Add(GetParagraphWithText(String.Format("{0} ({1})", Header, _dateTime.ToString("d"))));
            else
                cell1.Blocks.Add(GetParagraphWithText(Header));

            row.Cells.Add(cell1);

            var cell2 = new TableCell();
            if (insertPageCount)
            {
                cell2.Blocks.Add(GetParagraphWithText(Res.Get("Common.Page") + " "));
                cell2.TextAlignment = Telerik.Windows.Documents.Layout.RadTextAlignment.Right;
                row.Cells.Add(cell2);
            }
            table.Rows.Add(row);

            table.Borders = new TableBorders(new Border(BorderStyle.Single));
            sec.Blocks.Add(table);

            body.Sections.Add(sec);
            // Measuring must come before moving the caret, which uses layout boxes of the second
            // cell's last inline that exist only after arrangement.
            body.MeasureAndArrangeInDefaultSize();

            if (insertPageCount)
            {
                body.CaretPosition.MoveToInline(cell2.EnumerateChildrenOfType<Inline>().Last().GetAssociatedLayoutBoxes().Last() as Telerik.Windows.Documents.Layout.InlineLayoutBox, 0);

                // A PageField goes in at the caret, followed by the total PageCount as read at
                // this moment, so PageCount must already be set.
                editorBody.InsertField(new PageField());
                editorBody.Insert(" " + Res.Get("Common.of") + " " + PageCount);

            }

            // Result display makes fields show their computed page number rather than their field
            // code.
            editorBody.UpdateAllFields(FieldDisplayMode.Result);


            return body;
        }

        public void AddHeadersAndFooters(RadDocument doc, DocumentLayoutMode layoutMode = DocumentLayoutMode.Paged)
        {
            var editor = new RadDocumentEditor(doc);

            var footers = doc.Sections.First.Footers;
            footers.Default.Body = new RadDocument { LayoutMode = layoutMode };

            var editorBodyFooter = new RadDocumentEditor(footers.Default.Body);
            editorBodyFooter.Insert(Res.Get("Common.DalnoLioCopyright"));

            var headers = doc.Sections.First.Headers;

            var header = new Header();
            header.Body = CreateHeaderBody(false, false, DocumentLayoutMode.Paged);

            headers.Default = header;
            editor.ChangeAllFieldsDisplayMode(FieldDisplayMode.Result);
            doc.MeasureAndArrangeInDefaultSize();
            // The number of child boxes under the document layout box is taken as the page count.
            PageCount = DocumentStructureCollection.GetChildrenCount(doc.DocumentLayoutBox);

            var headersWithPrintDate = doc.Sections.First.Headers;
            var headerWithPrintDate = new Header();
            headerWithPrintDate.Body = CreateHeaderBody(layoutMode == DocumentLayoutMode.Paged, false, layoutMode);
            headersWithPrintDate.Default = headerWithPrintDate;

            doc.MeasureAndArrangeInDefaultSize();
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the current PrintInfo.
        /// </summary>
        public PageInfo PageInfo
        {
            get { return _pageInfo; }
            // The setter is private and clamps each newly assigned PageInfo. Later changes made
            // through the PageInfo's own setters are not clamped.
            private set
            {
                _pageInfo = value;
                AdjustPageInfoWithMargin();
            }
        }

        /// <summary>
        /// Gets or sets the number of pages.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// Read each time a header document is built, so a change affects the next Print.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the paginator - the class that handles the printing process of the chart.
        /// </summary>

        public IDocumentCreator Paginator { get; set; }
        #endregion

        #region Private Fields

        /// <summary>
        /// Lower bound applied to every margin in AdjustPageInfoWithMargin.
        /// </summary>
        private readonly double _minMargin = 20;
        /// <summary>
        /// Captured once, at construction; this is the date a header shows when the print-date
        /// option is used.
        /// </summary>
        private DateTime _dateTime = DateTime.Now;
        private PageInfo _pageInfo;

        #endregion
    }
}
