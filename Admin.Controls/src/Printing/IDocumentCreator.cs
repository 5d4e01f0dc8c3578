using Telerik.Windows.Documents.Model;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Printing
{
    /// <summary>
    /// Builds the document that PrintHelper prints, laid out for the given page.
    /// </summary>
    public interface IDocumentCreator
    {
        RadDocument CreateDocument(PageInfo pageInfo);
    }
}
