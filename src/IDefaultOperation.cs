/*
 * Contract that separates provider-specific ADO.NET objects and SQL dialect text from the code
 * using them. Callers build connections, commands, adapters and parameters through it and compose
 * queries from the returned fragments. SqlServerOperation is the implementation exercised in this
 * document.
 */
using System.Data.Common;

namespace Robot
{
    /// <summary>
    /// 数据库操作抽象接口
    /// </summary>
    public interface IDefaultOperation
    {
        #region 基本操作
        DbDataAdapter GetDefaultDataAdapter(string sql, string connString);

        DbConnection GetDefaultConnection(string connString);

        DbCommand GetDefaultCommand(string sql, DbConnection conn);

        DbDataAdapter GetDefaultDataAdapter(DbCommand command);
        #endregion

        #region 参数操作

        DbParameter GetStringDbParameter(string name, int size);

        DbParameter GetIntDbParameter(string name);

        DbParameter GetImageDbParameter(string name);

        DbParameter GetDatetimeDbParameter(string name);

        DbParameter GetTextDbParameter(string name);

        string GetDbParameter();

        /// <summary>
        /// In SqlServerOperation this prefixes "@", and a name already starting with "@" is
        /// returned unchanged.
        /// </summary>
        string GetDbParameter(string name);

        /// <summary>
        /// In SqlServerOperation a null value is stored as DBNull.Value.
        /// </summary>
        DbParameter GetDbParameter(string name, object value);

        #endregion

        #region SQL语句转换

        string ConvertSQLParameter(string sql);

        string ConvertSQL(string sql);

        string ConvertDate(System.DateTime time);

        string GetDbSystemDate();

        #endregion

        #region SQL语句常用函数

        /// <summary>
        /// In SqlServerOperation, InNum is the page size and NotInNum the number of rows to skip;
        /// skipping works by comparing KeyField with the minimum or maximum key of the first
        /// NotInNum rows.
        /// </summary>
        string GetPagedQuerySql(string Sql, string KeyField, string OrderField, int InNum, int NotInNum, bool IsDesc);

        /// <summary>
        /// StartNum and EndNum are row_number bounds, the first inclusive and the second exclusive.
        /// </summary>
        string GetPagedQuerySql2(string Sql, string OrderField, int StartNum, int EndNum, bool IsDesc);

        /// <summary>
        /// OrderField may list several comma-separated columns, and IsDesc applies DESC to each of
        /// them.
        /// </summary>
        string GetPageQuerySqlByMoreOrderField(string Sql, string OrderField, int StartNum, int EndNum, bool IsDesc);

        string IsNull(string Field, string Value);

        string FieldAs(string Field, string Alias);

        string ConvertToNumber(string Field);

        string ConvertToNumber(string Field, int NumberLength, int Length);

        string Len(string Field);

        /// <summary>
        /// Des is inserted as raw SQL, so a literal must arrive already quoted, e.g. "'x'".
        /// </summary>
        string IndexOf(string Des, string Src, int StartIndex);

        /// <summary>
        /// Returns a count query rather than a boolean; quotes in the names are doubled.
        /// </summary>
        string GetExistTableSql(string TableName);

        string GetExistColumnSql(string TableName, string ColumnName);

        string SubStr(string SrcStr, string StartIndex, string Length);

        /// <summary>
        /// 得到字符串拼接运算符
        /// </summary>
        /// <returns></returns>
        string JoinStrOper();
        #endregion
    }
}
