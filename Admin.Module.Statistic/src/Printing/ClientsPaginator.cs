/*
 * Builds a printable paged document for the clients statistics, and the view model's display mode
 * picks the layout. In table mode, a RadGridView is filled with the view model's rows and columns
 * and then turned into the document. In pie chart mode, the document gets a header paragraph and
 * an embedded chart image for each chart item. Each chart is measured and arranged off screen,
 * exported to PNG and placed in the document as an image. The document is built only once and
 * cached in _doc, so later calls return it even if the mode or page info has changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Media.Imaging;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Printing
{
    public class ClientsPaginator : IDocumentCreator
    {
        /// <summary>
        /// Stays null until CreateDocument receives page info and a handled display mode; after
        /// that, every call returns this same instance.
        /// </summary>
        private RadDocument _doc;
        /// <summary>
        /// Display mode, chart items, table rows and grid columns are read from here only when the
        /// document is first built, not at construction.
        /// </summary>
        private readonly ClientsViewModel _dataContext;

        #region brushes

        /// <summary>
        /// Created lazily on the first GetBrush call and keyed by color, so repeated requests for
        /// one color share a single brush.
        /// </summary>
        private Dictionary<Color, Brush> _brushes;

        /// <summary>
        /// On a cache miss, creates a SolidColorBrush, freezes it so it becomes read-only and
        /// shareable, and stores it; later calls with the same color return that stored instance.
        /// </summary>
        private Brush GetBrush(Color color)
        {
            if (_brushes == null)
            {
                _brushes = new Dictionary<Color, Brush>();
            }
            Brush brush;
            if (!_brushes.TryGetValue(color, out brush))
            {
                brush = new SolidColorBrush(color);
                brush.Freeze();
                _brushes[color] = brush;
            }

            return brush;
        }

        #endregion
        public ClientsPaginator(ClientsViewModel dataContext)
        {
            _dataContext = dataContext;
            var settings = CompositionResolver.Instance.Resolve<IAdminSettings>();
        }


        /// <summary>
        /// Wraps the text in a single span: 11pt bold when isHeader is true, otherwise 10pt normal;
        /// for example, CreateTextParagraph(" ") yields a 10pt blank spacer line.
        /// </summary>
        public Paragraph CreateTextParagraph(string text, bool isHeader = false)
        {
            var span = new Span
            {
                Text = text,
                FontSize = isHeader ? 11 : 10,
                FontWeight = isHeader ? FontWeights.Bold : FontWeights.Normal
            };

            var par = new Paragraph();
            par.Inlines.Add(span);
            return par;
        }

        /// <summary>
        /// Exports the element to PNG in memory, decodes it into a BitmapImage and copies it into a
        /// WriteableBitmap, which is wrapped as an ImageInline; the element must already be
        /// measured and arranged, or the export has no size to render.
        /// </summary>
        private Paragraph GetImageElement(FrameworkElement chart)
        {
            var result = new Paragraph();

            using (var stream = new MemoryStream())
            {
                chart.ExportToImage(stream, new PngBitmapEncoder());
                stream.Flush();
                // The export leaves the stream at its end, so it is rewound here; otherwise the
                // decoder would read nothing.
                stream.Position = 0;

                var sources = new BitmapImage();
                sources.BeginInit();
                sources.StreamSource = stream;
                sources.EndInit();

                // The bitmap is built inside the using block, while the stream it decodes from is
                // still open.
                var image = new WriteableBitmap(sources);

                var img = new ImageInline(image);
                result.Inlines.Add(img);
            }

            return result;
        }

        //1. text
        //2. chart
        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            // Nothing can be laid out without page sizes, so the cached document, which may still
            // be null, is returned unchanged.
            if (pageInfo == null)
                return _doc;


            // Any other display mode builds nothing, and the call returns whatever _doc already
            // holds.
            switch (_dataContext.ChartVisibility)
            {
                case DisplayMode.Table:
                    CreateTableViewDocument(pageInfo);
                    break;
                case DisplayMode.PieChart:
                    CreatePieChartViewDocument(pageInfo);
                    break;
            }

            return _doc;
        }

        /// <summary>
        /// Page size and margins come from pageInfo. Chart items appear in the order that
        /// GetChartItems yields them, each as a header line followed by its chart image.
        /// </summary>
        private void CreatePieChartViewDocument(PageInfo pageInfo)
        {
            if (_doc == null)
            {
                _doc = new RadDocument
                {
                    LayoutMode = DocumentLayoutMode.Paged,
                    ParagraphDefaultSpacingAfter = 0,
                    ParagraphDefaultSpacingBefore = 0,
                    SectionDefaultPageMargin = new Padding(pageInfo.MarginLeft, pageInfo.MarginTop, pageInfo.MarginRight, pageInfo.MarginBottom),
                    SectionDefaultPageSize = new Size(pageInfo.MediaWidth, pageInfo.MediaHeight)
                };

                var section = new Section();
                _doc.Sections.Add(section);

                // A blank 10pt line at the top of the page, before the first header.
                section.Blocks.Add(CreateTextParagraph(" "));


                foreach (var item in _dataContext.GetChartItems())
                {
                    section.Blocks.Add(CreateTextParagraph(item.Header));
                    section.Blocks.Add(GetImageElement(CreateChart(item.Series)));
                }


                // Lays out the finished document at its default page size before CreateDocument
                // returns it.
                _doc.MeasureAndArrangeInDefaultSize();

                
            }
        }

        /// <summary>
        /// The grid view is never shown on screen; it is only configured and passed with pageInfo
        /// to CreateDocument, which produces the document stored in _doc.
        /// </summary>
        private void CreateTableViewDocument(PageInfo pageInfo)
        {
            if (_doc == null)
            {
                var grid = new Grid
                {
                    Width = pageInfo.ContentWidth,
                    Height = pageInfo.ContentHeight
                };
                Grid.SetRow(grid, 1);

                var gridView = new RadGridView
                {
                    AutoGenerateColumns = false,
                    ItemsSource = _dataContext.TableItems,
                    BorderThickness = new Thickness(0),
                    Margin = new Thickness(2, 10, 2, 2),
                    Background = GetBrush(Colors.Transparent),
                    IsHitTestVisible = false,
                    VerticalAlignment = VerticalAlignment.Top,
                    ShowColumnFooters = true
                };

                // AutoGenerateColumns is false, so these columns are the only ones the printed
                // table gets.
                gridView.Columns.AddRange(_dataContext.InitGridViewColumns());
                _doc = gridView.CreateDocument(pageInfo);
            }
        }

        /// <summary>
        /// Builds a 700x250 pie chart whose slice values come from Value and legend titles from the
        /// LegendLabel property. Slice labels are hidden.
        /// </summary>
        private FrameworkElement CreateChart(IEnumerable<PieChartItemViewModel> source)
        {
            var chart = new RadPieChart
            {
                BorderThickness = new Thickness(0),
                Width = 700,
                Palette = ChartPalettes.Windows8,
                Height = 250
            };

            var pairedPalette = new ChartPalette();
            pairedPalette.GlobalEntries.Add(new PaletteEntry(new SolidColorBrush(Color.FromArgb(255, 140, 238, 140)), null)); //green
            pairedPalette.GlobalEntries.Add(new PaletteEntry(new SolidColorBrush(Colors.Red), null)); //red
            pairedPalette.GlobalEntries.Add(new PaletteEntry(new SolidColorBrush(Colors.Gray), null)); //gray

            // Replaces the Windows8 palette set in the initializer, so slices take these three
            // entries in order.
            chart.Palette = pairedPalette;

            chart.Series.Add(new PieSeries
            {
                AngleRange = new AngleRange { StartAngle = 270, SweepAngle = 360 },
                ShowLabels = false,
                ItemsSource = source,
                ValueBinding = new GenericDataPointBinding<PieChartItemViewModel, double>
                {
                    ValueSelector = x => x.Value
                },
                LegendSettings = new DataPointLegendSettings
                {
                    TitleBinding = new PropertyNameDataPointBinding
                    {
                        PropertyName = "LegendLabel"
                    }
                }
            });

            // Measuring and arranging at the chart's own size gives it a layout without a visual
            // tree, which GetImageElement needs before exporting.
            chart.BeginInit();
            chart.Measure(new Size(chart.Width, chart.Height));
            chart.Arrange(new Rect(new Point(0, 0), chart.DesiredSize));
            chart.UpdateLayout();
            chart.EndInit();

            return chart;
        }

        public RadDocument Document
        {
            get { return _doc; }
        }
    }
}
