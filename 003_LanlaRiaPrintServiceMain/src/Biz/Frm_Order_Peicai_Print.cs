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
	/// 配菜单 打印
	/// </summary>
	public class Frm_Order_Peicai_Print : Form
	{
		string orderNo;
		string tableNo;
		string bizNo;

		private IContainer components;

		/// <summary>
		/// 报表
		/// </summary>
		protected GridppReport Report = new GridppReportClass();
		
		public Frm_Order_Peicai_Print()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Prints the 配菜单 of the order orderNo to the 配菜单 printers set in the host, then
		/// counts the print so the auto-print poll doesn't print it again.
		/// </summary>
		public void Print(string orderNo)
		{
			OrderInfo orderInfo = new Order().GetEntity(orderNo, false);
			if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
			{	// 没取到订单
				Log.WritePrintLog("单号为 " + orderNo + " 的订单不存在！");
				return;
			}
			this.orderNo = orderInfo.Order_No;
			this.tableNo = orderInfo.Table_No;
			this.bizNo = orderInfo.Order_SequenceNo;

			try
			{
				Report.LoadFromFile(Application.StartupPath + "\\Reports\\Order_Peicai.grf");
				Report.ParameterByName("pCompanyName").AsString = SystemInfo.CompanyName;
				Report.ControlByName("mbTableNo").AsMemoBox.Text = orderInfo.Table_No;
				Report.ControlByName("mbOrderNo").AsMemoBox.Text = orderInfo.Order_No;
				Report.ControlByName("mbOrderSequenceNo").AsMemoBox.Text = orderInfo.Order_SequenceNo;
				Report.ControlByName("mbOrderDate").AsMemoBox.Text = orderInfo.Order_Date.ToString("yyyy-MM-dd HH:mm");
				Report.ControlByName("mbRemark").AsMemoBox.Text = orderInfo.Remark;
				Report.FetchRecord += new _IGridppReportEvents_FetchRecordEventHandler(Report_FetchRecord);

				if (GridppUtility.PrintToPrinters(Report, "台号为 " + tableNo + " （单号：" + orderNo + "）配菜单",
					Context.ServiceConfigInfo.OrderPeicaiPrinter, Context.ServiceConfigInfo.OrderPeicaiPrinter2))
				{
					new Order().UpdatePrintCount(orderNo);
				}
			}
			catch (Exception ex)
			{
				Log.WritePrintLog("台号为 " + tableNo + " （单号：" + orderNo + "）配菜单打印失败：" + ex.Message);
			}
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
			this.Name = "Frm_Consume_Charge_Bill_Print";
			this.Text = "配菜单";
			this.ResumeLayout(false);
		}
		
	}
}
