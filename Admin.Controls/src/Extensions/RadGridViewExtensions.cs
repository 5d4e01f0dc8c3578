/*
 * Turns a Telerik RadGridView into a paged RadDocument holding one table, sized from a PageInfo.
 * CreateDocument fills the table in order: an optional bold header row, one data row per grid item
 * via AddDataRows, then an optional footer row of aggregate results. Every cell holds one
 * paragraph with one span, written by AddCellValue or AddHeaderValue, which replace empty text
 * with a space.
 */
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Extensions
{
    /// <summary>
    /// Adds the ability to export a <see cref="RadGridView"/> to a Document instance.
    /// </summary>
    public static class RadGridViewExtensions
    {
        /// <summary>
        /// Creates a <see cref="RadDocument"/> from the supplied RadGridView.
        /// </summary>
        /// <param name="grid">The RadGridView instance to create the document from.</param>
        /// <param name="pageInfo">The settings used to layout the document.</param>
        /// <returns></returns>
        public static RadDocument CreateDocument(this RadGridView grid, PageInfo pageInfo)
        {
            // Only bound columns are exported, sorted by DisplayIndex so the order matches what
            // the user sees; this one list fixes the cell order of the header, data and footer
            // rows.
            var columns = grid.Columns.OfType<GridViewBoundColumnBase>().OrderBy(c => c.DisplayIndex).ToList();

            var table = new Table();
            // The table's preferred width is the printable content width, and AutoFit lets column
            // widths follow the Auto preferred widths set on each cell.
            table.PreferredWidth = new TableWidthUnit(pageInfo.ContentWidth);
            table.LayoutMode = TableLayoutMode.AutoFit;

            var document = new RadDocument();
            document.LayoutMode = DocumentLayoutMode.Paged;
            document.ParagraphDefaultSpacingAfter = 0;
            document.ParagraphDefaultSpacingBefore = 0;
            document.SectionDefaultPageMargin = new Padding(pageInfo.MarginLeft, pageInfo.MarginTop,
                pageInfo.MarginRight, pageInfo.MarginBottom);
            document.SectionDefaultPageSize = new System.Windows.Size(pageInfo.MediaWidth, pageInfo.MediaHeight);

            var section = new Section();
            section.Blocks.Add(table);
            document.Sections.Add(section);

            if (grid.ShowColumnHeaders)
            {
                var headerRow = new TableRow();
                for (var i = 0; i < columns.Count(); i++)
                {
                    var headerCell = new TableCell();
                    AddHeaderValue(headerCell, columns[i].Header as string);
                    headerCell.PreferredWidth = new TableWidthUnit(TableWidthUnitType.Auto);
                    headerRow.Cells.Add(headerCell);
                }
                table.Rows.Add(headerRow);
            }

            // Adds one row per entry in grid.Items between header and footer; with no items and
            // both header and footer off, the table has no rows.
            AddDataRows(table, grid.Items, columns);

            if (grid.ShowColumnFooters)
            {
                // Aggregates are recalculated first so AggregateResults reflects the current items
                // before footer values are read.
                grid.CalculateAggregates();
                var footerRow = new TableRow();
                for (var i = 0; i < columns.Count(); i++)
                {
                    var footerCell = new TableCell();
                    if (columns[i].AggregateFunctions.Any())
                    {
                        // Only the column's first aggregate function is shown, matched by function
                        // name against the grid's AggregateResults; a missing result leaves the
                        // footer cell blank.
                        var functionName = columns[i].AggregateFunctions.First().FunctionName;
                        var result = grid.AggregateResults.FirstOrDefault(a => a.FunctionName == functionName);
                        AddHeaderValue(footerCell, result != null ? result.FormattedValue.ToString() : string.Empty);
                    }
                    else
                    {
                        AddHeaderValue(footerCell, string.Empty);
                    }
                    footerCell.PreferredWidth = new TableWidthUnit(TableWidthUnitType.Auto);
                    footerRow.Cells.Add(footerCell);
                }
                table.Rows.Add(footerRow);
            }

            return document;
        }

        /// <summary>
        /// Each item becomes one row with one cell per column, in column order; GetValueForItem
        /// gives that column's value, and null becomes an empty string, which AddCellValue turns
        /// into a space.
        /// </summary>
        private static void AddDataRows(Table table, System.Collections.IList items,
            System.Collections.Generic.IList<GridViewBoundColumnBase> columns)
        {
            for (int r = 0; r < items.Count; r++)
            {
                var row = new TableRow();
                for (var i = 0; i < columns.Count(); i++)
                {
                    var cell = new TableCell();
                    var value = columns[i].GetValueForItem(items[r]);
                    AddCellValue(cell, value != null ? value.ToString() : string.Empty);
                    cell.PreferredWidth = new TableWidthUnit(TableWidthUnitType.Auto);
                    row.Cells.Add(cell);
                }
                table.Rows.Add(row);
            }
        }

        private static void AddCellValue(TableCell cell, string value)
        {
            var paragraph = new Paragraph();
            cell.Blocks.Add(paragraph);
            var span = new Span();
            if (string.IsNullOrEmpty(value))
            {
                value = " "; //If the cell is blank, the 'cell is 'so-blank' that it falls through the 
                // crack between pages (only to be detected by human quality control). So we just use a 
                // space instead.
            }
            span.Text = value;
            // Data cells use 10pt regular text, one point smaller than the 11pt bold of header and
            // footer cells.
            span.FontSize = 10;    
            paragraph.Inlines.Add(span);
        }

        private static void AddHeaderValue(TableCell cell, string value)
        {
            var paragraph = new Paragraph();
            cell.Blocks.Add(paragraph);
            var span = new Span();
            if (string.IsNullOrEmpty(value))
            {
                // Header and footer cells get the same space substitution as data cells, for the
                // reason given in AddCellValue.
                value = " ";
            }
            span.Text = value;
            span.FontSize = 11;
            span.FontWeight = System.Windows.FontWeights.Bold;
            paragraph.Inlines.Add(span);
        }
    }
}
