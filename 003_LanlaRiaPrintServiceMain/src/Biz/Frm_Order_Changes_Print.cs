/*
 * Prints a dish-change slip for one change record. Print loads the record by numeric RID and
 * stores its order number, table number and item rows in fields. It then fills the report header
 * and sends the report to the two configured 配菜 printers through GridppUtility.PrintToPrinters.
 * Report_FetchRecord, raised during printing, hands the stored item rows to the report.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using gregn6Lib;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;

namespace LanlaRia.PrintService.Main.Biz
{
	/// <summary>
	/// 菜单变更记录 打印
	/// </summary>
	public class Frm_Order_Changes_Print : Form
	{
		string orderNo;
		string tableNo;
		string bizNo;

		/// <summary>
		/// Filled by Print before printing and read by Report_FetchRecord, so the item rows are
		/// queried once per print.
		/// </summary>
		private DataTable dtbOrderChangeItems;

		private IContainer components;

		/// <summary>
		/// 报表
		/// </summary>
		protected GridppReport Report = new GridppReportClass();
		
		public Frm_Order_Changes_Print()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Prints the order change (add-dish request) whose RID is bizNo to the dish-slip printers
		/// set in the host, then counts the print so the auto-print poll doesn't print it again.
		/// </summary>
		public void Print(string bizNo)
		{
			// int.Parse runs outside the try, so a non-numeric bizNo throws FormatException to the
			// caller instead of being logged.
			OrderChangeInfo orderChangeInfo = new OrderChange().GetEntity(int.Parse(bizNo), false);
			if (orderChangeInfo == null || orderChangeInfo.RID == 0)
			{	// 没取到变更记录
				Log.WritePrintLog("RID " + bizNo + " 的菜单变更记录不存在！");
				return;
			}
			this.orderNo = orderChangeInfo.Order_No;
			this.tableNo = orderChangeInfo.Table_No;
			this.bizNo = bizNo;

			try
			{
				// The items tied to this change through MasterID, ordered by RID ascending.
				dtbOrderChangeItems = new OrderChange().GetChangeItemDataList("MasterID=" + orderChangeInfo.RID.ToString(), "RID ASC");
				Report.LoadFromFile(Application.StartupPath + "\\Reports\\Order_Changes.grf");
				Report.ParameterByName("pCompanyName").AsString = SystemInfo.CompanyName;
				Report.ControlByName("mbTableNo").AsMemoBox.Text = orderChangeInfo.Table_No;
				Report.ControlByName("mbOrderNo").AsMemoBox.Text = orderChangeInfo.Order_No;
				Report.ControlByName("mbOrderSequenceNo").AsMemoBox.Text = orderChangeInfo.Order_SequenceNo;
				Report.ControlByName("mbChangeDate").AsMemoBox.Text = orderChangeInfo.Change_Date.ToString("yyyy-MM-dd HH:mm");
				Report.FetchRecord += new _IGridppReportEvents_FetchRecordEventHandler(Report_FetchRecord);

				if (GridppUtility.PrintToPrinters(Report, "台号为 " + tableNo + " （单号：" + orderNo + "，RID:" + bizNo + "）菜单变更记录",
					Context.ServiceConfigInfo.OrderPeicaiPrinter, Context.ServiceConfigInfo.OrderPeicaiPrinter2))
				{
					// Runs only when PrintToPrinters returns true; a false result leaves the count
					// unchanged and logs nothing here.
					new OrderChange().UpdatePrintCount(orderChangeInfo.RID);
				}
			}
			catch (Exception ex)
			{
				Log.WritePrintLog("台号为 " + tableNo + " （单号：" + orderNo + "，RID:" + bizNo + "）菜单变更记录打印失败：" + ex.Message);
			}
		}

		/// <summary>
		/// 填充记录到报表
		/// </summary>
		private void Report_FetchRecord() 
		{
			try
			{
				DataTable dtbOrderItems = dtbOrderChangeItems;

				// 填充记录到报表
				GridppUtility.FillRecordToReport(Report, dtbOrderItems);
			}
			catch (Exception ex)
			{	// 打印失败
				Log.WritePrintLog("台号为 " + tableNo + " （单号：" + orderNo + "）菜单变更记录打印失败！填充明细数据时发生异常：" + ex.Message); 
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(680, 243);
			this.Name = "Frm_Order_Changes_Print";
			this.Text = "配菜单变更";
			this.ResumeLayout(false);
		}

	}
}
