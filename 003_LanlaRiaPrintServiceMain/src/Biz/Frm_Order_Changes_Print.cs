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
