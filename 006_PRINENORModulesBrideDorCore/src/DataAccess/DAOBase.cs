/*
 * Supplies a base class whose constructor copies the configured connection string into a public
 * field that each data-access subclass inherits.
 */
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess
{
    /// <summary>
    /// 数据访问类的基类
    /// </summary>
    public class DAOBase
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public string ConnectionString = string.Empty;

        public DAOBase()
        {
            ConnectionString = DBConfig.ConnectionString;
        }
    }
}
