/*
 * Checks the exact SQL text and ADO.NET types that SqlServerOperation produces. Paging, parameter
 * naming, quote escaping and scalar functions are each compared as whole strings, so any change in
 * spacing breaks these assertions.
 */
using System.Data.SqlClient;
using Xunit;

namespace Robot.Tests
{
    public class SqlServerOperationTests
    {
        private readonly IDefaultOperation op = new SqlServerOperation();

        [Fact]
        public void PagedQueryTexts()
        {
            // With StartNum 11 and EndNum 21 the bounds become r >= 11 and r < 21, ten rows.
            Assert.Equal("select * from (select row_number() over ( order by id desc  ) r,* from (select * from t) t) t where t.r >= 11 and t.r < 21",
                op.GetPagedQuerySql2("select * from t", "id", 11, 21, true));
            Assert.Equal("select * from (select row_number() over(order by a DESC,b DESC)r,* from (select * from t)t)t where t.r>=1 and t.r< 11",
                op.GetPageQuerySqlByMoreOrderField("select * from t", "a,b", 1, 11, true));
            // Skipping 0 rows reduces to a plain top InNum query.
            Assert.Equal("with temp as (select * from t) select top 10 * from temp order by id",
                op.GetPagedQuerySql("select * from t", "id", "id", 10, 0, false));
            // Skipping 20 rows in descending order keeps ids below the smallest of the first 20,
            // then takes the next 10.
            Assert.Equal("with temp as (select * from t) select top 10 * from temp where id < ( select min(id) from ( select top 20 id from temp order by id desc ) t ) order by id desc",
                op.GetPagedQuerySql("select * from t", "id", "id", 10, 20, true));
        }

        [Fact]
        public void ParametersAndQuoting()
        {
            Assert.Equal("@id", op.GetDbParameter("id"));
            Assert.Equal("@id", op.GetDbParameter("@id"));
            Assert.Equal(System.DBNull.Value, op.GetDbParameter("id", null).Value);
            Assert.Equal("@n", op.GetStringDbParameter("n", 10).ParameterName);
            // The embedded quote is doubled, so a'b becomes 'a''b'.
            Assert.Equal("select count(name) from sysobjects where name = 'a''b'", op.GetExistTableSql("a'b"));
            Assert.Equal("select count(name) from syscolumns where id = object_id('a''b') and name='c''d'", op.GetExistColumnSql("a'b", "c'd"));
        }

        [Fact]
        public void FactoriesAndFunctions()
        {
            var conn = op.GetDefaultConnection("Data Source=.;Initial Catalog=db");
            var command = op.GetDefaultCommand("select 1", conn);
            Assert.IsType<SqlConnection>(conn);
            Assert.IsType<SqlCommand>(command);
            // The command is bound to the connection it was given, and the connection is never
            // opened.
            Assert.Same(conn, command.Connection);
            Assert.IsType<SqlDataAdapter>(op.GetDefaultDataAdapter(command));
            Assert.IsType<SqlDataAdapter>(op.GetDefaultDataAdapter("select 1", "Data Source=.;Initial Catalog=db"));
            // JoinStrOper contributes the "+" between isnull and len; the other "+" signs are
            // literal.
            Assert.Equal("isnull(a,0)+len(b)+charindex('x',b,1)+Substring(b,1,2)+convert(decimal(10,2),c)",
                op.IsNull("a", "0") + op.JoinStrOper() + op.Len("b") + "+" + op.IndexOf("'x'", "b", 1) + "+" + op.SubStr("b", "1", "2") + "+" + op.ConvertToNumber("c", 10, 2));
            // The date becomes a quoted yyyy-MM-dd HH:mm:ss literal.
            Assert.Equal("'2024-01-02 03:04:05'", op.ConvertDate(new System.DateTime(2024, 1, 2, 3, 4, 5)));
            Assert.Equal("getdate()", op.GetDbSystemDate());
        }
    }
}
