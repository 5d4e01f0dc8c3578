namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    /// <summary>
    /// Comparison of a where or having condition.
    /// </summary>
    internal enum QueryComparison
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterOrEquals,
        LessThan,
        LessOrEquals,
        Like,
        NotLike,
        In,
        NotIn,
        Exists,
        NotExists,
        Custom,
        BitAnySet,
        BitAllSet,
        BitAllCleared
    }
}
