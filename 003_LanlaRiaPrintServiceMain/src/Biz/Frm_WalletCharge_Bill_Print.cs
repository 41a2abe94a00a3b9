/*
 * Prints a member wallet top-up receipt. Print looks up the top-up by its business number and
 * loads the WalletCharge_Bill layout. It writes the card, member, amount, balance, pay type, date,
 * operator and shop fields, then sends the report to the configured charge-bill printer. A missing
 * record or an empty printer name is logged and nothing is printed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using gregn6Lib;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Core.Common;
using LanlaRia.PrintService.Main.ClassLib.Business;
using LanlaRia.PrintService.Main.ClassLib.Business.Charge;
using LanlaRia.PrintService.Main.ClassLib.Business.Consume;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Model;
using LanlaRia.PrintService.Main.ClassLib.Model.Charge;



namespace LanlaRia.PrintService.Main.Biz
{
	/// <summary>
	/// 会员账户充值 小票打印
	/// </summary>
	public class Frm_WalletCharge_Bill_Print : Form
	{
		private IContainer components;

		protected GridppReport Report = new GridppReportClass();

		public Frm_WalletCharge_Bill_Print()
		{
			this.InitializeComponent();
		}


		public void Print(string bizNo)
		{
			// A null result and one with RID 0 both count as not found.
			WalletChargeInfo walletChargeInfo = new WalletCharge().GetEntityByBizNo(bizNo);
			if (walletChargeInfo == null || walletChargeInfo.RID == 0)
			{	// 没取到单据
				Log.WritePrintLog("单号为 " + bizNo + " 的充值记录不存在！");
				return;
			}

			// 加载报表
			Report.LoadFromFile(Application.StartupPath + "\\Reports\\WalletCharge_Bill.grf");

			// 赋值单据头部
			Report.ParameterByName("pCompanyName").AsString = SystemInfo.CompanyName;
			// The business number is printed after a 充值单号： label; the other header fields are
			// copied as they are.
			Report.ControlByName("mbBizNo").AsMemoBox.Text = "充值单号：" + walletChargeInfo.BizNo;
			Report.ControlByName("mbCardNo").AsMemoBox.Text = walletChargeInfo.CardNo;
			Report.ControlByName("mbMemberName").AsMemoBox.Text = walletChargeInfo.Name;

			// 赋值单据内容
			Report.ControlByName("mbPayAmount").AsMemoBox.Text = walletChargeInfo.Pay_Amount.ToString("F2");
			Report.ControlByName("mbDonateAmount").AsMemoBox.Text = walletChargeInfo.Donate_Amount.ToString("F2");
			Report.ControlByName("mbChargeAmount").AsMemoBox.Text = walletChargeInfo.Charge_Amount.ToString("F2");
			Report.ControlByName("mbAccountBalance").AsMemoBox.Text = walletChargeInfo.Account_Balance.ToString("F2");
			Report.ControlByName("mbPayTypeName").AsMemoBox.Text = walletChargeInfo.PayType_Name;
			Report.ControlByName("mbChargeDateTime").AsMemoBox.Text = walletChargeInfo.Charge_Date.ToString("yyyy-MM-dd HH:mm");
			// The operator name box receives Operator_Code.
			Report.ControlByName("mbOperatorName").AsMemoBox.Text = walletChargeInfo.Operator_Code;
			Report.ControlByName("mbShopName").AsMemoBox.Text = walletChargeInfo.Shop_Name;


			// Only printing is inside this try; errors from loading the report file or filling
			// fields above propagate to the caller.
			try
			{
				if (string.IsNullOrEmpty(Context.ServiceConfigInfo.ChargeBillPrinter))
				{	// 打印机名为空
					Log.WritePrintLog("单号为 " + bizNo + " 的充值记录打印失败：打印机名为空！");
				}
				else
				{
					Report.Printer.PrinterName = Context.ServiceConfigInfo.ChargeBillPrinter;
					Report.Print(false);
					// A failure to write the success log is discarded, so the outer catch cannot
					// report it as a print failure.
					try
					{
						Log.WritePrintLog("单号为 " + bizNo + " 的充值记录打印成功！");
					}
					catch { }
				}
			}
			catch (Exception ex)
			{

				Log.WritePrintLog("单号为 " + bizNo + " 的充值记录打印失败：" + ex.Message);
			}
		}


		/// <summary>
		/// Attached to the Load event in InitializeComponent; its body is empty.
		/// </summary>
		private void Frm_WalletCharge_Bill_Print_Load(object sender, EventArgs e)
		{
			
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
			this.Name = "Frm_WalletCharge_Bill_Print";
			this.Text = "会员账户充值小票打印";
			this.Load += new EventHandler(this.Frm_WalletCharge_Bill_Print_Load);
			this.ResumeLayout(false);
		}

	}



}
