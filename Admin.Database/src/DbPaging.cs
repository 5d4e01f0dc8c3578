namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// The part of one page that a single server delivers: rows from Offset, at most Limit.
    /// </summary>
    internal sealed class DbPaging
    {
        internal int Offset { get; set; }

        internal int Limit { get; set; }
    }
}
