namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    /// <summary>
    /// The statement a SqlQueryBuilder builds; None until one of its commands is called.
    /// </summary>
    public enum SqlQueryCommand
    {
        None,
        Select,
        Count,
        Insert,
        InsertAndGetId,
        Update,
        Upsert,
        Delete
    }
}
