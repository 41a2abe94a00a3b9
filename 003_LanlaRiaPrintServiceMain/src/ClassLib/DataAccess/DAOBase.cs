/*
 * Base for data-access classes. It keeps the connection string chosen at construction, DBConfig's
 * by default or one passed in, and exposes DBConfig's name prefixes as protected properties.
 * LangVersion is a plain getter and setter over the public field _langVersion.
 */
using LanlaRia.PrintService.Main.ClassLib.Config;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess
{
    public class DAOBase
    {
        public string _langVersion;

        public string LangVersion
        {
            get
            {
                return _langVersion;
            }
            set
            {
                _langVersion = value;
            }
        }
        protected string Tb_Prefix
        {
            get
            {
                return DBConfig.Tb_Prefix;
            }
        }

        protected string View_Prefix
        {
            get
            {
                return DBConfig.View_Prefix;
            }
        }

        protected string Function_Prefix
        {
            get
            {
                return DBConfig.Function_Prefix;
            }
        }

        protected string Sp_Prefix
        {
            get
            {
                return DBConfig.Sp_Prefix;
            }
        }

        /// <summary>
        /// Copied once in the constructor, so a later change to Context.ConnectionString does not
        /// reach an existing instance. The field is public and can be reassigned.
        /// </summary>
        public string ConnectionString = string.Empty;
        #region 构造函数
        public DAOBase()
        {
            ConnectionString = DBConfig.ConnectionString;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        public DAOBase(string connectionString)
        {
            ConnectionString = connectionString;
        }
        #endregion
    }
}
