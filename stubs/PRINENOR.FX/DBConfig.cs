// Stand-in for the maker's PRINENOR.FX.Core.Config (older name VA.FX.Core.Config): which SQL Server
// generation the database runs on, which the list pages ask to choose their ORDER BY. It is read from
// the appSettings key "DBVersion" of the site's Web.config (e.g. SQL2000); without it, SQL2005.
using System;
using System.Configuration;

namespace PRINENOR.FX.Core.Config
{
    /// <summary>A SQL Server generation. One instance per value, so == compares them under either name.</summary>
    public class DBVersion
    {
        public static readonly DBVersion SQL2000 = new DBVersion("SQL2000");
        public static readonly DBVersion SQL2005 = new DBVersion("SQL2005");

        private readonly string name;

        protected DBVersion(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    public abstract class DBConfig
    {
        private static DBVersion dbVersion;

        public static DBVersion DBVersion
        {
            get
            {
                if (dbVersion == null)
                {
                    string setting = (ConfigurationManager.AppSettings["DBVersion"] ?? string.Empty).Trim();
                    dbVersion = string.Equals(setting, DBVersion.SQL2000.ToString(), StringComparison.OrdinalIgnoreCase)
                        ? DBVersion.SQL2000 : DBVersion.SQL2005;
                }
                return dbVersion;
            }
        }
    }
}
