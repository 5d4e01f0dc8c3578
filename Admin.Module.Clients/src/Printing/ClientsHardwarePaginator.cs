/*
 * Builds a paged Telerik RadDocument that lists hardware inventory for clients. Each item gets a
 * heading line with the machine name, then one paragraph for each hardware field the print dialog
 * view model has switched on, then a blank spacer paragraph. The document is built lazily on the
 * first CreateDocument call and cached in _doc. Later calls return that same instance and ignore
 * their page info, so page size and margins always come from the first call. The items and dialog
 * flags are read only while building, so later flag changes do not reach an already built
 * document.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;
using Telerik.Windows.Documents.Model;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing
{
    /// <summary>
    /// Разбиение на части документа
    /// </summary>
	public class ClientsHardwarePaginator : IDocumentCreator
	{
        #region Fields

        /// <summary>
        /// Cached result of the first CreateDocument call; stays null until then and is never
        /// rebuilt.
        /// </summary>
        private RadDocument _doc;
        private readonly PrintClientsHardwareDialogViewModel _dlgModel;
        private readonly IList<HardwareInventoryItem> _items;

        #endregion

        #region Public interface

        public ClientsHardwarePaginator(IList<HardwareInventoryItem> items, PrintClientsHardwareDialogViewModel dlgModel)
        {
            _dlgModel = dlgModel;
            // A null list is replaced by an empty one, so CreateDocument then yields a document
            // with one empty section. The dialog model is not checked for null; it is only read
            // inside the per-item loop, so with no items it is never touched.
            _items = items ?? new List<HardwareInventoryItem>();
        }

        #endregion

        #region IDocumentCreator Members

        /// <summary>
        /// Создание документа.
        /// </summary>
        /// <param name="pageInfo">Параметры страниц документа</param>
        /// <returns>Документ</returns>
        public RadDocument CreateDocument(PageInfo pageInfo)
        {
            // Lazy build guard: only the first call builds content, and every later call skips
            // straight to returning the cached document.
            if (_doc == null)
            {
                // Default paragraph spacing before and after is zeroed so the many one-line
                // paragraphs stack without gaps. The page margin is taken from pageInfo in the
                // order left, top, right, bottom, and the page size from its media width and
                // height.
                _doc = new RadDocument {LayoutMode = DocumentLayoutMode.Paged, ParagraphDefaultSpacingAfter = 0, ParagraphDefaultSpacingBefore = 0, SectionDefaultPageMargin = new Telerik.Windows.Documents.Layout.Padding(pageInfo.MarginLeft, pageInfo.MarginTop, pageInfo.MarginRight, pageInfo.MarginBottom), SectionDefaultPageSize = new System.Windows.Size(pageInfo.MediaWidth, pageInfo.MediaHeight)};
                Section section = new Section();
                _doc.Sections.Add(section);
                // One converter instance is reused for the three size fields (Memory, SysDiskFree,
                // AllDisksFree) across all items.
                var converter = new MegaBytesToFileSizeConverter();
                // Blocks are appended in a fixed order per item: heading, then the enabled fields
                // in the order of the checks below, then the spacer.
                foreach(var item in _items)
                {
                    // The heading paragraph is the only one created with true as the second
                    // argument; every field paragraph passes false.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph($"{ResHelper<Res>.Get("ClientsPaginator.Client")} {item.MachineName}", true));
                    if(_dlgModel.PrintCpuName)
                    {
                        // For text fields a null or empty value prints the label followed by a
                        // space and nothing else, unlike the numeric fields, which print the
                        // shared "unknown" text.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.CpuName")} {(string.IsNullOrEmpty(item.CpuName) ? string.Empty : item.CpuName)}", false));
                    }
                    if(_dlgModel.PrintCpuSpeedMhz)
                    {
                        // A missing speed prints the "Common.Unknown" string from the Controls
                        // resource set; otherwise the value is placed into this module's
                        // CpuSpeedMhzFormat resource string with string.Format.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.CpuSpeedMhz")} {(!item.CpuSpeedMhz.HasValue ? ResHelper<Controls.Resources.Res>.Get("Common.Unknown") : string.Format(ResHelper<Res>.Get("ClientsHardwarePaginator.CpuSpeedMhzFormat"), item.CpuSpeedMhz))}", false));
                    }
                    if(_dlgModel.PrintCpuIdentifier)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.CpuIdentifier")} {(string.IsNullOrEmpty(item.CpuIdentifier) ? string.Empty : item.CpuIdentifier)}", false));
                    }
                    if(_dlgModel.PrintMemory)
                    {
                        // A missing value prints the shared "unknown" text; otherwise the
                        // converter is called with null target type, parameter and culture, and
                        // its result is inserted via string interpolation.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                               $"{ResHelper<Res>.Get("ClientsHardwarePaginator.Memory")} {(!item.Memory.HasValue ? ResHelper<Controls.Resources.Res>.Get("Common.Unknown") : converter.Convert(item.Memory, null, null, null))}", false));
                    }
                    if(_dlgModel.PrintSysDiskFree)
                    {
                        // Same null handling and conversion as Memory, applied to SysDiskFree.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                               $"{ResHelper<Res>.Get("ClientsHardwarePaginator.SysDiskFree")} {(!item.SysDiskFree.HasValue ? ResHelper<Controls.Resources.Res>.Get("Common.Unknown") : converter.Convert(item.SysDiskFree, null, null, null))}", false));
                    }
                    if(_dlgModel.PrintAllDisksFree)
                    {
                        // Same null handling and conversion as Memory, applied to AllDisksFree.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                               $"{ResHelper<Res>.Get("ClientsHardwarePaginator.AllDisksFree")} {(!item.AllDisksFree.HasValue ? ResHelper<Controls.Resources.Res>.Get("Common.Unknown") : converter.Convert(item.AllDisksFree, null, null, null))}", false));
                    }
                    if(_dlgModel.PrintSystemManufacturer)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.SystemManufacturer")} {(string.IsNullOrEmpty(item.SystemManufacturer) ? string.Empty : item.SystemManufacturer)}", false));
                    }
                    if(_dlgModel.PrintSystemProductName)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                            $"{ResHelper<Res>.Get("ClientsHardwarePaginator.SystemProductName")} {(string.IsNullOrEmpty(item.SystemProductName) ? string.Empty : item.SystemProductName)}", false));
                    }
                    if(_dlgModel.PrintSystemVersion)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.SystemVersion")} {(string.IsNullOrEmpty(item.SystemVersion) ? string.Empty : item.SystemVersion)}", false));
                    }
                    if(_dlgModel.PrintSystemFamily)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.SystemFamily")} {(string.IsNullOrEmpty(item.SystemFamily) ? string.Empty : item.SystemFamily)}", false));
                    }
                    if(_dlgModel.PrintBoardManufacturer)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BoardManufacturer")} {(string.IsNullOrEmpty(item.BoardManufacturer) ? string.Empty : item.BoardManufacturer)}", false));
                    }
                    if(_dlgModel.PrintBoardProduct)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BoardProduct")} {(string.IsNullOrEmpty(item.BoardProduct) ? string.Empty : item.BoardProduct)}", false));
                    }
                    if(_dlgModel.PrintBoardVersion)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BoardVersion")} {(string.IsNullOrEmpty(item.BoardVersion) ? string.Empty : item.BoardVersion)}", false));
                    }
                    if(_dlgModel.PrintBiosVendor)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BiosVendor")} {(string.IsNullOrEmpty(item.BiosVendor) ? string.Empty : item.BiosVendor)}", false));
                    }
                    if(_dlgModel.PrintBiosReleaseDate)
                    {
                        // The release date is printed as stored, with no date parsing or
                        // formatting.
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BiosReleaseDate")} {(string.IsNullOrEmpty(item.BiosReleaseDate) ? string.Empty : item.BiosReleaseDate)}", false));
                    }
                    if(_dlgModel.PrintBiosVersion)
                    {
                        section.Blocks.Add(PrintHelper.CreateTextParagraph(
                                                $"{ResHelper<Res>.Get("ClientsHardwarePaginator.BiosVersion")} {(string.IsNullOrEmpty(item.BiosVersion) ? string.Empty : item.BiosVersion)}", false));
                    }
                    // A paragraph holding a single space separates one client's block from the
                    // next; it is also added after the last item.
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(" ", false));
                }
            }
            // Returns the cached document, whether it was just built or built on an earlier call.
            return _doc;
        }

        /// <summary>
        /// Reads the cache without building it, so it is null until CreateDocument has been called
        /// once.
        /// </summary>
        public RadDocument Document => _doc;

        #endregion
    }
}
