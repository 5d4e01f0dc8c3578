/*
 * Tests the SQL text that SqlQueryBuilder produces. It covers select lists qualified by table,
 * conditions joined by And and Or, and string values quoted with N and doubled quotes. It also
 * covers IS NULL for null, LIKE with a backslash escape, bit tests, the rule that a column name
 * may appear only once among the conditions unless given a "#" suffix, and paging through TOP and
 * ROW_NUMBER.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Database
{
    public class SqlQueryBuilderTests
    {
        [Fact]
        public void Select_WithConditions()
        {
            var sql = new SqlQueryBuilder().Select("client", "name", "id").From("client")
                .WhereEq("client", "state", 2).And().WhereIn("id", new[] { 1, 2, 3 }).ToString();

            // WhereEq with a table qualifies the column, while WhereIn without one leaves it bare.
            Assert.Equal("SELECT client.name,client.id FROM client WHERE client.state = 2 AND id IN (1,2,3)", sql);
        }

        [Fact]
        public void Values_AreQuotedAndNullBecomesIsNull()
        {
            var sql = new SqlQueryBuilder().Select("client", "name").From("client")
                .WhereEq("name", "O'Hara").Or().WhereEq("comment", null).Or().WhereLike("alias", "a%").ToString();

            // The single quote inside the value is doubled, and a null value becomes IS NULL
            // rather than = NULL.
            Assert.Equal("SELECT client.name FROM client WHERE name = N'O''Hara' OR comment IS NULL OR alias LIKE N'a%' ESCAPE '\\'", sql);
        }

        [Fact]
        public void BitConditions_TestTheirBits()
        {
            var sql = new SqlQueryBuilder().Count("client", "id").From("client")
                .WhereAnyBitSet("flags", 4).And().WhereAllBitsCleared("flags#1", 8).ToString();

            // The "#1" suffix doesn't appear in the SQL; it only tells the second condition on
            // flags apart from the first.
            Assert.Equal("SELECT COUNT(client.id) FROM client WHERE flags &4<>0 AND flags &8=0", sql);
        }

        [Fact]
        public void SameColumnTwice_NeedsASuffix()
        {
            // ToString is never called, so the exception comes from the second WhereEq on "id"
            // itself.
            Assert.Throws<InvalidOperationException>(() =>
                new SqlQueryBuilder().Select("client", "name").From("client").WhereEq("id", 1).Or().WhereEq("id", 2));

            var sql = new SqlQueryBuilder().Select("client", "name").From("client")
                .WhereEq("id", 1).Or().WhereEq("id#2", 2).ToString();

            Assert.Equal("SELECT client.name FROM client WHERE id = 1 OR id = 2", sql);
        }

        [Fact]
        public void Offset_PagesThroughRowNumbers()
        {
            var sql = new SqlQueryBuilder().Select("client", "name").From("client").OrderBy("client", "name").Top(10, 20).ToString();

            // Top(10, 20) yields ten rows after the first twenty: the inner query numbers the rows
            // in ORDER BY order, and the outer one takes TOP 10 of those with __row above 20,
            // which are rows 21 to 30.
            Assert.Equal("SELECT TOP (10) name FROM (SELECT client.name, ROW_NUMBER() OVER (ORDER BY client.name) AS __row FROM client) as __rows WHERE __row > 20", sql);
        }
    }
}
