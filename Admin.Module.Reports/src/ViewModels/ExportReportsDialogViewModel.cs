/*
 * Drives a dialog that exports report entries to an XML file. Init takes the current tree node,
 * the selected report items and all items, stores their ID sets and picks between exporting
 * everything or only the selection. OnExport takes the ID set for the chosen mode and asks the UI
 * visualizer for a target file. It then builds the column list from the Export* flags, fetches the
 * matching report items asynchronously from the admin service and hands them to ExportItems, which
 * writes one XML row per item. Init must run before OnExport, because OnExport reads the ID sets
 * that Init stores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// Exported to MEF under IExportReportsDialogViewModel; the NonShared policy gives every import
    /// its own instance, so flags and ID sets are never shared between two dialogs.
    /// </summary>
    [Export(typeof(IExportReportsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ExportReportsDialogViewModel : ViewDialogModelBase, IExportReportsDialogViewModel
    {
        /// <summary>
        /// All exports AllIDs and Selection exports SelectedIDs; OnExport makes this choice from
        /// ExportReportMode when export starts.
        /// </summary>
        public enum ExportMode
        {
            All,
            Selection
        }

        private readonly IUIVisualizerService _uiVisualizer;

        private readonly IAdminServiceProvider _adminService;

        private ClientTreeSelectEventParam _currentTreeSelectEventParam;
        /// <summary>
        /// Tree node passed to Init; IsMailNode reads its type to decide whether the mail-only
        /// columns may be shown and exported. Only Init sets it, since the setter is private.
        /// </summary>
        public ClientTreeSelectEventParam CurrentTreeItem
        {
            get => _currentTreeSelectEventParam;
            private set
            {
                _currentTreeSelectEventParam = value;
                NotifyPropertyChanged(nameof(CurrentTreeItem));
            }
        }
        public System.Windows.Controls.Control View { get; private set; }
        public DelegateCommand ExportCommand { get; private set; }
        public DelegateCommand CancelCommand { get; private set; }

        private bool _exportOnlySelectionEnabled;
        /// <summary>
        /// True only when Init received a non-null, non-empty selection.
        /// </summary>
        public bool ExportOnlySelectionEnabled
        {
            get => _exportOnlySelectionEnabled;
            set
            {
                _exportOnlySelectionEnabled = value;
                NotifyPropertyChanged(nameof(ExportOnlySelectionEnabled));
            }
        }

        private ExportMode _exportReportMode;
        /// <summary>
        /// Set by Init and open to change through its public setter; OnExport reads it once to
        /// choose which ID set to export.
        /// </summary>
        public ExportMode ExportReportMode
        {
            get => _exportReportMode;
            set
            {
                _exportReportMode = value;
                NotifyPropertyChanged(nameof(ExportReportMode));
            }
        }

        private IDsParam _selectedIDs;
        /// <summary>
        /// IDs of the selected reports; after Init this is an empty set rather than null when no
        /// selection was passed.
        /// </summary>
        public IDsParam SelectedIDs
        {
            get => _selectedIDs;
            set
            {
                _selectedIDs = value;
                NotifyPropertyChanged(nameof(SelectedIDs));
            }
        }

        private IDsParam _allIDs;
        /// <summary>
        /// IDs of every report passed to Init, used in All mode.
        /// </summary>
        public IDsParam AllIDs
        {
            get => _allIDs;
            set
            {
                _allIDs = value;
                NotifyPropertyChanged(nameof(AllIDs));
            }
        }

        /// <summary>
        /// Set true when the export request is sent and back to false as soon as the result
        /// callback runs, before the file is written.
        /// </summary>
        public bool IsBusy { get => GetValue<bool>("IsBusy"); set => SetValue("IsBusy", value); }

        /// <summary>
        /// Each Export* flag lives in the base class value store under its own name and reads true
        /// until set, so a new dialog exports every column by default. OnExport checks the flags
        /// only while building the column list.
        /// </summary>
        public bool ExportClient { get => GetValue("ExportClient", true); set => SetValue("ExportClient", value); }

        public bool ExportTimeStamp { get => GetValue("ExportTimeStamp", true); set => SetValue("ExportTimeStamp", value); }

        public bool ExportFileMailContent { get => GetValue("ExportFileMailContent", true); set => SetValue("ExportFileMailContent", value); }

        public bool ExportVirus { get => GetValue("ExportVirus", true); set => SetValue("ExportVirus", value); }

        public bool ExportSender { get => GetValue("ExportSender", true); set => SetValue("ExportSender", value); }

        public bool ExportState { get => GetValue("ExportState", true); set => SetValue("ExportState", value); }

        public bool ExportUser { get => GetValue("ExportUser", true); set => SetValue("ExportUser", value); }

        public bool ExportArchive { get => GetValue("ExportArchive", true); set => SetValue("ExportArchive", value); }

        public bool ExportApplication { get => GetValue("ExportApplication", true); set => SetValue("ExportApplication", value); }

        public bool ExportEmailSenderAddress { get => GetValue("ExportEmailSenderAddress", true); set => SetValue("ExportEmailSenderAddress", value); }

        public bool ExportSpamLevel { get => GetValue("ExportSpamLevel", true); set => SetValue("ExportSpamLevel", value); }

        public bool ExportComment { get => GetValue("ExportComment", true); set => SetValue("ExportComment", value); }

        /// <summary>
        /// True only for Exchange, Postfix, server, client and group nodes, as in ReportsViewModel;
        /// false while no tree item is set.
        /// </summary>
        private bool IsMailNode =>
            CurrentTreeItem != null &&
            (CurrentTreeItem.Current.Type.IsExchangeNode() || CurrentTreeItem.Current.Type.IsPostfixNode() ||
             CurrentTreeItem.Current.Type == Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.Server ||
             CurrentTreeItem.Current.Type == Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.Client ||
             CurrentTreeItem.Current.Type == Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType.Group);

        /// <summary>
        /// The effective value is the stored flag AND IsMailNode, so outside mail nodes it reads
        /// false whatever was set. OnExport applies the same IsMailNode test to the matching
        /// column.
        /// </summary>
        public bool EmailSenderAddressVisible { get => GetValue("EmailSenderAddressVisible", true) && IsMailNode; set => SetValue("EmailSenderAddressVisible", value); }

        /// <summary>
        /// Same rule as EmailSenderAddressVisible, applied to the spam level column.
        /// </summary>
        public bool SpamProbabilityVisible { get => GetValue("SpamProbabilityVisible", true) && IsMailNode; set => SetValue("SpamProbabilityVisible", value); }

        /// <summary>
        /// Both services are supplied by MEF; the view is built here, so it exists before Init is
        /// called.
        /// </summary>
        [ImportingConstructor]
        public ExportReportsDialogViewModel
            (
                IUIVisualizerService uiVisualizer,
                IAdminServiceProvider adminService
             )
        {
            _uiVisualizer = uiVisualizer;
            _adminService = adminService;
            // The commands exist before the view receives this instance as its DataContext, so its
            // command bindings find them on the first attach.
            ExportCommand = new DelegateCommand(OnExport);
            CancelCommand = new DelegateCommand(OnCancel);
            // Each instance creates its own dialog view and binds it to itself through
            // DataContext.
            View = new ExportReportsDialog();
            View.DataContext = this;
        }

        /// <summary>
        /// Stores the tree node and both ID sets and picks the default mode. selectedItems may be
        /// null; items may not, because LINQ Select throws on a null source.
        /// </summary>
        public void Init(ClientTreeSelectEventParam currentTreeSelectEventParam,
            IEnumerable<ReportItemViewModel> selectedItems, IEnumerable<ReportItemViewModel> items)
        {
            CurrentTreeItem = currentTreeSelectEventParam;
            // Example: a null or empty selection gives false here and All below; three selected
            // items give true and Selection.
            ExportOnlySelectionEnabled = selectedItems?.Any() ?? false;
            ExportReportMode = (selectedItems == null) || !selectedItems.Any() ? ExportMode.All : ExportMode.Selection;
            AllIDs = new IDsParam(items.Select(rep => rep.IDParam));
            // A null selection is replaced by an empty sequence, so SelectedIDs is never null
            // after Init.
            SelectedIDs = new IDsParam((selectedItems ?? Enumerable.Empty<ReportItemViewModel>()).Select(rep => rep.IDParam));
        }

        /// <summary>
        /// Writes a UTF-8 XML document with a report root and one row element per item. Each row
        /// holds one child element per column, in list order, named after the enum value. Output
        /// goes straight to s; the caller owns the stream and disposes it.
        /// </summary>
        private static void ExportItems(List<ExportReportItem> items, List<ExportReportColumn> columns, Stream s)
        {
            // Null or empty input writes nothing at all: no declaration and no root element.
            if (items == null || items.Count < 1)
            {
                return;
            }

            // Server names are compared across the whole batch. Two items from the same server
            // give one distinct name and no ServerName element; items from two servers give two,
            // so every row gets a ServerName.
            bool multipleServers = items.Select(r => r.ServerName).Distinct().Count() > 1;

            // With the declaration kept and UTF-8 set, the output opens with an XML declaration
            // naming that encoding.
            var xwsCDXML = new XmlWriterSettings
            {
                OmitXmlDeclaration = false,
                Encoding = Encoding.UTF8
            };

            // Disposing the writer flushes the buffered XML into the stream before the caller
            // closes it.
            using (var xmlWriter = XmlWriter.Create(s, xwsCDXML))
            {

                //write the root element     
                xmlWriter.WriteStartElement("report");
                //write multiple rows (items) 
                foreach (var r in items)
                {
                    //write the start of innerElement 
                    xmlWriter.WriteStartElement("row");
                    // ServerName is written before the chosen columns, so when present it is
                    // always the first child of a row.
                    if (multipleServers)
                    {
                        xmlWriter.WriteStartElement("ServerName");
                        xmlWriter.WriteValue(r.ServerName);
                        xmlWriter.WriteEndElement();
                    }

                    // Element order follows the list built in OnExport, so reordering the flag
                    // checks there reorders the children of every row.
                    foreach (ExportReportColumn c in columns)
                    {
                        //write the start of innerElement 
                        xmlWriter.WriteStartElement(c.ToString());
                        //write the text with the encoding 

                        switch (c)
                        {
                            case ExportReportColumn.Client:
                                {
                                    xmlWriter.WriteValue(r.MachineName);
                                    break;
                                }
                            case ExportReportColumn.TimeStamp:
                                {
                                    // The timestamp goes through its default ToString, unlike the
                                    // comment date below, which uses a fixed pattern.
                                    xmlWriter.WriteValue(r.Date.ToString());
                                    break;
                                }
                            case ExportReportColumn.File:
                                {
                                    xmlWriter.WriteValue(r.FileName);
                                    break;
                                }
                            case ExportReportColumn.Virus:
                                {
                                    xmlWriter.WriteValue(r.VirusName);
                                    break;
                                }
                            case ExportReportColumn.Sender:
                                {
                                    // The sender code is turned into localized text by the shared
                                    // converter.
                                    xmlWriter.WriteValue(Admin.Controls.Converters.StateToLocalizedStringConverter.ConvertSender(r.Sender.Value));
                                    break;
                                }
                            case ExportReportColumn.State:
                                {
                                    // The state text depends on sender, state and error together,
                                    // so all three are passed to the converter.
                                    xmlWriter.WriteValue(StateToLocalizedStringConverter.Convert(r.Sender.Value, r.State.Value, r.Error.Value));
                                    break;
                                }
                            case ExportReportColumn.Archive:
                                {
                                    xmlWriter.WriteValue(r.ArchiveName);
                                    break;
                                }
                            case ExportReportColumn.User:
                                {
                                    // An Exchange sender other than ExchangeAs and ExchangeKes
                                    // with an empty user name gets the localized public folder
                                    // text; every other row writes UserName as it is.
                                    xmlWriter.WriteValue(((r.Sender.Value.IsExchange() && r.Sender != Sender.ExchangeAs
                                                          && r.Sender != Sender.ExchangeKes
                                                          && string.IsNullOrEmpty(r.UserName)) ? ResHelper<Admin.Controls.Resources.Res>.Get("Common.PublicFolder") : r.UserName));
                                    break;
                                }
                            case ExportReportColumn.EmailSenderAddress:
                                {
                                    xmlWriter.WriteValue(r.EmailSenderAddress);
                                    break;
                                }
                            case ExportReportColumn.SpamLevel:
                                {
                                    // Only Max, High and Med map to text. Any other level leaves
                                    // an empty SpamLevel element, because the start and end tags
                                    // are written either way.
                                    if (r.SpamLevel == (int)SpamLevel.Max)
                                    {
                                        xmlWriter.WriteValue(ResHelper<Resources.Res>.Get("ReportsView.SpamVeryHigh"));
                                    }
                                    else if (r.SpamLevel == (int)SpamLevel.High)
                                    {
                                        xmlWriter.WriteValue(ResHelper<Admin.Controls.Resources.Res>.Get("Common.High"));
                                    }
                                    else if (r.SpamLevel == (int)SpamLevel.Med)
                                    {
                                        xmlWriter.WriteValue(ResHelper<Resources.Res>.Get("ReportsView.SpamMedium"));
                                    }

                                    break;
                                }
                            case ExportReportColumn.Comment:
                                {
                                    // A row without a comment gets an empty Comment element. With
                                    // one, the text is the comment date in day.month.year form, a
                                    // dash, then the comment.
                                    if (r.CommentItem != null)
                                    {
                                            xmlWriter.WriteValue($"{r.CommentItem.Date.ToString("dd.MM.yyyy")} - {r.CommentItem.Comment}");
                                    }
                                    break;
                                }
                        }

                        //write the end of innerElement 
                        xmlWriter.WriteEndElement();
                    }

                    //write the end of innerElement 
                    xmlWriter.WriteEndElement();
                }
                //write the end of rootElement 
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Runs from ExportCommand. Returns early when the chosen ID set is empty; otherwise it
        /// shows the save dialog and then asks for the dialog to close.
        /// </summary>
        private void OnExport(object o)
        {
            // Reads the backing fields, which hold the same values as AllIDs and SelectedIDs.
            var temp = ExportReportMode == ExportMode.All ? _allIDs : _selectedIDs;
            // This return comes before RaiseCloseRequest, so with nothing to export the dialog
            // stays open.
            if (!temp.Any())
            {
                return;
            }
            // The callback receives the stream for the chosen file and an error text, and does the
            // rest of the export.
            _uiVisualizer.ShowSaveFileDialog(this,
                    new FileDialogOptions
                    {
                        Title = ResHelper<Resources.Res>.Get("ReportsView.mnuItemExportReports"),
                        FileName = $"{ResHelper<Resources.Res>.Get("ExportReportsDialog.DefFileNameReports")}.xml",
                        DefaultExt = ".xml",
                        Filter =
                            $"{ResHelper<Resources.Res>.Get("ExportReportsDialog.FileType")}(.xml)|*.xml",
                    },
                    (stream, file, error) =>
                    {
                        // A non-empty error is shown and nothing is exported.
                        if (!string.IsNullOrEmpty(error))
                        {
                            _uiVisualizer.ShowError(error);
                            return;
                        }

                        // A null stream with no error ends the callback without exporting.
                        if (stream != null)
                        {
                            // The columns are fixed here, so changing a flag after this point does
                            // not affect this export.
                            List<ExportReportColumn> columns = new List<ExportReportColumn>();

                            if (ExportState)
                            {
                                columns.Add(ExportReportColumn.State);
                            }

                            if (ExportClient)
                            {
                                columns.Add(ExportReportColumn.Client);
                            }

                            if (ExportTimeStamp)
                            {
                                columns.Add(ExportReportColumn.TimeStamp);
                            }

                            if (ExportSender)
                            {
                                columns.Add(ExportReportColumn.Sender);
                            }

                            if (ExportUser)
                            {
                                columns.Add(ExportReportColumn.User);
                            }

                            if (ExportVirus)
                            {
                                columns.Add(ExportReportColumn.Virus);
                            }

                            if (ExportFileMailContent)
                            {
                                columns.Add(ExportReportColumn.File);
                            }

                            if (ExportArchive)
                            {
                                columns.Add(ExportReportColumn.Archive);
                            }

                            // Mail-only columns need both their flag and IsMailNode; on other
                            // nodes they are left out even when flagged.
                            if (ExportEmailSenderAddress
                                && IsMailNode)
                            {
                                columns.Add(ExportReportColumn.EmailSenderAddress);
                            }

                            if (ExportSpamLevel
                                && IsMailNode)
                            {
                                columns.Add(ExportReportColumn.SpamLevel);
                            }

                            if (ExportComment)
                            {
                                columns.Add(ExportReportColumn.Comment);
                            }

                            // Marks the view model busy while the report items are fetched.
                            IsBusy = true;
                            // temp is sent as the request parameter; the Begin/End pair fetches
                            // the report items for those IDs and hands the list to the lambda.
                            _adminService.InvokeAsync<IDsParam, List<ExportReportItem>>(e => e.BeginExportReportItems, e => e.EndExportReportItems, temp,
                                (List<ExportReportItem> r) =>
                                {
                                    // Busy is cleared before writing starts, so the flag covers
                                    // only the fetch.
                                    IsBusy = false;
                                    try
                                    {
                                        // The using disposes the stream after ExportItems, even
                                        // when ExportItems throws.
                                        using (stream)
                                        {
                                            ExportItems(r, columns, stream);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        // error is empty at this point, since a non-empty value
                                        // returned earlier, so the check below fires only when
                                        // writing threw.
                                        error = e.Message;
                                    }

                                    if (!string.IsNullOrEmpty(error))
                                    {
                                        _uiVisualizer.ShowError(error);
                                    }
                                });
                        }
                    });
            // The close request is raised once ShowSaveFileDialog returns; the fetch and the write
            // carry on in their callbacks.
            RaiseCloseRequest(true);
        }

        /// <summary>
        /// Closes the dialog with the same argument as OnExport, without exporting anything.
        /// </summary>
        private void OnCancel(object obj)
        {
            RaiseCloseRequest(true);
        }
    }
}
