/*
 * Builds a printable paged document for the hitlist sender statistics. The document starts with a
 * blank line, then one text line per row reading "source: count" plus a localized infections
 * label. Two blank lines follow, and then an image of a 700x500 pie chart of the same rows. The
 * document is built only on the first call that receives page info, cached in _doc and returned
 * unchanged afterwards.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Telerik.Windows.Documents.Model;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources;
using ChartPalettes = Telerik.Windows.Controls.ChartView.ChartPalettes;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Printing
{
    public class HitlistSenderPaginator : IDocumentCreator
    {
        private RadDocument _doc;
        /// <summary>
        /// Read only when the document is first built, so rows added or changed later do not appear
        /// in the cached document.
        /// </summary>
        private readonly ObservableCollection<HitlistSenderViewModel.GridRow> _chartData;

        public HitlistSenderPaginator(ObservableCollection<HitlistSenderViewModel.GridRow> chartData)
        {
            _chartData = chartData;
        }

        /// <summary>
        /// Slice values come from Count, legend titles from LegendLabel, and labels are hidden. The
        /// chart is measured and arranged off screen so it can be exported to an image.
        /// </summary>
        protected FrameworkElement CreateChart()
        {
            var chart = new RadPieChart
            {
                BorderThickness = new Thickness(0),
                Width = 700,
                Palette = ChartPalettes.Windows8,
                Height = 500,
            };

            chart.Series.Add(new PieSeries
            {
                AngleRange = new AngleRange { StartAngle = 270, SweepAngle = 360 },
                ShowLabels = false,
                ItemsSource = _chartData,
                ValueBinding = new GenericDataPointBinding<HitlistSenderViewModel.GridRow, int>
                {
                    ValueSelector = x => x.Count
                },

                LegendSettings = new DataPointLegendSettings
                {
                    TitleBinding = new PropertyNameDataPointBinding
                    {
                        PropertyName = "LegendLabel"
                    }
                }
            });

            chart.BeginInit();
            chart.Measure(new Size(chart.Width, chart.Height));
            chart.Arrange(new Rect(new Point(0, 0), chart.DesiredSize));
            chart.UpdateLayout();
            chart.EndInit();
            return chart;
        }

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
