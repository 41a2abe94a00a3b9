using System;
using System.Data;


namespace LanlaRia.PrintService.Main.ClassLib.Business.Basic
{
    /// <summary>
    /// Business wrapper over the data-layer table lookup; failures surface as a new Exception whose
    /// message carries this class's location.
    /// </summary>
    public class Table
    {
        private const string CODE_PATH = "Core.Table.";

        private LanlaRia.PrintService.Main.ClassLib.DataAccess.Basic.Table tableObj = null;

        public Table()
        {
            tableObj = new LanlaRia.PrintService.Main.ClassLib.DataAccess.Basic.Table();
        }
     
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return tableObj.GetDataList(sqlFilter, orderBy);

            }
            catch (Exception ex)
            {
                // Only the inner message is kept; the original exception type and stack trace are
                // lost, so callers can only inspect the text.
                throw new Exception(CODE_PATH + "Table.GetDataList(...):"
                    + ex.Message);
            }
        }
        
    }
}
