/*
 * Supplies the SQL Server pieces of the IDefaultOperation contract: ADO.NET connection, command,
 * adapter and parameter objects, plus SQL text fragments for null handling, conversion, string
 * functions, paging and schema checks. Every method builds its result on demand with no shared
 * state. Callers splice the returned strings into larger statements.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Robot
{
    /// <summary>
    /// MSSQL数据库操作抽象实现
    /// </summary>
    public class SqlServerOperation : IDefaultOperation
    {
        #region 基本操作
        public DbDataAdapter GetDefaultDataAdapter(string sql, string connString)
        {
            return new SqlDataAdapter(sql, connString);
        }

        public DbConnection GetDefaultConnection(string connString)
        {
            return new SqlConnection(connString);
        }

        public DbCommand GetDefaultCommand(string sql, DbConnection conn)
        {
            // The as cast yields null when conn is not a SqlConnection, so the command is then
            // created without a connection.
            return new SqlCommand(sql, conn as SqlConnection);
        }

        public DbDataAdapter GetDefaultDataAdapter(DbCommand command)
        {
            return new SqlDataAdapter(command as SqlCommand);
        }
        #endregion

        #region 参数操作

        public DbParameter GetStringDbParameter(string name, int size)
        {
            // Always prepends @, unlike GetDbParameter(name); the typed factories below follow the
            // same rule.
            return new SqlParameter("@" + name, System.Data.SqlDbType.VarChar, size);
        }

        public DbParameter GetIntDbParameter(string name)
        {
            return new SqlParameter("@" + name, System.Data.SqlDbType.Int);
        }

        public DbParameter GetImageDbParameter(string name)
        {
            return new SqlParameter("@" + name, System.Data.SqlDbType.Image);
        }

        public DbParameter GetDatetimeDbParameter(string name)
        {
            return new SqlParameter("@" + name, System.Data.SqlDbType.DateTime);
        }

        public DbParameter GetTextDbParameter(string name)
        {
            return new SqlParameter("@" + name, System.Data.SqlDbType.Text);
        }

        public string GetDbParameter()
        {
            return "@";
        }

        public string GetDbParameter(string name)
        {
            // Adds the @ prefix only when it is missing: "id" and "@id" both give "@id".
            return (name.StartsWith("@") ? "" : "@") + name;
        }

        public DbParameter GetDbParameter(string name, object value)
        {
            // A null value becomes DBNull.Value, because ADO.NET treats a null Value as a
            // parameter that was not supplied.
            return new SqlParameter(GetDbParameter(name), value == null ? System.DBNull.Value : value);
        }

        #endregion

        #region SQL语句转换

        /// <summary>
        /// Returns the text unchanged; no rewriting happens for this provider.
        /// </summary>
        public string ConvertSQLParameter(string sql)
        {
            return sql;
        }

        public string ConvertSQL(string sql)
        {
            return sql;
        }

        public string ConvertDate(System.DateTime time)
        {
            // Produces a quoted literal in yyyy-MM-dd HH:mm:ss form, with a 24-hour clock and no
            // milliseconds.
            return "'"+time.ToString("yyyy-MM-dd HH:mm:ss")+"'";
        }

        public string GetDbSystemDate()
        {
            return "getdate()";
        }

        #endregion

        #region SQL语句常用函数

        /// <summary>
        /// Builds a TOP-based page over the query, wrapped as a CTE named temp. With NotInNum 0 or
        /// less it takes the first InNum rows. Otherwise, for ascending order with InNum 10,
        /// NotInNum 20 and OrderField id, it keeps rows whose id is greater than the max id among
        /// the first 20, then takes the top 10. Descending order uses &lt; and min instead.
        /// </summary>
        public string GetPagedQuerySql(string Sql, string KeyField, string OrderField, int InNum, int NotInNum, bool IsDesc)
        {
            string sql = "";
            var Order = "";
            if (!string.IsNullOrWhiteSpace(OrderField))
            {
                Order = " order by " + OrderField;
                if (IsDesc)
                {
                    Order += " desc";
                }
            }
            var sign = IsDesc ? "<" : ">";
            var func = IsDesc ? "min" : "max";
            var desc = IsDesc ? "desc" : "";
            if (NotInNum <= 0)
            {
                // With a blank OrderField, Order is empty and no order by is appended.
                sql = "with temp as (" + Sql + ") select top " + InNum + " * from temp" + Order;
            }
            else
            {
                sql = "with temp as (" + Sql + ") select top " + InNum + " * from temp where " + OrderField + " " + sign + " ( select " + func + "(" + OrderField + ") from ( select top " + NotInNum + " " + OrderField + " from temp order by " + OrderField + " " + desc + " ) t ) order by " + OrderField + " " + desc + "";
            }

            return sql;
        }
        public string GetPagedQuerySql2(string Sql, string OrderField, int StartNum, int EndNum, bool IsDesc)
        {
            string desc = "";
            if (IsDesc)
            {
                desc = " desc ";
            }
            // Numbers rows from 1 with row_number. StartNum is inclusive and EndNum exclusive, so
            // StartNum 1 and EndNum 11 return rows 1 to 10.
            return "select * from (select row_number() over ( order by " + OrderField + desc + " ) r,* from (" + Sql + ") t) t where t.r >= " + StartNum + " and t.r < " + EndNum + "";
        }
        public string GetPageQuerySqlByMoreOrderField(string Sql, string OrderField, int StartNum, int EndNum, bool IsDesc)
        {
            // Splits a comma list and applies the same direction to every field. "a,b" with IsDesc
            // gives order by a DESC,b DESC; the Trim removes the leading comma the loop adds.
            string[] FieldName = OrderField.Split(new[] { ",", }, System.StringSplitOptions.RemoveEmptyEntries);
            string sql = "";
            string desc = "";
            string OrderFieldName = "";
            if (IsDesc)
            {
                desc = "DESC";
            }
            for (int j = 0; j < FieldName.Length; j++)
            {
                OrderFieldName = OrderFieldName + "," + FieldName[j] + " " + desc;
            }
            sql = sql + "select * from (select row_number() over(order by " + OrderFieldName.Trim(new char[] { ',' }) + ")r,* from (" + Sql + ")t)t where t.r>=" + StartNum + " and t.r< " + EndNum + "";
            return sql;
        }

        public string IsNull(string Field, string Value)
        {
            return "isnull(" + Field + "," + Value + ")";
        }

        public string FieldAs(string Field, string Alias)
        {
            // Joins field and alias with a space, without the as keyword.
            return Field + " " + Alias;
        }


        public string ConvertToNumber(string Field)
        {
            return "convert(float," + Field + ")";
        }

        public string ConvertToNumber(string Field, int NumberLength, int Length)
        {
            // Emits decimal(NumberLength,Length), that is precision then scale, so 10 and 2 give
            // decimal(10,2).
            return "convert(decimal(" + NumberLength + "," + Length + ")," + Field + ")";
        }

        public string Len(string Field)
        {
            return "len(" + Field + ")";
        }

        public string IndexOf(string Des, string Src, int StartIndex)
        {
            // charindex looks for Des inside Src starting at StartIndex. Arguments are inserted as
            // given, so string literals need their own quotes.
            return "charindex(" + Des + "," + Src + "," + StartIndex + ")";
        }

        public string GetExistTableSql(string TableName)
        {
            // A null name becomes empty and single quotes are doubled so the name fits inside a
            // string literal. The query returns a count, which is 0 when the table is absent.
            return "select count(name) from sysobjects where name = '" + (TableName ?? "").Replace("'", "''") + "'";
        }

        public string GetExistColumnSql(string TableName, string ColumnName)
        {
            // Matches the column through the table's object_id, with the same null handling and
            // quote doubling.
            return "select count(name) from syscolumns where id = object_id('" + (TableName ?? "").Replace("'", "''") + "') and name='" + (ColumnName ?? "").Replace("'", "''") + "'";
        }

        public string SubStr(string SrcStr, string StartIndex, string Length)
        {
            return "Substring(" + SrcStr + "," + StartIndex + "," + Length + ")";
        }

        /// <summary>
        /// 得到字符串拼接运算符
        /// </summary>
        /// <returns></returns>
        public string JoinStrOper()
        {
            // SQL Server joins strings with +.
            return "+";
        }
        #endregion
    }
}
