/*
 * Builds T-SQL text for select, count, delete, insert, update and update-or-insert statements from
 * a fluent chain of calls on one mutable instance. Calls such as Select, the Where and Having
 * families, the joins, OrderBy and Top append text fragments to separate string builders.
 * Comparison values go into a case-insensitive dictionary keyed as @name@, and the fragments refer
 * to them through matching placeholders. ToString later joins the fragments in the order the
 * chosen command needs and replaces each placeholder with its formatted value. Only one command
 * may be chosen per instance until Clear resets it, and union, CTE and upsert-insert builders are
 * rendered through their own ToString. A static default table enum is copied into each new
 * instance so that its members can stand in for lowercased table names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    /// <summary>
    /// build dynamic sql depending on passed values
    /// </summary>
    public sealed class SqlQueryBuilder
    {
        /// <summary>
        /// Process-wide default table enum, shared by all instances. Each constructor copies it
        /// into _tableEnum, so changing it later only affects builders created afterwards.
        /// </summary>
        private static Type _sTableEnum;

        /// <summary>
        /// optional table enum type containing table names, used for compile-time checked table names
        /// </summary>
        private readonly Type _tableEnum;

        /// <summary>
        /// Rows per DELETE batch. 0 disables batching. BuildDeleteQuery rewrites a negative value
        /// to 10000, and the field keeps that rewritten value.
        /// </summary>
        private int _chunkSize;
        /// <summary>
        /// Selected or counted columns separated by '\n'. BuildSelectQuery swaps '\n' for commas,
        /// while BuildCountQuery and TrimColumns split on it to handle one column at a time.
        /// </summary>
        private StringBuilder _column;
        /// <summary>
        /// Named common table expressions in the order added. Each value builder is rendered
        /// through its own ToString inside the ;WITH prefix.
        /// </summary>
        private List<KeyValuePair<string, SqlQueryBuilder>> _ctes;
        /// <summary>
        /// Read by the select paging logic and by BuildCountQuery; in a plain select it adds
        /// DISTINCT.
        /// </summary>
        private bool _distinct;
        /// <summary>
        /// Source table for SELECT, COUNT and DELETE, and for the optional FROM clause of UPDATE.
        /// From sets it without a trailing dot.
        /// </summary>
        private string _fromTable;
        /// <summary>
        /// Comma-separated GROUP BY columns. While this is empty, any HAVING text makes the select
        /// and count builders throw.
        /// </summary>
        private StringBuilder _group;
        private StringBuilder _having;
        /// <summary>
        /// Join clauses; every fragment begins with a space, so they are appended directly after
        /// the FROM table and hints.
        /// </summary>
        private StringBuilder _join;
        /// <summary>
        /// Row limit rendered as TOP (n); zero or a negative value renders no TOP at all.
        /// </summary>
        private int _limit;
        /// <summary>
        /// Rows to skip. Any value above zero switches BuildSelectQuery to the ROW_NUMBER paging
        /// form, and that form requires an ORDER BY.
        /// </summary>
        private int _offset;
        /// <summary>
        /// Comma-separated ORDER BY columns; descending columns carry a trailing " DESC".
        /// </summary>
        private StringBuilder _order;
        /// <summary>
        /// Raw text placed after OUTPUT in delete, insert and update statements; null or empty
        /// omits the clause.
        /// </summary>
        private string _output;

        /// <summary>
        /// store current subquery level, for example in how many brackets the current statement is nested
        /// </summary>
        private int _sub;

        /// <summary>
        /// Target table for INSERT and UPDATE. It is also what Table() returns and what Upsert
        /// copies from its insert builder.
        /// </summary>
        private string _table;
        /// <summary>
        /// Table hints in the order added, without duplicates; BuildTableHint renders them as one
        /// WITH (...) clause.
        /// </summary>
        private SqlTableHint[] _tableHints;
        /// <summary>
        /// Queries appended after this one; a true flag renders UNION ALL, and false renders plain
        /// UNION.
        /// </summary>
        private List<KeyValuePair<SqlQueryBuilder, bool>> _unions;
        /// <summary>
        /// Explicit insert statement for an upsert. When null, BuildUpdateOrInsertQuery derives an
        /// insert from this builder's own values.
        /// </summary>
        private SqlQueryBuilder _upsertInsertQuery;

        /// <summary>
        /// which unifier index of names needed for upsert
        /// </summary>
        private int _upsertUnifier;

        private Dictionary<string, object> _values;
        private StringBuilder _where;

        /// <summary>
        /// Stays None until Select, Count, Delete, Insert, Update or Upsert sets it. All of these
        /// except Select throw if a command is already set.
        /// </summary>
        public SqlQueryCommand Cmd { get; private set; }

        /// <summary>
        /// does this builder have values with custom names?
        /// </summary>
        public bool HasDataValues
        {
            // With no WHERE text, any stored value counts as data. Otherwise a value is data only
            // when its key does not occur in the WHERE text. For example, with values @Name@ and
            // @Id@ and WHERE "Id = @Id@", @Name@ is not found, so the result is true.
            get
            {
                if (_where == null || _where.Length < 1)
                    return _values != null && _values.Count > 0;

                if (_values == null || _values.Count < 1)
                    return false;

                string where = _where.ToString();
                // Plain substring test against the full WHERE text, the same test BuildInsertQuery
                // and BuildUpdateQuery use to pick their columns.
                return _values.Any(item => !where.Contains(item.Key));
            }
        }

        /// <summary>
        /// These lazily created builders and collections leave their fields null until first
        /// written to. The Build methods therefore test the fields directly, so that reading a
        /// clause never allocates one.
        /// </summary>
        private StringBuilder ColumnStatement => _column ?? (_column = new StringBuilder());

        private List<KeyValuePair<string, SqlQueryBuilder>> Ctes =>
            _ctes ?? (_ctes = new List<KeyValuePair<string, SqlQueryBuilder>>());

        private StringBuilder GroupStatement => _group ?? (_group = new StringBuilder());

        private StringBuilder HavingStatement => _having ?? (_having = new StringBuilder());

        private StringBuilder JoinStatement => _join ?? (_join = new StringBuilder());

        /// <summary>
        /// get values
        /// </summary>
        /// <param name="name">name without leading @</param>
        /// <returns></returns>
        public object this[object name]
        {
            // The name is wrapped in @ on both sides to form the same key BuildOperator uses; for
            // example this["Name"] reads "@Name@". Reading a key that was never set throws
            // KeyNotFoundException from the dictionary.
            get { return Values["@" + name + "@"]; }
            set { Values["@" + name + "@"] = value; }
        }

        /// <summary>
        /// get value by table name or table id
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public object this[object table, object name]
        {
            get
            {
                // The table prefix comes from GetSqlTableName with its dot. For table "users" and
                // name "Name" the key becomes "@users.Name@", the same key WhereEq("users",
                // "Name", v) stores.
                string tName = GetSqlTableName(table);
                return this[tName + name];
            }
            set
            {
                string tName = GetSqlTableName(table);
                this[tName + name] = value;
            }
        }

        private StringBuilder OrderStatement => _order ?? (_order = new StringBuilder());

        /// <summary>
        /// Yields an empty array on first access. Update, Upsert and With read it through
        /// Array.IndexOf before Array.Resize, so _tableHints is never null when its Length is read.
        /// </summary>
        private SqlTableHint[] TableHints => _tableHints ?? (_tableHints = new SqlTableHint[0]);

        private List<KeyValuePair<SqlQueryBuilder, bool>> Unions =>
            _unions ?? (_unions = new List<KeyValuePair<SqlQueryBuilder, bool>>());

        private Dictionary<string, object> Values =>
            _values ?? (_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));

        private StringBuilder WhereStatement => _where ?? (_where = new StringBuilder());

        /// <summary>
        /// create query builder with optional subenum defining tables in database.
        /// </summary>
        public SqlQueryBuilder()
        {
            // Init runs first so that a default enum is installed before _sTableEnum is copied.
            Init();
            _tableEnum = _sTableEnum;
        }

        /// <summary>
        /// create query builder with optional subenum defining tables in database.
        /// This provides compile-time safe sql queries, because only enum values can be appended 
        /// </summary>
        /// <param name="tableEnum">tableenum to use for this builder</param>
        public SqlQueryBuilder(Type tableEnum)
        {
            Init();

            // A null argument falls back to the static default, so only a non-null type overrides
            // it.
            _tableEnum = tableEnum == null ? _sTableEnum : tableEnum;
        }

        /// <summary>
        /// choose a prefered table enum for tables. If none given uses Tables.enum
        /// </summary>
        public static void SetDefaultTableEnum(Type tableEnum)
        {
            // Init only installs its fallback while this is still null, so a value set here before
            // the first construction is kept.
            _sTableEnum = tableEnum;
        }

        /// <summary>
        /// appends AND operator in filter
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder And()
        {
            // The Where and Having methods never insert connectors themselves. Between two
            // conditions the caller must call And or Or, or the condition texts run together.
            WhereStatement.Append(" AND ");

            return this;
        }

        /// <summary>
        /// Add query as sql common table expressions
        /// </summary>
        /// <param name="name">name of resulting temporary table (cte)</param>
        /// <param name="query">the query defining the table (cte)</param>
        public SqlQueryBuilder AsCte(string name, SqlQueryBuilder query)
        {
            // The query is stored by reference and rendered only when this builder is rendered, so
            // later changes to it still show up in the output.
            Ctes.Add(new KeyValuePair<string, SqlQueryBuilder>(name, query));

            return this;
        }

        /// <summary>
        /// clear all members, prepare next query
        /// </summary>
        public void Clear()
        {
            // Existing builders and collections are emptied rather than dropped, so their
            // allocations are reused. _tableEnum keeps the value chosen at construction.
            _table = string.Empty;
            _fromTable = string.Empty;
            _tableHints = null;
            _distinct = false;
            _limit = 0;
            _offset = 0;
            _sub = 0;
            _join?.Clear();
            _where?.Clear();
            _order?.Clear();
            _group?.Clear();
            _having?.Clear();
            _values?.Clear();
            _column?.Clear();
            _ctes?.Clear();
            _unions?.Clear();
            // Resetting Cmd to None allows another command method to be called on this instance.
            Cmd = SqlQueryCommand.None;
            _upsertInsertQuery = null;
            _output = null;
            _upsertUnifier = 0;
        }

        /// <summary>
        /// will execute a count command instead of select, reducing result to one value => the amount of rows
        /// </summary>
        /// <param name="table">optional table name or id</param>
        /// <param name="column">count a special table column (works like count distinct xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder Count(object table, params string[] column)
        {
            // Count is exclusive: it throws once any command has already been chosen, including
            // Select.
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = SqlQueryCommand.Count;
            // Only the first stored column is later used by BuildCountQuery; further columns are
            // stored but not counted.
            AddColumn(table, column);

            return this;
        }

        /// <summary>
        /// will execute a count command instead of select, reducing result to one value => the amount of rows
        /// </summary>
        /// <param name="table">optional table name or id</param>
        /// <param name="column">count a special table column (works like count distinct xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder Count<T>(object table, params T[] column) where T : struct
        {
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = SqlQueryCommand.Count;
            AddColumn(table, column);

            return this;
        }

        /// <summary>
        /// cross join another table
        /// </summary>
        /// <param name="otherTable"></param>
        /// <returns></returns>
        public SqlQueryBuilder CrossJoin(object otherTable)
        {
            // otherTable is appended through its own ToString. Unlike the other joins, it does not
            // pass through GetSqlTableName, so enum members are not lowercased.
            JoinStatement.Append(" CROSS JOIN " + otherTable);

            return this;
        }

        /// <summary>
        /// will execute a delete command instead of select
        /// </summary>
        /// <param name="chunkSize">delete in chunks - 0 = no chunks, -1 = default chunk size(10000), other = custom chunk size</param>
        /// <returns></returns>
        public SqlQueryBuilder Delete(int chunkSize = 0)
        {
            // Delete removes rows from the table set by From, not from the one set by Into.
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = SqlQueryCommand.Delete;
            // The raw value is stored here; 0, negative and positive values are interpreted only
            // when BuildDeleteQuery runs.
            _chunkSize = chunkSize;

            return this;
        }

        /// <summary>
        /// only selects distinct values
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder Distinct()
        {
            // In a count this becomes COUNT(DISTINCT col) only when a column was given. In a paged
            // select it adds an inner SELECT DISTINCT derived table.
            _distinct = true;

            return this;
        }

        /// <summary>
        /// finish a subquery
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder EndSub()
        {
            // _sub is only counted up and down here; each call appends one closing parenthesis to
            // the WHERE text.
            _sub--;
            WhereStatement.Append(')');

            return this;
        }

        /// <summary>
        /// format values known by the query
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string FormatSqlValue(object value)
        {
            // Every placeholder substitution and every VALUES or SET literal goes through this
            // call. A null result makes the callers skip that value.
            return SqlDefaultFormatter.Format(value);
        }

        /// <summary>
        /// the table to select data from
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public SqlQueryBuilder From(object table)
        {
            // The table name is stored without a trailing dot, because it is emitted after FROM
            // rather than as a column prefix.
            _fromTable = GetSqlTableName(table, false);

            return this;
        }

        /// <summary>
        /// join another table
        /// </summary>
        /// <param name="leftTable">joined table name or id</param>
        /// <param name="leftColumn">table column name</param>
        /// <param name="rightTable">left table name or id (use null to get from current query)</param>
        /// <param name="rightColumn">table column name</param>
        /// <param name="condition">append custom condition to ON clause</param>
        /// <returns></returns>
        public SqlQueryBuilder FullJoin(object leftTable, object leftColumn, object rightTable, object rightColumn,
            string condition = null)
        {
            // The last space-separated word of the joined table name is used to qualify
            // leftColumn, so an aliased name such as "users u" qualifies with "u".
            string[] p = GetSqlTableName(leftTable, false).Split(' ');
            string tableName = p[p.Length - 1];
            // For Join("users u", "UserId", "orders", "Id") the same scheme yields " JOIN users u
            // ON u.UserId = orders.Id". A null rightTable leaves rightColumn unqualified.
            JoinStatement.Append(" FULL JOIN " + leftTable + " ON " + tableName + "." + leftColumn + " = " + GetSqlTableName(rightTable) +
                                 rightColumn);
            if (!string.IsNullOrEmpty(condition))
                JoinStatement.Append(" " + condition);

            return this;
        }

        /// <summary>
        /// get the query table name, optionally with enum support
        /// </summary>
        /// <param name="table">name or enum value defining the table</param>
        /// <param name="appendDot">append . to return name</param>
        /// <returns>lowercase table name with leading dot</returns>
        public string GetSqlTableName(object table, bool appendDot = true)
        {
            // A string is returned unchanged, with no lowercasing. A value of exactly the table
            // enum type becomes its lowercased member name, so a member Users gives "users.".
            // Every other type, and null, gives an empty string.
            if (table == null)
                return string.Empty;

            var tableName = table as string;
            // The runtime type must equal the enum type exactly, so members of any other enum fall
            // through and produce an empty name.
            if (tableName == null && _tableEnum != null && table.GetType() == _tableEnum)
                tableName = Enum.GetName(_tableEnum, table)?.ToLowerInvariant();

            // Enum.GetName returns null for a value with no defined member, so such values also
            // end up here as an empty name, as does an empty string argument.
            if (string.IsNullOrEmpty(tableName))
                return string.Empty;

            // The dot lets callers simply concatenate the result with a column; an empty result
            // leaves the column unqualified.
            return appendDot ? tableName + "." : tableName;
        }

        /// <summary>
        /// group by a special table column
        /// </summary>
        /// <param name="table">table name of id referencing table</param>
        /// <param name="column">table column</param>
        /// <returns></returns>
        public SqlQueryBuilder GroupBy(object table, params string[] column)
        {
            // Columns are comma-separated, and repeated calls add to the same list; for example
            // GroupBy("u", "a", "b") gives "u.a,u.b".
            string tableName = GetSqlTableName(table);
            foreach (string c in column)
            {
                if (GroupStatement.Length > 0)
                    GroupStatement.Append(",");

                GroupStatement.Append(tableName + c);
            }

            return this;
        }

        /// <summary>
        /// group by a special table column
        /// </summary>
        /// <param name="table">table name of id referencing table</param>
        /// <param name="column">table column</param>
        /// <returns></returns>
        public SqlQueryBuilder GroupBy<T>(object table, params T[] column) where T : struct
        {
            string tableName = GetSqlTableName(table);
            // Struct columns are written through their ToString, so an enum member contributes its
            // member name exactly as declared, without lowercasing.
            foreach (T c in column)
            {
                if (GroupStatement.Length > 0)
                    GroupStatement.Append(",");

                GroupStatement.Append(tableName + c);
            }

            return this;
        }

        /// <summary>
        /// appends a equals condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingEq(object table, object name, object value)
        {
            // Passes "table.name" to BuildOperator, which writes "table.name = @table.name@" into
            // the HAVING text and stores the value under that key.
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.Equals, value);
        }

        /// <summary>
        /// appends a equals condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingEq(object name, object value)
        {
            // A null table makes GetSqlTableName return an empty string, so the column is
            // unqualified. All the shorter Where and Having overloads work the same way.
            return HavingEq(null, name, value);
        }

        /// <summary>
        /// appends a greater or equal condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingGeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.GreaterOrEquals, value);
        }

        /// <summary>
        /// appends a greater or equal condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingGeq(object name, object value)
        {
            return HavingGeq(null, name, value);
        }

        /// <summary>
        /// appends a greater than condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingGt(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.GreaterThan, value);
        }

        /// <summary>
        /// appends a greater than condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingGt(object name, object value)
        {
            return HavingGt(null, name, value);
        }

        /// <summary>
        /// appends a less or equal condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingLeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.LessOrEquals, value);
        }

        /// <summary>
        /// appends a less or equal condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingLeq(object name, object value)
        {
            return HavingLeq(null, name, value);
        }

        /// <summary>
        /// appends a less than condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingLt(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.LessThan, value);
        }

        /// <summary>
        /// appends a less than condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingLt(object name, object value)
        {
            return HavingLt(null, name, value);
        }

        /// <summary>
        /// appends a not equals condition in the having clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingNeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(HavingStatement, tName + name, QueryComparison.NotEquals, value);
        }

        /// <summary>
        /// appends a not equals condition in the having clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder HavingNeq(object name, object value)
        {
            return HavingNeq(null, name, value);
        }

        /// <summary>
        /// turns current query to an insert query
        /// </summary>
        /// <param name="selectLastRowId">get last row identity value after processing the query</param>
        /// <returns></returns>
        public SqlQueryBuilder Insert(bool selectLastRowId = false)
        {
            // Like Count, Insert is exclusive. The columns are the stored values that are not
            // referenced by the WHERE text.
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            // Only InsertAndGetId makes BuildInsertQuery append the identity select; plain Insert
            // does not.
            Cmd = selectLastRowId ? SqlQueryCommand.InsertAndGetId : SqlQueryCommand.Insert;

            return this;
        }

        /// <summary>
        /// the table to insert data to
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public SqlQueryBuilder Into(object table)
        {
            // Sets _table, the target for INSERT and UPDATE; _fromTable is left untouched.
            _table = GetSqlTableName(table, false);

            return this;
        }

        /// <summary>
        /// join another table
        /// </summary>
        /// <param name="leftTable">joined table name or id</param>
        /// <param name="leftColumn">table column name</param>
        /// <param name="rightTable">left table name or id (use null to get from current query)</param>
        /// <param name="rightColumn">table column name</param>
        /// <param name="condition">append custom condition to ON clause</param>
        /// <returns></returns>
        public SqlQueryBuilder Join(object leftTable, object leftColumn, object rightTable, object rightColumn,
            string condition = null)
        {
            // Same alias and ON-clause scheme as FullJoin. The joined table is written through its
            // own ToString, while the qualifier comes from GetSqlTableName.
            string[] p = GetSqlTableName(leftTable, false).Split(' ');
            string tableName = p[p.Length - 1];
            JoinStatement.Append(" JOIN " + leftTable + " ON " + tableName + "." + leftColumn + " = " + GetSqlTableName(rightTable) +
                                 rightColumn);
            if (!string.IsNullOrEmpty(condition))
                JoinStatement.Append(" " + condition);

            return this;
        }

        /// <summary>
        /// join a table with custom statement
        /// </summary>
        /// <param name="custom"></param>
        /// <returns></returns>
        public SqlQueryBuilder Join(string custom)
        {
            // The custom text follows " JOIN " verbatim and must include its own ON clause if one
            // is needed.
            JoinStatement.Append(" JOIN " + custom);

            return this;
        }

        /// <summary>
        /// join a second table
        /// </summary>
        /// <param name="leftTable">joined table name or id</param>
        /// <param name="leftColumn">table column name</param>
        /// <param name="rightTable">left table name or id (use null to get from current query)</param>
        /// <param name="rightColumn">table column name</param>
        /// <param name="condition">append custom condition to ON clause</param>
        /// <returns></returns>
        public SqlQueryBuilder LeftJoin(object leftTable, object leftColumn, object rightTable, object rightColumn, string condition = null)
        {
            // Qualifies leftColumn with the last word of the table name, exactly as Join does.
            string[] p = GetSqlTableName(leftTable, false).Split(' ');
            string tableName = p[p.Length - 1];
            JoinStatement.Append(" LEFT JOIN " + leftTable + " ON " + tableName + "." + leftColumn + " = " + GetSqlTableName(rightTable) + rightColumn);
            if (!string.IsNullOrEmpty(condition))
                JoinStatement.Append(" " + condition);

            return this;
        }

        /// <summary>
        /// appends an OR operator in the current filter
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder Or()
        {
            WhereStatement.Append(" OR ");

            return this;
        }

        /// <summary>
        /// order current result
        /// </summary>
        /// <param name="table">table name or id</param>
        /// <param name="column">collection of sort columns. (A processing order)</param>
        /// <returns></returns>
        public SqlQueryBuilder OrderBy(object table, params string[] column)
        {
            // Shares its ORDER BY list with OrderByDescending. OrderBy("u",
            // "Name").OrderByDescending("u", "Age") yields "u.Name,u.Age DESC".
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (OrderStatement.Length > 0)
                    OrderStatement.Append(",");

                OrderStatement.Append(tableName + column[i]);
            }

            return this;
        }

        /// <summary>
        /// order current result
        /// </summary>
        /// <param name="table">table name or id</param>
        /// <param name="column">collection of sort columns. (A processing order)</param>
        /// <returns></returns>
        public SqlQueryBuilder OrderBy<T>(object table, params T[] column) where T : struct
        {
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (OrderStatement.Length > 0)
                    OrderStatement.Append(",");

                OrderStatement.Append(tableName + column[i]);
            }

            return this;
        }

        /// <summary>
        /// order result descending
        /// </summary>
        /// <param name="table">table name or id</param>
        /// <param name="column">column name to sort descending</param>
        /// <returns></returns>
        public SqlQueryBuilder OrderByDescending(object table, params string[] column)
        {
            // Each column gets its own " DESC", so multiple columns are all sorted descending.
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (OrderStatement.Length > 0)
                    OrderStatement.Append(",");

                OrderStatement.Append(tableName + column[i] + " DESC");
            }

            return this;
        }

        /// <summary>
        /// order result descending
        /// </summary>
        /// <param name="table">table name or id</param>
        /// <param name="column">column name to sort descending</param>
        /// <returns></returns>
        public SqlQueryBuilder OrderByDescending<T>(object table, params T[] column) where T : struct
        {
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (OrderStatement.Length > 0)
                    OrderStatement.Append(",");

                OrderStatement.Append(tableName + column[i] + " DESC");
            }

            return this;
        }

        public SqlQueryBuilder Output(string query)
        {
            // Replaces any earlier OUTPUT text rather than adding to it.
            _output = query;

            return this;
        }

        public SqlQueryBuilder RightJoin(object leftTable, object leftColumn, object rightTable, object rightColumn,
            string condition = null)
        {
            // Same alias and ON-clause scheme as the other joins.
            string[] p = GetSqlTableName(leftTable, false).Split(' ');
            string tableName = p[p.Length - 1];
            JoinStatement.Append(" RIGHT JOIN " + leftTable + " ON " + tableName + "." + leftColumn + " = " +
                                 GetSqlTableName(rightTable) + rightColumn);
            if (!string.IsNullOrEmpty(condition))
                JoinStatement.Append(" " + condition);

            return this;
        }

        /// <summary>
        /// selects special columns or all (null)
        /// </summary>
        /// <param name="table"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public SqlQueryBuilder Select(object table, params string[] column)
        {
            // Select is the only command that may be repeated, so several Select calls build one
            // combined column list.
            if (Cmd != SqlQueryCommand.None && Cmd != SqlQueryCommand.Select)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = SqlQueryCommand.Select;
            // Columns from every Select call accumulate in one '\n'-separated list.
            AddColumn(table, column);

            return this;
        }

        /// <summary>
        /// selects special (enum) columns
        /// </summary>
        /// <param name="table">optional table name or id</param>
        /// <param name="column">optional table column name</param>
        /// <returns></returns>
        public SqlQueryBuilder Select<T>(object table, params T[] column) where T : struct
        {
            if (Cmd != SqlQueryCommand.None && Cmd != SqlQueryCommand.Select)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = SqlQueryCommand.Select;
            AddColumn(table, column);

            return this;
        }

        /// <summary>
        /// select directly without column (for nested selects)
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder Select()
        {
            if (Cmd != SqlQueryCommand.None && Cmd != SqlQueryCommand.Select)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            // No columns are added, so the built SELECT uses * unless columns are added later.
            Cmd = SqlQueryCommand.Select;

            return this;
        }

        /// <summary>
        /// start a subquery
        /// </summary>
        /// <returns></returns>
        public SqlQueryBuilder Sub()
        {
            // Opens a parenthesis in the WHERE text and increments the nesting counter; EndSub
            // closes it again.
            _sub++;
            WhereStatement.Append('(');

            return this;
        }

        /// <summary>
        /// get table name
        /// </summary>
        /// <returns></returns>
        public string Table()
        {
            // Returns the target set by Into, Update or Upsert, not the source set by From.
            return _table;
        }

        /// <summary>
        /// Top clause
        /// </summary>
        /// <param name="limit">limits result</param>
        /// <param name="offset">starts result (sql specific)</param>
        /// <returns></returns>
        public SqlQueryBuilder Top(int limit, int offset = 0)
        {
            // Top(10, 20) renders TOP (10) over rows whose ROW_NUMBER is above 20, that is rows 21
            // to 30. Any offset above zero needs an ORDER BY.
            _limit = limit;
            _offset = offset;

            return this;
        }

        /// <summary>
        /// complete query analyze
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Unions and CTEs embed other builders through this override, so they render with
            // their own command.
            return ToString(SqlQueryCommand.None);
        }

        /// <summary>
        /// complete query analyze
        /// </summary>
        /// <param name="reinterpretAs">reinterpret the current query with this command, don't change command parameter</param>
        /// <returns></returns>
        public string ToString(SqlQueryCommand reinterpretAs)
        {
            // None means render with the command already chosen on this instance.
            if (reinterpretAs == SqlQueryCommand.None)
                reinterpretAs = Cmd;

            switch (reinterpretAs)
            {
                case SqlQueryCommand.Delete:
                    return BuildDeleteQuery();

                case SqlQueryCommand.Count:
                    return BuildCountQuery();

                case SqlQueryCommand.Insert:
                case SqlQueryCommand.InsertAndGetId:
                    // Both insert commands share one builder; the identity select depends on Cmd,
                    // not on reinterpretAs.
                    return BuildInsertQuery();

                case SqlQueryCommand.Update:
                    return BuildUpdateQuery();

                case SqlQueryCommand.Upsert:
                    return BuildUpdateOrInsertQuery();

                case SqlQueryCommand.Select:
                    return BuildSelectQuery();

                // An instance with no command renders as an empty string.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Union/Union all another query
        /// </summary>
        /// <param name="query">query to add to union</param>
        /// <param name="all">add union all</param>
        /// <returns></returns>
        public SqlQueryBuilder Union(SqlQueryBuilder query, bool all = false)
        {
            // The query is stored by reference and rendered after this query's ORDER BY when
            // BuildSelectQuery runs.
            Unions.Add(new KeyValuePair<SqlQueryBuilder, bool>(query, all));

            return this;
        }

        /// <summary>
        /// turns current query to an update query
        /// </summary>
        /// <param name="table">the table to update</param>
        /// <param name="insertIfNotExists"></param>
        /// <returns></returns>
        public SqlQueryBuilder Update(object table, bool insertIfNotExists = false)
        {
            // Exclusive like the other commands. With insertIfNotExists it becomes an upsert whose
            // insert is derived from this builder's own values.
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");

            Cmd = insertIfNotExists ? SqlQueryCommand.Upsert : SqlQueryCommand.Update;

            if (insertIfNotExists)
            {
                // TABLOCKX and HOLDLOCK are added only when missing, so hints added earlier
                // through With are not duplicated.
                if (Array.IndexOf(TableHints, SqlTableHint.TABLOCKX) < 0)
                {
                    Array.Resize(ref _tableHints, _tableHints.Length + 1);
                    _tableHints[_tableHints.Length - 1] = SqlTableHint.TABLOCKX;
                }
                if (Array.IndexOf(TableHints, SqlTableHint.HOLDLOCK) < 0)
                {
                    Array.Resize(ref _tableHints, _tableHints.Length + 1);
                    _tableHints[_tableHints.Length - 1] = SqlTableHint.HOLDLOCK;
                }
            }

            // The target is replaced only when a name resolves; Update(null) keeps a table set
            // earlier through Into.
            string name = GetSqlTableName(table, false);
            if (!string.IsNullOrEmpty(name))
                _table = name;

            return this;
        }

        /// <summary>
        /// Update, if not existing Insert
        /// </summary>
        /// <param name="insertQuery">the query which should be insert</param>
        /// <returns></returns>
        public SqlQueryBuilder Upsert(SqlQueryBuilder insertQuery)
        {
            // Exclusive like the other commands. A null insert builder throws
            // ArgumentNullException before any state changes.
            if (Cmd != SqlQueryCommand.None)
                throw new InvalidOperationException("don't invoke several commands on one instance");
            if (insertQuery == null)
                throw new ArgumentNullException(nameof(insertQuery) + " must not be null");

            Cmd = SqlQueryCommand.Upsert;

            // The same two lock hints as Update with insertIfNotExists, added only when they are
            // missing.
            if (Array.IndexOf(TableHints, SqlTableHint.TABLOCKX) < 0)
            {
                Array.Resize(ref _tableHints, _tableHints.Length + 1);
                _tableHints[_tableHints.Length - 1] = SqlTableHint.TABLOCKX;
            }
            if (Array.IndexOf(TableHints, SqlTableHint.HOLDLOCK) < 0)
            {
                Array.Resize(ref _tableHints, _tableHints.Length + 1);
                _tableHints[_tableHints.Length - 1] = SqlTableHint.HOLDLOCK;
            }

            // The target table comes from the insert builder's Into, so one table name governs
            // both the UPDATE and the INSERT.
            if (insertQuery is SqlQueryBuilder builder)
                _table = builder._table;
            else
                throw new ArgumentException(nameof(insertQuery) + " has incompatible type");

            // Stored by reference and rendered through its own ToString when the upsert is built.
            _upsertInsertQuery = insertQuery;

            return this;
        }

        /// <summary>
        /// appends a where filter statement
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value</param>
        /// <returns></returns>
        public SqlQueryBuilder Where(object table, object name, object value)
        {
            // Uses an empty operator, so the text becomes "col  @col@". The formatted value
            // replaces the placeholder right after the column and must carry its own comparison.
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.Custom, value);
        }

        /// <summary>
        /// appends a where filter statement
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value</param>
        /// <returns></returns>
        public SqlQueryBuilder Where(object name, object value)
        {
            return Where(null, name, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (&X = X)
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAllBitsCleared(object table, object name, object value)
        {
            // Produces "col &X=0", which holds only when none of X's bits are set in the column.
            // For value 4 the condition reads "Flags &4=0".
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.BitAllCleared, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (&X = X)
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAllBitsCleared(object name, object value)
        {
            return WhereAllBitsCleared(null, name, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (&X = X)
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAllBitsSet(object table, object name, object value)
        {
            // Produces "col &X=X", which requires every bit of X. For value 6 the condition reads
            // "Flags &6=6".
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.BitAllSet, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (&X = X)
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAllBitsSet(object name, object value)
        {
            return WhereAllBitsSet(null, name, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (& X != 0)
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAnyBitSet(object table, object name, object value)
        {
            // Produces "col &X<>0", which holds when at least one bit of X is set. For value 3 the
            // condition reads "Flags &3<>0".
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.BitAnySet, value);
        }

        /// <summary>
        /// appends a filter condition comparing all bits of value with the bits of column (& X != 0)
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for &</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereAnyBitSet(object name, object value)
        {
            return WhereAnyBitSet(null, name, value);
        }

        /// <summary>
        /// appends a filter condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="minValue">Low border inclusive.</param>
        /// <param name="maxValue">High border inclusive.</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereBetween(object table, object name, object minValue, object maxValue)
        {
            // The full name, including any '#' suffix, forms the placeholder keys, while only the
            // part before '#' is written as the column.
            string tName = GetSqlTableName(table) + name;

            // WhereBetween("Age", 1, 9) writes "Age BETWEEN @Agemin@ AND @Agemax@" and stores 1
            // and 9 under those two keys.
            WhereStatement.Append(tName.Split('#')[0] + " BETWEEN @" + tName + "min@ AND @" + tName + "max@");
            // These writes bypass BuildOperator. There is no duplicate check and no upsert
            // renaming, and existing min and max entries are overwritten.
            this[tName + "min"] = minValue;
            this[tName + "max"] = maxValue;

            return this;
        }

        /// <summary>
        /// appends a filter condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="minValue">Low border inclusive.</param>
        /// <param name="maxValue">High border inclusive.</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereBetween(object name, object minValue, object maxValue)
        {
            return WhereBetween(null, name, minValue, maxValue);
        }

        /// <summary>
        /// appends an equals condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereEq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            // When the value formats as NULL, SetQueryValues rewrites "Name = @Name@" to "Name IS
            // NULL" at build time.
            return BuildOperator(WhereStatement, tName + name, QueryComparison.Equals, value);
        }

        /// <summary>
        /// appends an equals condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereEq(object name, object value)
        {
            return WhereEq(null, name, value);
        }

        /// <summary>
        /// appends a exists filter condition in the where clause
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for exists</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereExists(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            // The placeholder is wrapped in parentheses after the column and EXISTS, so the
            // formatted value appears as "(...)".
            return BuildOperator(WhereStatement, tName + name, QueryComparison.Exists, value);
        }

        /// <summary>
        /// appends a exists filter condition in the where clause
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for exists</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereExists(object name, object value)
        {
            return WhereExists(null, name, value);
        }

        /// <summary>
        /// appends a greater or equal condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereGeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.GreaterOrEquals, value);
        }

        /// <summary>
        /// appends a greater or equal condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereGeq(object name, object value)
        {
            return WhereGeq(null, name, value);
        }

        /// <summary>
        /// appends a greater than condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereGt(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.GreaterThan, value);
        }

        /// <summary>
        /// appends a greater than condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereGt(object name, object value)
        {
            return WhereGt(null, name, value);
        }

        /// <summary>
        /// appends an in filter condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereIn(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            // The placeholder is wrapped in parentheses, "Id IN (@Id@)", so the formatted value
            // fills the IN list.
            return BuildOperator(WhereStatement, tName + name, QueryComparison.In, value);
        }

        /// <summary>
        /// appends an in filter condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereIn(object name, object value)
        {
            return WhereIn(null, name, value);
        }

        /// <summary>
        /// appends a less or equal condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.LessOrEquals, value);
        }

        /// <summary>
        /// appends a less or equal condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLeq(object name, object value)
        {
            return WhereLeq(null, name, value);
        }

        /// <summary>
        /// appends a LIKE filter condition in the where clause
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for like. (%xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLike(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            // BuildOperator appends ESCAPE '\', so a backslash in the pattern escapes % and _.
            return BuildOperator(WhereStatement, tName + name, QueryComparison.Like, value);
        }

        /// <summary>
        /// appends a LIKE filter condition in the where clause
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for like. (%xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLike(object name, object value)
        {
            return WhereLike(null, name, value);
        }

        /// <summary>
        /// appends a less than condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLt(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.LessThan, value);
        }

        /// <summary>
        /// appends a less than condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereLt(object name, object value)
        {
            return WhereLt(null, name, value);
        }

        /// <summary>
        /// appends a not equal condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNeq(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.NotEquals, value);
        }

        /// <summary>
        /// appends a not equal condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNeq(object name, object value)
        {
            return WhereNeq(null, name, value);
        }

        /// <summary>
        /// appends a not in filter condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNin(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.NotIn, value);
        }

        /// <summary>
        /// appends a not in filter condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNin(object name, object value)
        {
            return WhereNin(null, name, value);
        }

        /// <summary>
        /// appends a NOT LIKE filter condition in the where clause
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for like. (%xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNlike(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            // NOT LIKE also receives the ESCAPE '\' suffix, because BuildOperator checks whether
            // the operator text ends in LIKE.
            return BuildOperator(WhereStatement, tName + name, QueryComparison.NotLike, value);
        }

        /// <summary>
        /// appends a NOT LIKE filter condition in the where clause
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for like. (%xxx)</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNlike(object name, object value)
        {
            return WhereNlike(null, name, value);
        }

        /// <summary>
        /// appends a not exists filter condition in the where clause
        /// </summary>
        /// <param name="table">table name or table id</param>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for not exists</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNotExists(object table, object name, object value)
        {
            string tName = GetSqlTableName(table);

            return BuildOperator(WhereStatement, tName + name, QueryComparison.NotExists, value);
        }

        /// <summary>
        /// appends a not exists filter condition in the where clause
        /// </summary>
        /// <param name="name">column name</param>
        /// <param name="value">filter value for not exists</param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNotExists(object name, object value)
        {
            return WhereNotExists(null, name, value);
        }

        /// <summary>
        /// appends an IS NOT NULL condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNotNull(object table, object name)
        {
            string tName = GetSqlTableName(table) + name;

            // No value is stored, and any '#' suffix is cut off, so "Deleted#2" writes "Deleted IS
            // NOT NULL".
            WhereStatement.Append(tName.Split('#')[0] + " IS NOT NULL");

            return this;
        }

        /// <summary>
        /// appends an IS NOT NULL condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNotNull(object name)
        {
            return WhereNotNull(null, name);
        }

        /// <summary>
        /// appends an IS NULL condition in the where clause
        /// </summary>
        /// <param name="table"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNull(object table, object name)
        {
            string tName = GetSqlTableName(table) + name;

            // Like WhereNotNull, no value is stored and only the part before '#' is written.
            WhereStatement.Append(tName.Split('#')[0] + " IS NULL");

            return this;
        }

        /// <summary>
        /// appends an IS NULL condition in the where clause
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SqlQueryBuilder WhereNull(object name)
        {
            return WhereNull(null, name);
        }

        public SqlQueryBuilder With(params SqlTableHint[] hints)
        {
            // Hints keep their first-added order; a hint already present is skipped.
            foreach (SqlTableHint hint in hints)
            {
                if (Array.IndexOf(TableHints, hint) < 0)
                {
                    Array.Resize(ref _tableHints, _tableHints.Length + 1);
                    _tableHints[_tableHints.Length - 1] = hint;
                }
            }

            return this;
        }

        private static void Init()
        {
            // Installs the Tables.Id enum as default only while no default has been chosen.
            if (_sTableEnum == null)
                SetDefaultTableEnum(typeof(Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Tables.Id));
        }

        /// <summary>
        /// Reduces a '\n'-separated column list to bare, comma-separated names. This is needed
        /// because the paged select refers to columns of a derived table, where table prefixes no
        /// longer apply.
        /// </summary>
        private static string TrimColumns(string columns)
        {
            StringBuilder rem = new StringBuilder();

            foreach (string col in columns.Split('\n'))
            {
                if (rem.Length > 0)
                    rem.Append(',');

                // Splitting on space and dot isolates the final name. "u.Name" gives parts u and
                // Name, and "u.Name n" ends in the alias n.
                string[] parts = col.Split(new[] { " ", " as", "." },
                     StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2)
                {
                    // A trailing sort direction is skipped: "u.Age DESC" gives parts u, Age and
                    // DESC, so "Age" is kept.
                    if (string.Equals(parts.Last(), "DESC", StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(parts.Last(), "ASC", StringComparison.OrdinalIgnoreCase))
                    {
                        rem.Append(parts[parts.Length - 2]);
                        continue;
                    }
                }

                // Without a sort direction the last part wins, so an alias takes precedence over
                // the column name.
                rem.Append(parts[parts.Length - 1]);
            }
            return rem.ToString();
        }

        private void AddColumn(object table, params string[] column)
        {
            // Columns are joined with '\n' rather than commas, so the count and paging code can
            // still tell the columns apart.
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (ColumnStatement.Length > 0)
                    ColumnStatement.Append('\n');
                ColumnStatement.Append(tableName + column[i]);
            }
        }

        private void AddColumn<T>(object table, params T[] column) where T : struct
        {
            string tableName = GetSqlTableName(table);
            for (int i = 0; i < column.Length; i++)
            {
                if (ColumnStatement.Length > 0)
                    ColumnStatement.Append('\n');
                ColumnStatement.Append(tableName + column[i]);
            }
        }

        private string BuildCountQuery()
        {
            // The output order is CTEs, SELECT COUNT, FROM, joins, WHERE, GROUP BY, HAVING. ORDER
            // BY, TOP and unions are ignored for counts.
            StringBuilder sql = new StringBuilder();

            BuildCte(sql);

            sql.Append("SELECT ");

            if (_column != null && _column.Length > 0)
            {
                // Only the first column is counted, and a trailing alias is dropped. "u.Id" gives
                // COUNT(u.Id), and "u.Id x" also gives COUNT(u.Id).
                string[] c = _column.ToString().Split('\n')[0].Split(new[] { " ", " as" },
                     StringSplitOptions.RemoveEmptyEntries);
                string column = string.Join(" ", c, 0, c.Length == 1 ? 1 : c.Length - 1);
                if (_distinct)
                    sql.Append("COUNT(DISTINCT " + column + ")");
                else
                    sql.Append("COUNT(" + column + ")");
            }
            else
                sql.Append("COUNT(*)");

            // counter intuitive: for custom statements COUNT(DISTINCT *) is wrong
            // => in that cases _distinct = true must be ignored

            sql.Append(" FROM " + _fromTable);

            // Joins go directly after the FROM table; table hints are not rendered for counts.
            if (_join != null && _join.Length > 0)
                sql.Append(_join);

            // Placeholders are replaced by formatted values before the text is appended.
            string where = _where != null ? SetQueryValues(_where.ToString()) : string.Empty;
            if (!string.IsNullOrEmpty(where))
                sql.Append(" WHERE " + where);

            if (_group != null && _group.Length > 0)
                sql.Append(" GROUP BY " + _group);

            if (_having != null && _having.Length > 0)
            {
                // HAVING requires GROUP BY; the check runs at build time, not when the Having
                // method is called.
                if (_group == null || _group.Length < 1)
                    throw new InvalidOperationException("group statement required");

                string having = SetQueryValues(_having.ToString());
                if (!string.IsNullOrEmpty(having))
                    sql.Append(" HAVING " + having);
            }

            return sql.ToString();
        }

        private bool BuildCte(StringBuilder sql)
        {
            if (_ctes == null || _ctes.Count < 1)
                return false;

            sql.Append(";WITH ");

            for (int i = 0; i < _ctes.Count; i++)
            {
                if (i > 0)
                    sql.Append(',');

                sql.Append(_ctes[i].Key + " AS (" + _ctes[i].Value + ")");
            }

            return true;
        }

        private string BuildDeleteQuery()
        {
            // With batching the statement is a loop of batch deletes; without it, it is one
            // DELETE.
            StringBuilder sql = new StringBuilder();

            // When CTEs are present, batching is switched off and a single DELETE is emitted.
            if (_ctes != null && _ctes.Count > 0 && _chunkSize != 0)
                _chunkSize = 0;

            // A negative size means the default batch size of 10000. The field keeps the rewritten
            // value, so later builds see 10000 directly.
            if (_chunkSize < 0)
                _chunkSize = 10000;

            if (_chunkSize > 0)
            {
                // Each loop pass deletes at most one batch in its own transaction and stops once a
                // pass removes nothing. With 25000 matching rows and size 10000, the passes remove
                // 10000, 10000, 5000 and 0 rows.
                sql.Append("\r\nDECLARE @r INT; SET @r = 1;\r\nWHILE @r > 0\r\nBEGIN\r\n  BEGIN TRANSACTION;");
            }

            BuildCte(sql);

            string where = _where != null ? SetQueryValues(_where.ToString()) : string.Empty;

            if (_chunkSize > 0)
            {
                sql.Append("DELETE TOP(" + _chunkSize);
                // Deletes from _fromTable, so From must be called. Table hints, OUTPUT and WHERE
                // follow in that order.
                sql.Append(") FROM " + _fromTable);
            }
            else
                sql.Append("DELETE FROM " + _fromTable);

            sql.Append(BuildTableHint());

            if (!string.IsNullOrEmpty(_output))
                sql.Append(" OUTPUT " + _output);

            if (!string.IsNullOrEmpty(where))
                sql.Append(" WHERE " + where);

            if (_chunkSize > 0)
            {
                // @@ROWCOUNT from the batch delete feeds the loop condition, and the transaction
                // is committed before the next pass.
                sql.Append("\r\n  SET @r = @@ROWCOUNT;\r\n  COMMIT TRANSACTION;\r\nEND");
            }

            return sql.ToString();
        }

        private string BuildInsertQuery()
        {
            StringBuilder sql = new StringBuilder();

            // Inserts into _table, set by Into or Upsert. Hints follow the table name.
            sql.Append("INSERT INTO " + _table);

            sql.Append(BuildTableHint());

            // The raw WHERE text, without placeholder substitution, is used only to exclude filter
            // values from the column list.
            string where = _where != null ? _where.ToString() : string.Empty;

            sql.Append(" (");
            int index = 0;
            // The filtered sequence is lazy and is enumerated twice. Both loops see the same items
            // only as long as Values is not changed in between.
            var items = Values.Where(item => !where.Contains(item.Key));
            foreach (var item in items)
            {
                if (index++ > 0)
                    sql.Append(',');
                // Stripping the @ delimiters turns the key "@Name@" back into the column name
                // "Name".
                sql.Append(item.Key.Trim('@'));
            }
            sql.Append(")");

            if (!string.IsNullOrEmpty(_output))
                sql.Append(" OUTPUT " + _output);

            StringBuilder valueSql = new StringBuilder();

            index = 0;
            foreach (var item in items)
            {
                string value = FormatSqlValue(item.Value);
                // A value that formats to null is left out of VALUES; the column list above is
                // built independently of this check.
                if (value != null)
                {
                    if (index++ > 0)
                        valueSql.Append(',');

                    // In an insert the @CURRENT_COLUMN@ marker becomes NULL, while
                    // BuildUpdateQuery replaces it with the column's name.
                    valueSql.Append(value.Replace("@CURRENT_COLUMN@", "NULL"));
                }
            }
            if (valueSql.Length > 0)
                sql.Append(" VALUES (" + valueSql + ")");

            string query = sql.ToString();
            // SCOPE_IDENTITY returns the last identity value generated in the current scope, so
            // the statement yields the new row's id.
            if (Cmd == SqlQueryCommand.InsertAndGetId)
                return query + ";SELECT SCOPE_IDENTITY()";

            return query;
        }

        private void BuildOperator(StringBuilder statement, string name, string @operator, object value)
        {
            // Filter names in an upsert get a unique "#!n" suffix so that their keys cannot
            // collide with a data value for the same column. For example, after this["Name"] = x,
            // WhereEq("Name", y) stores "@Name#!1@". Otherwise the duplicate check would throw, or
            // the WHERE text would hide the data value from SET.
            if (Cmd == SqlQueryCommand.Upsert)
            {
                // value may be null. in this case name will have no variable name
                if (value == null || value.GetType() != typeof(SqlLiteral))
                {
                    // A name that already carries '#' is treated as unique and keeps its suffix.
                    // SqlLiteral values are never renamed.
                    if (!name.Contains("#"))
                    {
                        _upsertUnifier++;
                        name = name + "#!" + _upsertUnifier;
                    }
                }
            }

            // The BIT operators are internal markers. They are replaced by a SqlLiteral holding
            // the bitwise expression, which is written directly after the column in place of an
            // operator.
            if (@operator.StartsWith("BIT"))
            {
                statement.Append(name.Split('#')[0] + " ");

                // This is an unboxing cast, so the value must be a boxed int; a boxed long or enum
                // throws InvalidCastException here.
                int val = (int)value;
                switch (@operator)
                {
                    // the idea: since NOT can't be used on bit enums, we need and-combinations
                    // with specified bits MIN bit must be set, MAX bit can't be set => "... AND (b&X != 0) AND (b&X = 0)"
                    case "BITANYSET":
                        value = new SqlLiteral("&" + val + "<>0");
                        break;

                    case "BITALLSET":
                        value = new SqlLiteral("&" + val + "=" + val);
                        break;

                    case "BITALLCLEARED":
                        value = new SqlLiteral("&" + val + "=0");
                        break;
                }

                // The placeholder follows "col " with no operator in between, so the literal
                // "&6=6" later completes the condition as "col &6=6".
                statement.Append("@" + name + "@");
            }
            else
            {
                // Only the part before '#' is written as the column; the full name stays in the
                // placeholder so that its key remains unique.
                statement.Append(name.Split('#')[0] + " " + @operator);

                // IN, NOT IN, EXISTS and NOT EXISTS put the placeholder in parentheses; every
                // other operator puts it after a single space, which SetQueryValues relies on when
                // matching "= @key@".
                if (@operator.EndsWith("IN") || @operator.EndsWith("EXISTS"))
                    statement.Append(" (@" + name + "@)");
                else
                    statement.Append(" @" + name + "@");

                // Both LIKE and NOT LIKE end in "LIKE", so both get the backslash escape clause.
                if (@operator.EndsWith("LIKE"))
                    statement.Append(" ESCAPE '\\'");
            }

            // Each key may be used once. A second condition on the same column needs a suffix,
            // such as WhereEq("Id#1", 5), which writes "Id = @Id#1@".
            if (Values.ContainsKey("@" + name + "@"))
                throw new InvalidOperationException("You shall append #1,etc... to unify entries");

            // The indexer adds the @ delimiters, so the value lands under exactly the key written
            // into the statement text.
            this[name] = value;
        }

        private SqlQueryBuilder BuildOperator(StringBuilder statement, string name, QueryComparison comparison,
                                              object value)
        {
            // Maps each comparison to its SQL operator text; the BIT names are markers that the
            // string overload rewrites.
            switch (comparison)
            {
                case QueryComparison.Equals:
                    BuildOperator(statement, name, "=", value);
                    break;
                case QueryComparison.NotEquals:
                    BuildOperator(statement, name, "<>", value);
                    break;
                case QueryComparison.GreaterThan:
                    BuildOperator(statement, name, ">", value);
                    break;
                case QueryComparison.GreaterOrEquals:
                    BuildOperator(statement, name, ">=", value);
                    break;
                case QueryComparison.LessThan:
                    BuildOperator(statement, name, "<", value);
                    break;
                case QueryComparison.LessOrEquals:
                    BuildOperator(statement, name, "<=", value);
                    break;
                case QueryComparison.Like:
                    BuildOperator(statement, name, "LIKE", value);
                    break;
                case QueryComparison.NotLike:
                    BuildOperator(statement, name, "NOT LIKE", value);
                    break;
                case QueryComparison.In:
                    BuildOperator(statement, name, "IN", value);
                    break;
                case QueryComparison.NotIn:
                    BuildOperator(statement, name, "NOT IN", value);
                    break;
                case QueryComparison.Exists:
                    BuildOperator(statement, name, "EXISTS", value);
                    break;
                case QueryComparison.NotExists:
                    BuildOperator(statement, name, "NOT EXISTS", value);
                    break;
                case QueryComparison.Custom:
                    // An empty operator leaves the comparison entirely to the formatted value.
                    BuildOperator(statement, name, string.Empty, value);
                    break;
                case QueryComparison.BitAnySet:
                    BuildOperator(statement, name, "BITANYSET", value);
                    break;
                case QueryComparison.BitAllSet:
                    BuildOperator(statement, name, "BITALLSET", value);
                    break;
                case QueryComparison.BitAllCleared:
                    BuildOperator(statement, name, "BITALLCLEARED", value);
                    break;
            }

            return this;
        }

        private string BuildSelectQuery()
        {
            // The non-paged output order is CTEs, SELECT [DISTINCT] [TOP] columns, FROM, hints,
            // joins, WHERE, GROUP BY, HAVING, ORDER BY, then unions.
            StringBuilder sql = new StringBuilder();

            BuildCte(sql);

            sql.Append("SELECT ");

            string column;
            if (_column != null && _column.Length > 0)
                column = _column.ToString().Replace('\n', ',');
            else
                column = "*";

            // Paging wraps the query in a derived table numbered by ROW_NUMBER and filters rows on
            // the outer level. Top(10, 20) keeps TOP (10) of the rows where __row > 20.
            if (_offset > 0)
            {
                if (_order == null || _order.Length < 1)
                    throw new InvalidOperationException("order statement required");

                if (_limit > 0)
                    sql.Append("TOP (" + _limit + ") ");

                // The outer select can only use the derived table's bare column names, so the
                // prefixes and sort directions are removed by TrimColumns.
                string columns = _column != null && _column.Length > 0
                                      ? TrimColumns(_column.ToString())
                                      : "*";
                sql.Append(columns);
                sql.Append(" FROM (SELECT ");
                // With DISTINCT, the numbering select reads from an inner DISTINCT derived table,
                // which exposes only trimmed names, so the trimmed list is used there too.
                if (_distinct)
                    sql.Append(columns + ", ROW_NUMBER() OVER (ORDER BY ");
                else
                    sql.Append(column + ", ROW_NUMBER() OVER (ORDER BY ");

                // Under DISTINCT, the ORDER BY inside ROW_NUMBER must also use bare names for the
                // same reason; the existing order is used as written otherwise.
                if (_distinct)
                    sql.Append(TrimColumns(_order.ToString()));
                else
                    sql.Append(_order);

                sql.Append(") AS __row");
                // The innermost select applies DISTINCT to the original, qualified columns against
                // the real table.
                if (_distinct)
                    sql.Append(" FROM (SELECT DISTINCT " + column + " FROM " + _fromTable);
                else
                    sql.Append(" FROM " + _fromTable);
            }
            else
            {
                // Without an offset, DISTINCT and TOP go straight into one SELECT.
                if (_distinct)
                    sql.Append("DISTINCT ");

                if (_limit > 0)
                    sql.Append("TOP (" + _limit + ") ");

                sql.Append(column);
                // Without a From table the FROM clause is omitted, so the statement can be used
                // for nested or expression selects.
                if (!string.IsNullOrEmpty(_fromTable))
                    sql.Append(" FROM " + _fromTable);
            }

            // Hints follow the real table; in the paged form this is the innermost FROM.
            sql.Append(BuildTableHint());

            if (_join != null && _join.Length > 0)
                sql.Append(_join);

            string where = _where != null ? SetQueryValues(_where.ToString()) : string.Empty;
            if (!string.IsNullOrEmpty(where))
                sql.Append(" WHERE " + where);

            if (_group != null && _group.Length > 0)
                sql.Append(" GROUP BY " + _group);

            if (_having != null && _having.Length > 0)
            {
                if (_group == null || _group.Length < 1)
                    throw new InvalidOperationException("group statement required");

                string having = SetQueryValues(_having.ToString());
                if (!string.IsNullOrEmpty(having))
                    sql.Append(" HAVING " + having);
            }

            // In the paged form the ordering already lives inside ROW_NUMBER, so ORDER BY is only
            // appended here when there is no offset.
            if (_offset < 1 && _order != null && _order.Length  > 0)
                sql.Append(" ORDER BY " + _order);

            // Each union builder is rendered through its ToString. In the paged form the unions
            // end up inside the derived table.
            if (_unions != null && _unions.Count > 0)
            {
                for (int i = 0; i < _unions.Count; i++)
                {
                    sql.Append(" UNION " + (_unions[i].Value ? "ALL " : string.Empty));
                    sql.Append(_unions[i].Key);
                }
            }

            // These close the derived tables opened above: first __rowsd under DISTINCT, then
            // __rows, which is filtered by the row number.
            if (_offset > 0)
            {
                if (_distinct)
                    sql.Append(") as __rowsd");
                sql.Append(") as __rows WHERE __row > " + _offset);
            }

            return sql.ToString();
        }

        private string BuildTableHint()
        {
            // The enum member names are joined with commas; after an upsert the result is " WITH
            // (TABLOCKX,HOLDLOCK) ".
            if (_tableHints != null && _tableHints.Length >= 1)
                return " WITH (" + string.Join(",", _tableHints) + ") ";

            return string.Empty;
        }

        /// <summary>
        /// The UPDATE runs first; the INSERT runs only when the update touched no rows, and both
        /// run inside one named transaction.
        /// </summary>
        private string BuildUpdateOrInsertQuery()
        {
            string insert;
            // set explicit insert query
            if (_upsertInsertQuery != null)
            {
                insert = _upsertInsertQuery.ToString();
            }
            else
            {
                // The derived insert shares this builder's values, WHERE and OUTPUT objects rather
                // than copies. Its column filter therefore skips the renamed "#!n" filter keys and
                // inserts only the data values.
                SqlQueryBuilder inserterQuery = new SqlQueryBuilder();
                inserterQuery.Insert().Into(_table);
                inserterQuery._values = _values;
                inserterQuery._where = _where;
                inserterQuery._output = _output;
                insert = inserterQuery.ToString();
            }

            StringBuilder sql = new StringBuilder();
            // The output has the form "BEGIN TRAN upsert; UPDATE ...; IF @@ROWCOUNT = 0 BEGIN
            // INSERT ... END; COMMIT TRAN upsert;".
            sql.AppendFormat("BEGIN TRAN upsert; {0}; IF @@ROWCOUNT = 0 BEGIN {1} END; COMMIT TRAN upsert;", BuildUpdateQuery(), insert);

            return sql.ToString();
        }

        private string BuildUpdateQuery()
        {
            StringBuilder sql = new StringBuilder();

            // CTEs come first, then UPDATE target, hints, SET list, OUTPUT, FROM, joins and WHERE.
            BuildCte(sql);

            sql.Append("UPDATE " + _table);

            sql.Append(BuildTableHint());

            string where = _where != null ? _where.ToString() : string.Empty;

            sql.Append(" SET ");
            int index = 0;
            // Uses the same rule as the insert: only values not referenced in the raw WHERE text
            // become SET assignments.
            var items = Values.Where(item => !where.Contains(item.Key));
            foreach (var item in items)
            {
                if (index++ > 0)
                    sql.Append(',');
                var col = item.Key.Trim('@');
                // The @CURRENT_COLUMN@ marker in a formatted value becomes the column's own name,
                // so for key "@Count@" the marker turns into Count and the value can refer to the
                // current column value.
                sql.Append(col + "=" + FormatSqlValue(item.Value).Replace("@CURRENT_COLUMN@", col));
            }

            if (!string.IsNullOrEmpty(_output))
                sql.Append(" OUTPUT " + _output);

            // An optional FROM plus joins allow the update to be driven by other tables.
            if (!string.IsNullOrEmpty(_fromTable))
                sql.Append(" FROM " + _fromTable);

            if (_join != null && _join.Length > 0)
                sql.Append(_join);

            // Placeholder substitution happens only here, after the raw WHERE text was used to
            // pick the SET columns.
            if (!string.IsNullOrEmpty(where))
            {
                where = SetQueryValues(where);
                if (!string.IsNullOrEmpty(where))
                    sql.Append(" WHERE " + where);
            }

            return sql.ToString();
        }

        private string SetQueryValues(string statement)
        {
            StringBuilder stmt = new StringBuilder(statement);
            foreach (var item in Values)
            {
                string value = FormatSqlValue(item.Value);
                if (value != null)
                {
                    // A NULL value turns "Name = @Name@" into "Name IS NULL" and "Name <> @Name@"
                    // into "Name IS NOT NULL". Any other occurrence is left as a placeholder.
                    if (value == "NULL")
                    {
                        stmt.Replace("= " + item.Key, "IS NULL");
                        stmt.Replace("<> " + item.Key, "IS NOT NULL");
                    }
                    else
                        stmt.Replace(item.Key, value);
                }
            }

            return stmt.ToString();
        }

        /// <summary>
        /// Calls to this method compile only in DEBUG builds. The argument is checked against null,
        /// string and the table enum type.
        /// </summary>
        [Conditional("DEBUG")]
        private void VerifyTableArg(object table)
        {
            if (table == null)
                return;

            bool isValid = table is string || (_tableEnum != null && table.GetType() == _tableEnum);
        }
    }
}
