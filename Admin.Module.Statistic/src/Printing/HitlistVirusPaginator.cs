/*
 * Builds a printable paged document for the hitlist virus statistics. The document starts with a
 * blank line, then one text line per row reading "source: count" plus a localized infections
 * label. Two blank lines follow, and then an image of a 700x500 bar chart of the same rows. The
 * document is built only on the first call that receives page info, cached in _doc and returned
 * unchanged afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Media.Imaging;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;
using ChartPalettes = Telerik.Windows.Controls.ChartView.ChartPalettes;
using LinearAxis = Telerik.Windows.Controls.ChartView.LinearAxis;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Printing
{
    public class HitlistVirusPaginator : IDocumentCreator
    {
        private RadDocument _doc;
        /// <summary>
        /// Read only when the document is first built, so rows added or changed later do not appear
        /// in the cached document.
        /// </summary>
        private readonly ObservableCollection<HitlistVirusViewModel.GridRow> _chartData;
        
        public HitlistVirusPaginator(ObservableCollection<HitlistVirusViewModel.GridRow> chartData)
        {
            _chartData = chartData;
        }
       
        /// <summary>
        /// Values sit on the horizontal linear axis and categories on the vertical axis, so each
        /// row becomes a horizontal bar. The bar is labelled by its Source property and its length
        /// is its Count.
        /// </summary>
        protected RadCartesianChart CreateChart()
        {
            var chart = new RadCartesianChart
            {
                BorderThickness = new Thickness(0),
                Width = 700,
                Palette = ChartPalettes.Windows8,
                Height = 500,
                HorizontalAxis = new LinearAxis(),
                VerticalAxis = new CategoricalAxis()
            };

            chart.BeginInit();
            chart.Series.Add(new BarSeries
            {
                ItemsSource = _chartData,
                CategoryBinding = new PropertyNameDataPointBinding
                {
                    PropertyName = "Source"
                },
                ValueBinding = new GenericDataPointBinding<HitlistVirusViewModel.GridRow, int>
                {
                    ValueSelector = x => x.Count
                }
            });

            // Measuring and arranging at 700x500 gives the chart a layout without a visual tree,
            // which the image export needs.
            chart.Measure(new Size(chart.Width, chart.Height));
            chart.Arrange(new Rect(new Point(0, 0), chart.DesiredSize));
            chart.UpdateLayout();
            chart.EndInit();

            return chart;
        }

        //1.text
        //2.chart
        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            // With null page info, or once a document exists, the call skips building and returns
            // _doc, which is null if nothing has been built yet.
            if (_doc == null && pageInfo != null)
            {
                _doc = new RadDocument
                {
                    LayoutMode = DocumentLayoutMode.Paged,
                    ParagraphDefaultSpacingAfter = 0,
                    ParagraphDefaultSpacingBefore = 0,
                    SectionDefaultPageMargin = new Telerik.Windows.Documents.Layout.Padding(pageInfo.MarginLeft, pageInfo.MarginTop, pageInfo.MarginRight, pageInfo.MarginBottom),
                    SectionDefaultPageSize = new Size(pageInfo.MediaWidth, pageInfo.MediaHeight)
                };

                var section = new Section();
                _doc.Sections.Add(section);

                section.Blocks.Add(PrintHelper.CreateTextParagraph(" "));

                foreach (var item in _chartData)
                {
                    // For a row with Source "A" and Count 3, this yields "A: 3 " followed by the
                    // label; the count is formatted with the current culture.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", item.Source, item.Count, ResHelper<Res>.Get("HitlistVirusView.Infections"))));
                }

                section.Blocks.Add(PrintHelper.CreateTextParagraph(" "));
                section.Blocks.Add(PrintHelper.CreateTextParagraph(" "));

                // The chart image comes after the list and its two spacer lines.
                section.Blocks.Add(PrintHelper.GetImageParagraphFromChart(CreateChart()));
                // Lays out the finished document at its default page size before it is returned.
                _doc.MeasureAndArrangeInDefaultSize();

                
            }
            return _doc;
        }

        /// <summary>
        /// Null until CreateDocument has been called with page info.
        /// </summary>
        public RadDocument Document
        {
            get { return _doc; }
        }
    }
}
