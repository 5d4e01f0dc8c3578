/*
 * Turns server log entries into a paged Telerik RadDocument that can be previewed or printed. The
 * constructor fixes the entries and the columns. CreateDocument can then be called with any page
 * size and margins, and each call builds a fresh document with a single section. GetText formats
 * one column of one entry, putting a localized label before every column except the message.
 */
using System.Collections.Generic;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
using Telerik.Windows.Documents.Model;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Printing
{
    /// <summary>
    /// Builds the printout of server log entries: one block per entry, with a line for each chosen
    /// column in the order the columns are given.
    /// </summary>
    public class TemplatedProtocolsPaginator : IDocumentCreator
    {
        private readonly IList<ServerLogItem> _items;
        private readonly IList<ExportServerLogColumn> _columns;

        public TemplatedProtocolsPaginator(IList<ServerLogItem> items, IList<ExportServerLogColumn> columns)
        {
            // A null list becomes an empty one, so CreateDocument then returns a document with one
            // empty section instead of throwing.
            _items = items ?? new List<ServerLogItem>();
            _columns = columns ?? new List<ExportServerLogColumn>();
        }

        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            // Page size and margins come straight from pageInfo. Default paragraph spacing is
            // zero, so the blank paragraph added after each entry is the only thing that separates
            // entries.
            var document = new RadDocument
            {
                LayoutMode = DocumentLayoutMode.Paged,
                ParagraphDefaultSpacingAfter = 0,
                ParagraphDefaultSpacingBefore = 0,
                SectionDefaultPageMargin = new Telerik.Windows.Documents.Layout.Padding(pageInfo.MarginLeft, pageInfo.MarginTop, pageInfo.MarginRight, pageInfo.MarginBottom),
                SectionDefaultPageSize = new System.Windows.Size(pageInfo.MediaWidth, pageInfo.MediaHeight)
            };
            var section = new Section();
            document.Sections.Add(section);

            foreach (var item in _items)
            {
                // The first chosen column of an entry is printed as its header line.
                var isFirst = true;
                foreach (var column in _columns)
                {
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(GetText(item, column), isFirst));
                    isFirst = false;
                }

                // Added after every entry, the last one included. With no columns chosen, each
                // entry yields only this blank paragraph.
                section.Blocks.Add(PrintHelper.CreateTextParagraph(string.Empty));
            }

            return document;
        }

        private static string GetText(ServerLogItem item, ExportServerLogColumn column)
        {
            switch (column)
            {
                case ExportServerLogColumn.Date:
                    // The date is formatted with CultureInfo.CurrentCulture, so the same entry
                    // prints differently under different culture settings.
                    return $"{ResHelper<Res>.Get("Common.Date")} {item.Date.ToString(CultureInfo.CurrentCulture)}";

                case ExportServerLogColumn.MachineName:
                    return $"{ResHelper<Res>.Get("Common.MachineName")} {item.MachineName}";

                case ExportServerLogColumn.LogType:
                    return $"{ResHelper<Res>.Get("Common.Type")} {ServerLogTypeToStringConverter.Convert(item.LogType)}";

                // Any column not matched above prints the bare message with no label, and a null
                // message prints as an empty line.
                default:
                    return item.Message ?? string.Empty;
            }
        }
    }
}
