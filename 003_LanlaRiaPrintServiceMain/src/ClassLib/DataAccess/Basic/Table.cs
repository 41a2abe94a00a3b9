/*
 * Lists rows of the prefixed Tables table joined to Table_Zones on Zone_Code, with caller-supplied
 * WHERE and ORDER BY text appended. The join is wrapped as derived table T, so a filter or
 * ordering can name Zone_Name and Zone_Shop_Code like ordinary columns. The LEFT JOIN keeps rows
 * with no matching zone, and their zone columns come back NULL.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.Basic
{
    public class Table : DAOBase
    {
        private const string CODE_PATH = "DAL.Table.";

        /// <summary>
        /// Static field that hides the inherited Tb_Prefix property. Its initializer runs once,
        /// before the instance initializer that builds SQL_GETLIST reads it.
        /// </summary>
        private static string Tb_Prefix = LanlaRia.PrintService.Main.ClassLib.Config.DBConfig.Tb_Prefix;
        /// <summary>
        /// tz.Shop_Code is aliased as Zone_Shop_Code so it stays distinct from any Shop_Code column
        /// brought in by t.*.
        /// </summary>
        private string SQL_GETLIST = "SELECT * " + "FROM (SELECT t.*,tz.Zone_Name,tz.Shop_Code as Zone_Shop_Code FROM " + Tb_Prefix + "Tables t LEFT JOIN " + Tb_Prefix + "Table_Zones tz on t.Zone_Code=tz.Zone_Code) AS T";
       
        private SqlParameter[] parms;
        /// <summary>
        /// 获取DataTable
        /// </summary>
        /// <param name="sqlFilter">WHERE表达式</param>
        /// <param name="orderBy">排序表达式</param>
        /// <returns>DataTable</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter == null) ? string.Empty : sqlFilter;
            string sqlFilter2 = sqlFilter.ToUpper().Trim();
            // The method writes WHERE 1=1 AND itself, so a filter starting with WHERE or AND, in
            // any letter case and after trimming, is rejected; e.g. "  where Zone_Name='A'" fails.
            if (sqlFilter2.StartsWith("WHERE"))
            { throw new System.Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
            if (sqlFilter2.StartsWith("AND"))
            { throw new System.Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }

            string sqlString = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // With filter Zone_Code='A' and orderBy Zone_Name, the text ends in "AS T WHERE
                // 1=1 AND Zone_Code='A' ORDER BY Zone_Name".
                sqlString = sqlString + " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sqlString = sqlString + " ORDER BY " + orderBy;
            }

            try
            {
                DataSet dts = SQLHelper.ExecuteDataset(
                       LanlaRia.PrintService.Main.ClassLib.Config.DBConfig.ConnectionString,
                       CommandType.Text, sqlString, parms);

                return dts.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(CODE_PATH + "Table.GetDataList(...):" + ex.Message);
            }
        }
    }
}
