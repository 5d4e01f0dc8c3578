/*
 * Turns a list of report items into a paged RadDocument for printing, with page size and margins
 * taken from the PageInfo. Each item becomes a heading paragraph with its date, machine and
 * localized state. Optional virus, file, folder and user lines follow, each switched on by a Show
 * flag in the print dialog, then lines for the item's child entries and a blank separator
 * paragraph. What the file and folder lines show depends on the item's sender. The document is
 * built on the first CreateDocument call and cached in Document.
 */
using System.Collections.Generic;
using System.IO;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Telerik.Windows.Documents.Model;
using Res = Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Printing
{
    internal class ReportPaginator : IDocumentCreator
    {
        readonly PrintReportsDialogViewModel _dlgModel;
        readonly IList<ReportItemViewModel> _reportItems;

        public ReportPaginator(IList<ReportItemViewModel> reportItems, PrintReportsDialogViewModel dlgModel)
        {
            _reportItems = reportItems;
            _dlgModel = dlgModel;
        }

        /// <summary>
        /// Later calls return the cached document unchanged, so a different PageInfo passed
        /// afterwards has no effect.
        /// </summary>
        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            if (Document == null)
            {
                // Default paragraph spacing is zero, so the gaps between items come only from the
                // separator paragraph added below.
                Document = new RadDocument
                {
                    LayoutMode = DocumentLayoutMode.Paged,
                    ParagraphDefaultSpacingAfter = 0,
                    ParagraphDefaultSpacingBefore = 0,
                    SectionDefaultPageMargin = new Telerik.Windows.Documents.Layout.Padding(
                        pageInfo.MarginLeft,
                        pageInfo.MarginTop,
                        pageInfo.MarginRight,
                        pageInfo.MarginBottom),
                    SectionDefaultPageSize = new System.Windows.Size(
                        pageInfo.MediaWidth,
                        pageInfo.MediaHeight),
                };

                // All items go into this one section; with no items the document holds just this
                // empty section.
                var section = new Section();
                Document.Sections.Add(section);

                foreach (var currentItem in _reportItems)
                {
                    var sender = currentItem.Sender;
                    var fileName = currentItem.FileName.GetValidFileName();
                    var user = currentItem.UserName;
                    var virusName = currentItem.VirusName;

                    // Add date and state.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(
                        currentItem.Date + " - " + currentItem.MachineName + ": " +
                        StateToLocalizedStringConverter.Convert(sender, currentItem.State, currentItem.Error),
                        true));

                    if (_dlgModel.ShowVirus && !string.IsNullOrEmpty(virusName))
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                            ResHelper<Controls.Resources.Res>.Get("Common.VirusName") + ": " + virusName, false));
                    }

                    if (_dlgModel.ShowFile && !string.IsNullOrEmpty(fileName))
                    {
                        // File-type senders show only the name part, so "x\y.eml" prints "y.eml".
                        // Log treats the value as a URL and ExchangeMailStoreLog as a device, both
                        // with leading and trailing slashes and backslashes trimmed, so "/a/b/"
                        // prints "a/b". Other senders get no file line.
                        switch (sender)
                        {
                            case TabReport.Sender.ExchangeMail:
                            case TabReport.Sender.ExchangeMailStore:
                            case TabReport.Sender.File:
                            case TabReport.Sender.Mail:
                                section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                    ResHelper<Controls.Resources.Res>.Get("Common.File") + ": " + Path.GetFileName(fileName), false));
                                break;

                            case TabReport.Sender.Log:
                                section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                    ResHelper<Res>.Get("ReportsView.Url") + ": " + fileName.Trim(new[] { '/', '\\' }), false));
                                break;

                            case TabReport.Sender.ExchangeMailStoreLog:
                                section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                    ResHelper<Res>.Get("ReportsView.Device") + ": " + fileName.Trim(new[] { '/', '\\' }), false));
                                break;
                        }
                    }

                    if (_dlgModel.ShowFolder && !string.IsNullOrEmpty(fileName))
                    {
                        // The folder line covers fewer senders than the file line: Mail, Log and
                        // ExchangeMailStoreLog get none.
                        switch (sender)
                        {
                            case TabReport.Sender.ExchangeMail:
                            case TabReport.Sender.ExchangeMailStore:
                            case TabReport.Sender.File:
                                // Path.GetDirectoryName can throw for overlong paths or invalid
                                // characters. Those exceptions are swallowed so the item still
                                // prints without a folder line, and a bare file name gives an
                                // empty folder, which is skipped too.
                                try
                                {
                                    var folder = Path.GetDirectoryName(fileName);
                                    if (!string.IsNullOrEmpty(folder))
                                    {
                                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                            ResHelper<Controls.Resources.Res>.Get("Common.Folder") + ": " + folder, false));
                                    }
                                }
                                catch (PathTooLongException)
                                {
                                }
                                catch (System.ArgumentException)
                                {
                                }
                                break;
                        }
                    }

                    if (_dlgModel.ShowUser && !string.IsNullOrEmpty(user))
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                            ResHelper<Res>.Get("ReportsView.columnUser") + ": " + user, false));
                    }

                    // Child entries reuse the parent's sender and Show flags but print their full
                    // FileName rather than just the name part. They get no folder, user, URL or
                    // device lines.
                    foreach (var source in currentItem.Children)
                    {
                        if (_dlgModel.ShowVirus && !string.IsNullOrEmpty(source.VirusName))
                        {
                            section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                ResHelper<Controls.Resources.Res>.Get("Common.VirusName") + ": " + source.VirusName, false));
                        }

                        if (_dlgModel.ShowFile && !string.IsNullOrEmpty(source.FileName))
                        {
                            switch (sender)
                            {
                                case TabReport.Sender.ExchangeMail:
                                case TabReport.Sender.ExchangeMailStore:
                                case TabReport.Sender.File:
                                case TabReport.Sender.Mail:
                                    section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                        ResHelper<Controls.Resources.Res>.Get("Common.File") + ": " + source.FileName, false));
                                    break;
                            }
                        }
                    }

                    // A single-space paragraph separates consecutive items.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(" ", false));
                }
            }

            return Document;
        }

        /// <summary>
        /// Null until the first CreateDocument call.
        /// </summary>
        public RadDocument Document { get; private set; }
    }
}
