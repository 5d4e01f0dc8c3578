using System.ComponentModel.Composition;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Telerik.Windows.Documents.Model;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Shows the document of a PrintHelper, with its headers and footers, and prints it on request
    /// through the same PrintHelper.
    /// </summary>
    [Export(typeof(ISimplePrintPreviewDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SimplePrintPreviewDialogViewModel : ViewModel, ISimplePrintPreviewDialogViewModel
    {
        private PrintHelper _printHelper;

        public SimplePrintPreviewDialogViewModel()
        {
            // CanExecute stays false until Init has stored a helper, so Print is never called on a
            // null field.
            PrintCommand = new DelegateCommand(o => _printHelper.Print(), o => _printHelper != null);
        }

        public ICommand PrintCommand { get; }

        public RadDocument Document
        {
            get { return GetValue<RadDocument>("Document", null); }
            private set { SetValue("Document", value); }
        }

        public void Init(PrintHelper printHelper)
        {
            _printHelper = printHelper;
            // The paginator builds the document from the helper's page info. Headers and footers
            // are then added using the document's own layout mode, and only after that is the
            // finished document assigned, so the view receives it complete in a single change
            // notification.
            var document = printHelper.Paginator.CreateDocument(printHelper.PageInfo);
            printHelper.AddHeadersAndFooters(document, document.LayoutMode);
            Document = document;
        }
    }
}
