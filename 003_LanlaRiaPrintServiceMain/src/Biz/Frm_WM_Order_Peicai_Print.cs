using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using gregn6Lib;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;

using LanlaRia.PrintService.Main.ClassLib;

namespace LanlaRia.PrintService.Main.Biz
{
	/// <summary>
	/// 外卖配菜单 打印
	/// </summary>
	public class Frm_WM_Order_Peicai_Print : Form
	{
		string orderNo;
		string tableNo;
		string bizNo;

		private IContainer components;

		/// <summary>
		/// 报表
		/// </summary>
		protected GridppReport Report = new GridppReportClass();
		
		public Frm_WM_Order_Peicai_Print()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Prints the 外卖配菜单 of the order orderNo to the 外卖配菜单 printers set in the host, then
		/// counts the print so the auto-print poll doesn't print it again.
		/// </summary>
		public void Print(string orderNo)
		{
			OrderInfo orderInfo = GridppUtility.GetOrderToPrint(orderNo);
			if (orderInfo == null) { return; }
			this.orderNo = orderInfo.Order_No;
			this.tableNo = orderInfo.Table_No;
			this.bizNo = orderInfo.Order_SequenceNo;
			GridppUtility.PrintOrderSlip(Report, orderInfo, "WM_Order_Peicai", "外卖配菜单", Report_FetchRecord);
		}

		/// <summary>
		/// 填充记录到报表
		/// </summary>
		private void Report_FetchRecord()
		{
			try
			{
				// 排序后最好
				DataTable dtbOrderItems = new Order().GetOrderItemDataList("Order_No='" + (orderNo ?? string.Empty).Replace("'", "''") + "'", "RID ASC");

				// 填充记录到报表
				GridppUtility.FillRecordToReport(Report, dtbOrderItems);
			}
			catch (Exception ex)
			{	// 打印失败
				Log.WritePrintLog("台号为 " + tableNo + " （单号：" + orderNo + "）配菜单打印失败！填充明细数据时发生异常：" + ex.Message);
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
			this.Name = "Frm_Order_Peicai_Print";
			this.Text = "外卖配菜单";
			this.ResumeLayout(false);
		}
		
	}
}
