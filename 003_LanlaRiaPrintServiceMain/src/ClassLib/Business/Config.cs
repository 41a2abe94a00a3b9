/*
 * Reads the key/value rows of the system parameter table, whose name starts with
 * DBConfig.Tb_Prefix, with an optional raw SQL filter.
 */
using System;
using System.Data;
using LanlaRia.PrintService.Main.ClassLib.DataAccess;

namespace LanlaRia.PrintService.Main.ClassLib.Business
{
    /// <summary>The system parameters (va_System_Params) as rows.</summary>
    public class Config
    {
        private const string CODE_PATH = "Core.Config.";

        public DataTable GetDataList(string sqlFilter)
        {
            try
            {
                // Config is fully qualified here because this class's own name hides the
                // ClassLib.Config namespace.
                string sqlString = "SELECT ConfigKey, ConfigValue FROM " + LanlaRia.PrintService.Main.ClassLib.Config.DBConfig.Tb_Prefix + "System_Params";
                // The filter goes after WHERE verbatim, so it must be a bare condition such as
                // ConfigKey='CACHE16'.
                if (!string.IsNullOrEmpty(sqlFilter)) { sqlString += " WHERE " + sqlFilter; }
                return SQLHelper.ExecuteDataset(LanlaRia.PrintService.Main.ClassLib.Config.DBConfig.ConnectionString, CommandType.Text, sqlString).Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Config.GetDataList(...):" + ex.Message);
            }
        }
    }
}
