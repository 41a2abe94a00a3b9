/*
 * Static database settings: the connection string, read from Context.ConnectionString on each get
 * with no caching, and the name prefixes that data-access code puts before table, view, function
 * and stored-procedure names.
 */
using LanlaRia.PrintService.Core;

namespace LanlaRia.PrintService.Main.ClassLib.Config
{
    public class DBConfig
    {
        public static string ConnectionString
        {
            get
            {
                return Context.ConnectionString;
            }
        }

        /// <summary>
        /// All four prefixes return va_, so a table named Tables is queried as va_Tables.
        /// </summary>
        public static string Tb_Prefix
        {
            get
            {
                return "va_";
            }
        }

        public static string View_Prefix
        {
            get
            {
                return "va_";
            }
        }

        public static string Function_Prefix
        {
            get
            {
                return "va_";
            }
        }

        public static string Sp_Prefix
        {
            get
            {
                return "va_";
            }
        }
    }
}
