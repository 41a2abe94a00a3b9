using System;
using System.Configuration;

namespace PRINENOR.Modules.BrideDor.Core.Config
{
    /// <summary>
    /// 数据库配置：连接字符串与表名前缀
    /// </summary>
    public class DBConfig
    {
        /// <summary>
        /// Name of the connection string in the web application's Web.config
        /// (&lt;connectionStrings&gt;&lt;add name="DBConnectionString" .../&gt;).
        /// </summary>
        public const string CONNECTION_STRING_NAME = "DBConnectionString";

        /// <summary>
        /// 数据库连接字符串，读自 Web.config 的 connectionStrings["DBConnectionString"]
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[CONNECTION_STRING_NAME];
                if (settings == null || string.IsNullOrEmpty(settings.ConnectionString))
                {
                    throw new Exception("DBConfig.ConnectionString: Web.config 中未配置连接字符串 [" + CONNECTION_STRING_NAME + "]！");
                }
                return settings.ConnectionString;
            }
        }

        /// <summary>
        /// 表名前缀
        /// </summary>
        public static string Tb_Prefix
        {
            get
            {
                return "va_";
            }
        }
    }
}
