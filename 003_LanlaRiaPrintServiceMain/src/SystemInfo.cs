/*
 * Holds the program's run mode and looks up the company name. When the run mode is Developing,
 * CompanyName reads the COMPANY_NAME entry from the prefixed System_Params table through
 * SQLHelper. In any other mode the getter throws.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using LanlaRia.PrintService.Main.ClassLib.Config;
using LanlaRia.PrintService.Main.ClassLib.DataAccess;

namespace LanlaRia.PrintService.Main
{
    /// <summary>
    /// 系统的配置信息
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// 程序的运行模式
        /// </summary>
        public class RunMode
        {
            /// <summary>
            /// 程序已经发布。
            /// </summary>
            public const string Released = "Released";
            /// <summary>
            /// 开发模式
            /// </summary>
            public const string Developing = "Developing";
            /// <summary>
            /// 当前程序运行的模式
            /// </summary>
            public static string CurrentRunMode = RunMode.Developing;
        }
        /// <summary>
        /// 读取本公司的名称
        /// </summary>
        public static string CompanyName
        {
            get
            {
                #region 当RunMode.CurrentRunMode == Developing时，运行此段代码；
                // CurrentRunMode is a public mutable static string compared by value, so any value
                // other than Developing, Released included, goes to the else branch.
                if(RunMode.CurrentRunMode == RunMode.Developing)
                {
                    // Stays an empty string when no row matches, so callers get "" rather than
                    // null or an exception.
                    string companyName="";
                    try
                    {
                        // 声明数据库操作变量
                        SqlParameter[] param = {
                                                   SQLHelper.MakeInParam("@ConfigKey",SqlDbType.VarChar,"COMPANY_NAME")
                                               };
                        // Only the table prefix from DBConfig is concatenated into the SQL text;
                        // the key itself is passed as the @ConfigKey parameter.
                        string fullsql = "SELECT ConfigValue from "+DBConfig.Tb_Prefix+"System_Params WHERE ConfigKey=@ConfigKey";
                        SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, fullsql, param);
                        //从数据库中读取参数值
                        if (reader.Read())
                        {
                            // Only the first row is read; further rows with the same key are
                            // ignored.
                            companyName = reader["ConfigValue"].ToString();
                        }
                        reader.Close();
                    }
                    catch (Exception err)
                    {
                        // Any failure is rethrown as a plain Exception that carries only the
                        // original message, prefixed with the property name; the original
                        // exception is not attached as an inner exception.
                        throw new Exception("SystemInfo.CompanyName :" + err.Message);
                    }
                    return companyName;
                }
                #endregion
                else
                {
                    throw new Exception("从加密狗读取CompanyName的代码尚未实现！");
                }
            }
        }
    }
}
