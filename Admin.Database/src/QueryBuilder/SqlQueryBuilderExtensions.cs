namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    public static class SqlQueryBuilderExtensions
    {
        /// <summary>
        /// Joins both builders' SQL text around EXCEPT; a null builder adds an empty string,
        /// because `?.` gives null and string concatenation treats null as empty.
        /// </summary>
        public static string Except(this SqlQueryBuilder sql1, SqlQueryBuilder sql2)
        {
            return sql1?.ToString() + " EXCEPT " + sql2?.ToString();
        }

        #region SQL Functions

        /// <summary>
        /// With an empty operator, the formatted value follows `name` directly, so `name` must
        /// already end with its own comparison (for example a receiver of "Age &gt; ").
        /// </summary>
        public static string SqlCase(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, string.Empty, ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseEq(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, "=", ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseGeq(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, ">=", ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseGt(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, ">", ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseLeq(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, "<=", ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseLt(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, "<", ifValue, ifTrue, ifFalse);
        }

        public static string SqlCaseNeq(this object name, object ifValue, object ifTrue, object ifFalse)
        {
            return SqlCase(name, "<>", ifValue, ifTrue, ifFalse);
        }

        /// <summary>
        /// Shared core for every SqlCase variant: `name` and `condition` are inserted as raw text,
        /// while the compared value and both branch values pass through SqlDefaultFormatter.
        /// </summary>
        private static string SqlCase(object name, string condition, object ifValue, object ifTrue, object ifFalse)
        {
            var value = SqlDefaultFormatter.Format(ifValue);
            // A NULL operand turns `=` and `<>` into IS and IS NOT, since comparing with NULL by
            // `=` or `<>` yields unknown in SQL and the WHEN would never match; other operators
            // are left as they are.
            if (value == "NULL")
            {
                if (condition == "=")
                {
                    // Spaces are needed because IS is a keyword, whereas symbolic operators like
                    // ">=" can sit directly between name and value.
                    condition = " IS ";
                }
                else if (condition == "<>")
                {
                    condition = " IS NOT ";
                }
            }
            return "CASE WHEN " + name + condition + value + " THEN " + SqlDefaultFormatter.Format(ifTrue) + " ELSE " + SqlDefaultFormatter.Format(ifFalse) + " END";
        }

        public static string SqlIsNull(this object name, object defaultValue)
        {
            // The column expression is inserted as-is; only the fallback value is formatted.
            return "ISNULL(" + name + "," + SqlDefaultFormatter.Format(defaultValue) + ")";
        }

        public static string SqlIsNull(this object name, string table, object defaultValue)
        {
            return "ISNULL(" + table + "." + name + "," + SqlDefaultFormatter.Format(defaultValue) + ")";
        }

        /// <summary>
        /// The receiver is the PARTITION BY expression, so the call reads
        /// `partition.SqlRowNumber(order)`.
        /// </summary>
        public static string SqlRowNumber(this object partitionBy, object orderBy)
        {
            return "ROW_NUMBER() OVER (PARTITION BY " + partitionBy + " ORDER BY " + orderBy + ")";
        }
        
        public static string SqlRowNumber(this object orderBy)
        {
            return "ROW_NUMBER() OVER (ORDER BY " + orderBy + ")";
        }

        public static string SqlToNvarchar(this object column, int? style = null)
        {
            // The style number becomes CONVERT's third argument; without it the two-argument form
            // is emitted.
            if (style.HasValue)
                return "CONVERT(NVARCHAR," + column + "," + style.Value + ")";
            return "CONVERT(NVARCHAR," + column + ")";
        }
        
        public static string SqlUpper(this object column)
        {
            return "UPPER(" + column + ")";
        }

        #endregion SQL Functions
    }
}
