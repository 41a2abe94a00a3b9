/*
 * Business-layer wrapper over the data-access Table class. One instance is created in the
 * constructor and every call forwards to it. Any failure is rethrown as a new Exception whose
 * message starts with a location path.
 */
using System;
using System.Data;


namespace LanlaRia.PrintService.Main.ClassLib.Business.Basic
{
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
                // The message becomes e.g. "Core.Table.Table.GetDataList(...):" plus the inner
                // message, and only that text is carried over.
                throw new Exception(CODE_PATH + "Table.GetDataList(...):"
                    + ex.Message);
            }
        }
        
    
        /// <summary>The table with the given RID (columns Table_No, RID); null when there is none.</summary>
        public DataTable GetTableInfo(int tableRID)
        {
            try
            {
                // For RID 5 the filter is "RID=5". An empty result yields null rather than an
                // empty table.
                DataTable dtbTable = tableObj.GetDataList("RID=" + tableRID.ToString(), "RID ASC");
                return dtbTable.Rows.Count == 0 ? null : dtbTable;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Table.GetTableInfo(...):" + ex.Message);
            }
        }
}
}
