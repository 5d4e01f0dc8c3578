namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    /// <summary>
    /// Table hints, written by name into the WITH (...) clause.
    /// </summary>
    public enum SqlTableHint
    {
        TABLOCKX,
        HOLDLOCK
    }
}
