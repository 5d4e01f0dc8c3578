/*
 * Holds a string that Format writes into SQL unchanged, unquoted and unescaped.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    public struct SqlLiteral
    {
        public SqlLiteral(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
