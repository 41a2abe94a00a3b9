/*
 * Finds the largest integer value of a code column, optionally only among rows that match a
 * filter, by building and running one scalar query. The three-argument overload forwards to the
 * four-argument one with an empty filter, and any failure is rethrown with a location prefix.
 */
using System;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess
{
    /// <summary>
    /// 数据库工具
    /// </summary>
    public class DBUtils
    {
        private const string CODE_PATH = "DAL.DBUtils.";

        /// <summary>
        /// 取某编码列的最大数值；isGetNext 为 true 时返回下一个值（最大值+1，表中无数据时为 1）。
        /// 表名、列名来自代码中的常量。
        /// </summary>
        public static int GetMaxValue(string tableName, string keyFieldName, bool isGetNext)
        {
            return GetMaxValue(tableName, keyFieldName, string.Empty, isGetNext);
        }

        /// <summary>
        /// 同上，只在满足 sqlFilter（不带 WHERE）的行中取最大值
        /// </summary>
        public static int GetMaxValue(string tableName, string keyFieldName, string sqlFilter, bool isGetNext)
        {
            try
            {
                // CAST to INT makes the comparison numeric, so '10' ranks above '9'. ISNULL turns
                // the NULL maximum of an empty table, or of a filter matching no rows, into 0.
                string sql = "SELECT ISNULL(MAX(CAST(" + keyFieldName + " AS INT)),0) FROM " + tableName;
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sql += " WHERE " + sqlFilter;
                }
                int maxValue = Convert.ToInt32(SQLHelper.ExecuteScalar(DBConfig.ConnectionString, CommandType.Text, sql));
                // Example: a maximum of 41 returns 42 when isGetNext is true and 41 otherwise. An
                // empty table returns 1 or 0.
                return isGetNext ? maxValue + 1 : maxValue;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetMaxValue(...):" + ex.Message);
            }
        }
    }
}
