/*
 * Builds a paged Telerik RadDocument that lists software inventory items for printing, with each
 * optional field switched by the print dialog view model's flags. CreateDocument builds the
 * document on its first call and caches it. Later calls and the Document property return that same
 * instance, whatever PageInfo is passed. For each item it writes a client line, the chosen fields,
 * and optionally indented update details, then a blank paragraph. The update details come from the
 * details list by matching ParentID to the item's ID.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;
using ControlsRes = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing
{
    public class ClientsSoftwarePaginator : IDocumentCreator
    {
        /// <summary>
        /// Flags are read only while the document is first built; changing them afterwards does not
        /// alter the cached document.
        /// </summary>
        private readonly PrintClientsSoftwareDialogViewModel _dlgModel;
        private readonly IList<SoftwareInventoryItem> _items;
        private readonly IList<SoftwareInventoryItem> _detailsItems;

        private RadDocument _doc;

        public ClientsSoftwarePaginator(IList<SoftwareInventoryItem> items, IList<SoftwareInventoryItem> detailsItems, PrintClientsSoftwareDialogViewModel dlgModel)
        {
            _dlgModel = dlgModel;
            // A null item list yields a document with one empty section.
            _items = items ?? new List<SoftwareInventoryItem>();
            // May be null; update details are then skipped by the check further down.
            _detailsItems = detailsItems;
        }

        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            // Built once; margins and page size come from the first PageInfo only.
            if (_doc == null)
            {
                // Zero paragraph spacing packs the lines; the blank paragraph added per item is
                // the only separation.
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

                foreach (var item in _items)
                {
                    // Concatenating a null MachineName yields just the label and a space.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsPaginator.Client") + " " + item.MachineName, true));                                   
                    
                    if (_dlgModel.PrintServerName)
                    {
                        // A null or empty value prints only the label and a trailing space.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.ServerName") + " " + (string.IsNullOrEmpty(item.ServerName) ? string.Empty : item.ServerName), false));
                    }
                    if (_dlgModel.PrintDisplayName)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.DisplayName") + " " + (string.IsNullOrEmpty(item.ProgramName) ? string.Empty : item.ProgramName), false));
                    }
                    if (_dlgModel.PrintInstallDate)
                    {
                        // Missing dates print the shared "Common.Unknown" resource; present dates
                        // use ToShortDateString, which follows the current culture.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.InstallDate") + " " + (item.InstallDate.HasValue ? item.InstallDate.Value.ToShortDateString() : ResHelper<ControlsRes>.Get("Common.Unknown")), false));
                    }
                    if (_dlgModel.PrintVersion)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.Version") + " " + (string.IsNullOrEmpty(item.Version) ? string.Empty : item.Version), false));
                    }
                    if (_dlgModel.PrintPublisher)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.Publisher") + " " + (string.IsNullOrEmpty(item.Publisher) ? string.Empty : item.Publisher), false));
                    }
                    if (_dlgModel.PrintUserSid)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsSoftwarePaginator.UserSid") + " " + (string.IsNullOrEmpty(item.UserSid) ? string.Empty : item.UserSid), false));
                    }

                    // All three conditions are required: HasDetails alone does not print details
                    // when the dialog flag is off or no details list was given.
                    if (_dlgModel.PrintUpdateDetails && item.HasDetails && _detailsItems != null)
                    {
                        // The heading is written only if at least one child matches, so an item
                        // flagged HasDetails with no matching children gets no empty heading.
                        if (_detailsItems.Any(i => i.ParentID == item.ID))
                        {
                            section.Blocks.Add(PrintHelper.CreateTextParagraph("\t" + ResHelper<Res>.Get("ClientsSoftwarePaginator.UpdateDetails") + " " + item.ProgramName, true));
                        }

                        // The whole details list is scanned for every item, and children print in
                        // the list's own order.
                        foreach (var softwareInventoryItem in _detailsItems)
                        {
                            if (softwareInventoryItem.ParentID == item.ID)
                            {
                                // Detail fields use their own dialog flags, separate from the
                                // parent item's flags.
                                if (_dlgModel.PrintDetailName)
                                {
                                    section.Blocks.Add(PrintHelper.CreateTextParagraph("\t" + ResHelper<Res>.Get("ClientsSoftwarePaginator.DisplayName") + " " + softwareInventoryItem.ProgramName, false));
                                }
                                if (_dlgModel.PrintDetailVersion)
                                {
                                    section.Blocks.Add(PrintHelper.CreateTextParagraph("\t" + ResHelper<Res>.Get("ClientsSoftwarePaginator.Version") + " " + softwareInventoryItem.Version, false));
                                }
                                if (_dlgModel.PrintDetailInstallDate)
                                {
                                    section.Blocks.Add(PrintHelper.CreateTextParagraph("\t" + ResHelper<Res>.Get("ClientsSoftwarePaginator.InstallDate") + " " + (softwareInventoryItem.InstallDate.HasValue ? softwareInventoryItem.InstallDate.Value.ToShortDateString() : ResHelper<ControlsRes>.Get("Common.Unknown")), false));
                                }
                            }
                        }
                    }
                    
                    // A single-space paragraph closes each item as a visual separator.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(" ", false));
                }
            }
            return _doc;
        }

        /// <summary>
        /// Null until CreateDocument has run once.
        /// </summary>
        public RadDocument Document
        {
            get { return _doc; }
        }
    }
}
