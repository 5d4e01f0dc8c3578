/*
 * View model for a dialog that prints or previews server log entries. Init records the selected
 * items and all items and chooses whether to print the selection or everything. Print builds the
 * column list from the Show flags and passes a paginator over the chosen items to a PrintHelper,
 * which either prints directly or is handed to a preview dialog. Until Init supplies items, Print
 * does nothing and returns true. With the NonShared policy, MEF creates a new instance for each
 * import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [System.ComponentModel.Composition.Export(typeof(IPrintLogsDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PrintLogsDialogViewModel : ViewDialogModelBase, IPrintLogsDialogViewModel
    {
        public enum PrintAreaType
        {
            PrintSelection = 0,
            PrintAll  = 1
        }

        public System.Windows.Controls.Control View { get; private set; }

        public PrintAreaType PrintArea
        {
            get { return this._printArea; }
            set
            {
                if (_printArea != value)
                {
                    _printArea = value;
                    NotifyPropertyChanged("PrintArea");
                }
            }
        }

        /// <summary>
        /// Defaults to true, but Init overwrites it, so it is true only when a non-empty selection
        /// exists.
        /// </summary>
        public bool PrintOnlySelectionEnabled { get { return GetValue<bool>("PrintOnlySelectionEnabled",true); } set { SetValue("PrintOnlySelectionEnabled", value); } }

        public bool ShowMachineName { get { return GetValue<bool>("ShowMachineName", true); } set { SetValue("ShowMachineName", value); } }
        public bool ShowDate { get { return GetValue<bool>("ShowDate", true); } set { SetValue("ShowDate", value); } }
        public bool ShowType { get { return GetValue<bool>("ShowType", true); } set { SetValue("ShowType", value); } }
        public bool ShowContent { get { return GetValue<bool>("ShowContent", true); } set { SetValue("ShowContent", value); } }      

        // protect the default state
        private PrintAreaType _printArea = PrintAreaType.PrintAll;

        private readonly IUIVisualizerService _uiVisualizer;

        private IEnumerable<ServerLogItem> _selected;
        private IEnumerable<ServerLogItem> _items;

        [ImportingConstructor]
        public PrintLogsDialogViewModel(IUIVisualizerService uiVisualizer)
        {
            this._uiVisualizer = uiVisualizer;
            // The dialog view is created here and bound to this instance.
            this.View = new PrintLogsDialog();
            this.View.DataContext = this;
        }        

        public void Init(IEnumerable<ServerLogItem> selected, IEnumerable<ServerLogItem> items)
        {
            // A null or empty selection forces PrintAll, and the selection option is then disabled
            // through PrintOnlySelectionEnabled.
            if (selected == null || !selected.Any())
            {
                this.PrintArea = PrintAreaType.PrintAll;
            }
            else
            {
                this.PrintArea = PrintAreaType.PrintSelection;
            }

            this.PrintOnlySelectionEnabled = this.PrintArea == PrintAreaType.PrintSelection;

            this._selected = selected;
            this._items = items;
        }

        public bool Print(bool preview)
        {
            // Having no items counts as nothing to do rather than as a failure.
            if (_items == null)
                return true;

            // Columns are added in the fixed order Message, Date, MachineName, Type, skipping any
            // that are switched off.
            List<ExportServerLogColumn> columns = new List<ExportServerLogColumn>();
            if (ShowContent)
                columns.Add(ExportServerLogColumn.Message);
            if (ShowDate)
                columns.Add(ExportServerLogColumn.Date);
            if (ShowMachineName)
                columns.Add(ExportServerLogColumn.MachineName);
            if (ShowType)
                columns.Add(ExportServerLogColumn.Type);

            // False is returned only when every Show flag is off.
            if (!columns.Any())
                return false;

            // The chosen sequence is materialised into a list at print time; PrintSelection uses
            // _selected, which Init guarantees is non-empty.
            var printHelper = new Printing.PrintHelper(PageOrientation.Portrait, ResHelper<Res>.Get("Common.Protocols"), new TemplatedProtocolsPaginator(PrintArea == PrintAreaType.PrintAll ? _items.ToList() : _selected.ToList() , columns));

            if (!preview)
            {
                printHelper.Print();
            }
            else
            {

                // The preview dialog has no buttons and receives the same printHelper through its
                // Init callback; the as cast skips that setup if the dialog model is of another
                // type.
                _uiVisualizer.ShowDialogModel<ISimplePrintPreviewDialogViewModel>(this,
                    new DialogOptions
                    {
                        AllowResize = true,
                        OpenMaximized = true,
                        Buttons = null,
                        Init = delegate(object q)
                        {
                            var modelReport = q as ISimplePrintPreviewDialogViewModel;

                            if (modelReport != null)
                            {
                                modelReport.Init(printHelper);
                            }
                        },
                        Title = ResHelper<Res>.Get("Common.PrintPreview") + " - " + ResHelper<Res>.Get("LogsView.Title")
                    });
            }

            return true;
        }
    }
}
