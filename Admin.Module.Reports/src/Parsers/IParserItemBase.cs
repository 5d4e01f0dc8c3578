namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers
{
    /// <summary>
    /// A report whose extended data is parsed and shown as details text.
    /// </summary>
    public interface IParserItemBase
    {
        string ToDetailsText();
    }
}
