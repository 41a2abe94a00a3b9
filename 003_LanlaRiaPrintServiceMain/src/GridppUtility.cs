using System.Data;
using gregn6Lib;
using LanlaRia.PrintService.Core;

namespace LanlaRia.PrintService.Main
{
    /// <summary>Helpers between the print forms and their report.</summary>
    public static class GridppUtility
    {
        /// <summary>
        /// Appends one detail record to the report for each row, filling the report's fields that
        /// share a column's name. Columns the report has no field for are passed over.
        /// </summary>
        public static void FillRecordToReport(GridppReport report, DataTable dtbData)
        {
            foreach (DataRow row in dtbData.Rows)
            {
                report.DetailGrid.Recordset.Append();
                foreach (DataColumn column in dtbData.Columns)
                {
                    IGRField field = report.FieldByName(column.ColumnName);
                    if (field != null) { field.Value = row[column]; }
                }
                report.DetailGrid.Recordset.Post();
            }
        }
    
        /// <summary>
        /// Prints the report on each printer whose name is set, logging each outcome under what;
        /// true when it printed on at least one. With no printer set, the print fails.
        /// </summary>
        public static bool PrintToPrinters(GridppReport report, string what, params string[] printerNames)
        {
            bool printed = false;
            foreach (string printerName in printerNames)
            {
                if (string.IsNullOrEmpty(printerName)) { continue; }
                report.Printer.PrinterName = printerName;
                report.Print(false);
                printed = true;
                Log.WritePrintLog(what + "打印成功（" + printerName + "）！");
            }
            if (!printed) { Log.WritePrintLog(what + "打印失败：打印机名为空！"); }
            return printed;
        }
}
}
