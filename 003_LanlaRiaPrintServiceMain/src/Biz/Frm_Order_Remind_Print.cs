/*
 * Prints a reminder slip for one 催单 record. Print reads the company name, loads the reminder by
 * numeric RID, and fills the header, including the time between order and reminder. It then prints
 * to the single configured reminder printer. Each stage has its own try block that logs and
 * returns, so a failure at any stage sends nothing to the printer. After printing, the record's
 * print count is updated, and GetTimespanString formats the elapsed time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using gregn6Lib;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Model.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;

using LanlaRia.PrintService.Main.ClassLib;
using LanlaRia.PrintService.Main.ClassLib.Model;

namespace LanlaRia.PrintService.Main.Biz
{
	/// <summary>
	/// 催单 打印
	/// </summary>
	public class Frm_Order_Remind_Print : Form
	{
		string orderNo;
		string tableNo;
		string bizNo;

		private IContainer components;

		/// <summary>
		/// 报表对象
		/// </summary>
		protected GridppReport Report = new GridppReportClass();
		
		public Frm_Order_Remind_Print()
		{
			this.InitializeComponent();
		}

		public void Print(string bizNo)
		{
			#region 取单位名
			// Read first, so a failure to get it stops the print before the database is queried.
			string companyName = null;
			try
			{
				companyName = SystemInfo.CompanyName;
			}
			catch (Exception ex)
			{	// 没取到单位名			
				Log.WritePrintLog("加载单位名称失败：" + ex.Message);
				return;
			}
			#endregion

			#region 取催单信息（先取的）
			OrderRemindMsgInfo orderRemindInfo = null;
			try
			{	// 打开报表前读取数据库，如果没数据直接退出
				// int.Parse sits inside the try, so a non-numeric bizNo is logged as a read
				// failure rather than thrown.
				orderRemindInfo = new OrderRemindMsg().GetEntity(int.Parse(bizNo));
				if (orderRemindInfo == null || orderRemindInfo.RID == 0)
				{	// 没取到催单记录 - 打印失败
					Log.WritePrintLog("RID " + bizNo + " 的催单记录不存在！");
					return;
				}
				this.orderNo = orderRemindInfo.Order_No;
				this.tableNo = orderRemindInfo.Table_No;
				this.bizNo = bizNo;
			}
			catch (Exception ex)
			{	// 取数据发生异常
				Log.WritePrintLog("从数据库读取催单信息失败：" + ex.Message);
				return;
			}
			#endregion

			#region 载入报表并给报表赋头信息 zh-CN
			try
			{
				Report.LoadFromFile(Application.StartupPath + "\\Reports\\Order_Remind.grf");
				Report.ParameterByName("pCompanyName").AsString = companyName;
				Report.ControlByName("mbTableNo").AsMemoBox.Text = orderRemindInfo.Table_No;
				Report.ControlByName("mbOrderSequenceNo").AsMemoBox.Text = orderRemindInfo.Order_SequenceNo;

				// InvariantCulture keeps the date text in the same format whatever the host
				// culture's calendar or separators.
				Report.ControlByName("mbOrderDate").AsMemoBox.Text = orderRemindInfo.Order_Date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				Report.ControlByName("mbRemindDate").AsMemoBox.Text = orderRemindInfo.Remind_Date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				Report.ControlByName("mbUsedTimespan").AsMemoBox.Text = GetTimespanString(orderRemindInfo.Order_Date, orderRemindInfo.Remind_Date);
			}
			catch (Exception ex)
			{	// 赋值发生异常
				Log.WritePrintLog("载入报表并给报表控件赋值失败：" + ex.Message);
				return;
			}
			#endregion

			try
			{
				if (string.IsNullOrEmpty(Context.ServiceConfigInfo.OrderRemindMsgPrinter))
				{	// 打印机名为空
					Log.WritePrintLog("台号为 " + orderRemindInfo.Table_No + "（单号：" + orderRemindInfo.Order_No + "，RID:" + this.bizNo + "）的菜单催单记录打印失败：打印机名为空！");
				}
				else
				{   // 正常打印
					Report.Printer.PrinterName = Context.ServiceConfigInfo.OrderRemindMsgPrinter;
					Report.Print(false);

                    // Failures to update the print count are discarded, so they never reach the
                    // outer catch and never produce a failure log for a slip that was already
                    // printed.
                    try
                    {
                        new OrderRemindMsg().UpdatePrintCount(int.Parse(bizNo));
                    }
                    catch { }

					try
					{
						Log.WritePrintLog("台号为 " + orderRemindInfo.Table_No + "（单号：" + orderRemindInfo.Order_No + "，RID:" + this.bizNo + "）的菜单催单记录打印成功！");
					}
					catch { }
				}
			}
			catch (Exception ex)
			{
				Log.WritePrintLog("台号为 " + orderRemindInfo.Table_No + "（单号：" + orderRemindInfo.Order_No + "，RID:" + this.bizNo + "）的菜单催单记录打印失败：" + ex.Message);
			}
		}

		/// <summary>
		/// Formats the elapsed time. 1440 minutes or more gives whole days, e.g. 1500 → 1.04 → "大于
		/// 1 天". From 60 to under 1440 it gives hours and minutes, e.g. 150 → 2.50 → "2小时30分钟".
		/// Under 60 it gives rounded minutes, and a negative span also lands in that branch.
		/// </summary>
		private string GetTimespanString(DateTime dtBegin, DateTime dtEnd)
		{
			#region 拼凑时间差文本

			string str = string.Empty;
			TimeSpan interval = dtEnd - dtBegin;
			double totalMinutes = interval.TotalMinutes;

			double oneday = 24 * 60;
			double onehour = 60;
			if (totalMinutes >= oneday)
			{   // 大于一天
				string strDay = (totalMinutes / oneday).ToString("F2");
				int day = int.Parse(strDay.Split('.')[0]);
				return "大于 " + day.ToString() + " 天";
			}
			else
			{   // 小于一天
				if (totalMinutes >= 60)
				{   // 大于一小时
					double hour = totalMinutes / onehour;
					string strHour = hour.ToString("F2");
					// Hours come from the F2-rounded text, so 119.999 minutes reads as "2.00",
					// giving 2 hours, and the minute step rounds the tiny negative remainder to 0,
					// yielding "2小时0分钟".
					int shour = int.Parse(strHour.Split('.')[0]);
					int minute = Convert.ToInt32((hour - shour) * onehour);
					str = shour.ToString() + "小时" + minute.ToString() + "分钟";
				}
				else
				{   // 小于一小时
					// Convert.ToInt32 rounds half to even, so 30.5 minutes prints as 30分钟 and 31.5
					// as 32分钟.
					str = Convert.ToInt32(totalMinutes) + "分钟";
				}
			}
			return str;

			#endregion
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
