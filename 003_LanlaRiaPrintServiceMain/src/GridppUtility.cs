using System;
using System.Data;
using System.Windows.Forms;
using gregn6Lib;
using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;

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

        /// <summary>The order to print a slip of; null, logged, when there is none.</summary>
        public static OrderInfo GetOrderToPrint(string orderNo)
        {
            OrderInfo orderInfo = new Order().GetEntity(orderNo, false);
            if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
            {   // 没取到订单
                Log.WritePrintLog("单号为 " + orderNo + " 的订单不存在！");
                return null;
            }
            return orderInfo;
        }

        /// <summary>
        /// Prints a dish slip (what) of the order from the template templateName to the dish-slip
        /// printers set in the host, its rows filled by fetchRecord, then counts the print so the
        /// auto-print poll doesn't print it again.
        /// </summary>
        public static void PrintOrderSlip(GridppReport report, OrderInfo orderInfo, string templateName, string what, _IGridppReportEvents_FetchRecordEventHandler fetchRecord)
        {
            string slip = "台号为 " + orderInfo.Table_No + " （单号：" + orderInfo.Order_No + "）" + what;
            try
            {
                report.LoadFromFile(Application.StartupPath + "\\Reports\\" + templateName + ".grf");
                report.ParameterByName("pCompanyName").AsString = SystemInfo.CompanyName;
                report.ControlByName("mbTableNo").AsMemoBox.Text = orderInfo.Table_No;
                report.ControlByName("mbOrderNo").AsMemoBox.Text = orderInfo.Order_No;
                report.ControlByName("mbOrderSequenceNo").AsMemoBox.Text = orderInfo.Order_SequenceNo;
                report.ControlByName("mbOrderDate").AsMemoBox.Text = orderInfo.Order_Date.ToString("yyyy-MM-dd HH:mm");
                report.ControlByName("mbRemark").AsMemoBox.Text = orderInfo.Remark;
                report.FetchRecord += fetchRecord;

                if (PrintToPrinters(report, slip, Context.ServiceConfigInfo.OrderPeicaiPrinter, Context.ServiceConfigInfo.OrderPeicaiPrinter2))
                {
                    new Order().UpdatePrintCount(orderInfo.Order_No);
                }
            }
            catch (Exception ex)
            {
                Log.WritePrintLog(slip + "打印失败：" + ex.Message);
            }
        }
}
}
