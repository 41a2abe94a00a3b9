/*
 * Builds and prints the checkout receipt for one consume charge. Print loads the charge, its table
 * and a block of config rows, then picks a single-table or merged-table report layout. It fills
 * the header, totals and one box per non-zero payment type. For merged checkouts on a
 * non-anonymous card it also queries member transactions and prints derived point and balance
 * figures. The item lines come from Report_FetchRecord, which the report calls while printing and
 * which reads the chargeID that Print saved, so Print must set that field before printing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using gregn6Lib;

using LanlaRia.PrintService.Core;
using LanlaRia.PrintService.Main.ClassLib.Business;
using LanlaRia.PrintService.Main.ClassLib.Business.Consume;
using LanlaRia.PrintService.Main.ClassLib.Business.MainBiz;
using LanlaRia.PrintService.Main.ClassLib.Business.Basic;
using LanlaRia.PrintService.Main.ClassLib.Model;

using LanlaRia.PrintService.Main.ClassLib;
using LanlaRia.PrintService.Core.Common;
using QCommon.Expand;

namespace LanlaRia.PrintService.Main.Biz
{
	/// <summary>
	/// 消费清单 打印
	/// </summary>
	public partial class Frm_Consume_Charge_Bill_Print : Form
	{
		/// <summary>
		/// Saved by Print and read by Report_FetchRecord, which runs during Report.Print and has no
		/// other way to know which charge's items to load.
		/// </summary>
		int chargeID = 0;
		/// <summary>
		/// Charge code of the current charge, used only to label print-log messages, including
		/// those written from Report_FetchRecord.
		/// </summary>
		string bizNo;

		private IContainer components;

		/// <summary>
		/// 报表
		/// </summary>
		protected GridppReport Report = new GridppReportClass();
		

		public Frm_Consume_Charge_Bill_Print()
		{
			this.InitializeComponent();
		}


		public void Print(int p_chargeID)
		{
			this.chargeID = p_chargeID;
			ConsumeChargeInfo chargeInfo = new ConsumeCharge().GetEntity(chargeID);
			bizNo = chargeInfo.Charge_Code;


			// Loads the configuration rows in one query; every later GetConfigValue call looks up
			// its key in this table instead of going back to the database.
			DataTable dtbConfigData = new Config().GetDataList(string.Format("ConfigKey in('{0}','{1}','{2}','{3}')", Variable.CON_KEY_TableName_Anonymous, Variable.CON_KEY_TableName_Empty, Variable.CON_KEY_TableName_Temp, Variable.CON_KEY_TableName_Vip));

			// 取台号
			int tableID = chargeInfo.Table_RID;
			// When the lookup returns a table, its first row supplies the table number and RID;
			// when it returns null both keep their defaults (empty text and 0).
			DataTable drTableInfo = new Table().GetTableInfo(tableID);
			string tableNo = string.Empty;
			int tableRID = 0;
			if (drTableInfo != null)
			{
				tableNo = drTableInfo.Rows[0]["Table_No"].ToString();
				tableRID = (int)drTableInfo.Rows[0]["RID"];
			}

			// 判断是单台结账还是并台结账
			bool isMergePrint = false;

			// 加载报表
			if (tableID == tableRID)
			{	// 单台结账
				// The single layout is used only when the looked-up row's RID equals the charge's
				// Table_RID, e.g. Table_RID 12 and row RID 12. A differing RID, or a null lookup
				// with a non-zero Table_RID (tableRID stays 0), selects the merged layout.
				Report.LoadFromFile(Application.StartupPath + "\\Reports\\MemberConsume_ChargeBill.grf");
			}
			else
			{	// 并台结账
				isMergePrint = true;
				Report.LoadFromFile(Application.StartupPath + "\\Reports\\MemberConsume_ChargeBill_Merged.grf");
				// Only the merged layout has Table_No_Main; its text is the configured VIP
				// table-name prefix followed by the table number.
				Report.ControlByName("Table_No_Main").AsMemoBox.Text = GetConfigValue(dtbConfigData, Variable.CON_KEY_TableName_Vip) + tableNo;
			}

			// 赋值单据头部
			Report.ParameterByName("pCompanyName").AsString = SystemInfo.CompanyName;
			Report.ControlByName("mbTableNo").AsMemoBox.Text = tableNo;
			Report.ControlByName("mbBizNo").AsMemoBox.Text = chargeInfo.Charge_Code;
			Report.ControlByName("mbBizDate").AsMemoBox.Text = chargeInfo.Charge_Date.ToString("yyyy-MM-dd HH:mm");
			
			Report.ControlByName("mbPersonCount").AsMemoBox.Text = chargeInfo.PersonCount.ToString();
			

			// 赋值单据内容
			// ##1 基础信息部分
			Report.ControlByName("mbItemCount").AsMemoBox.Text = chargeInfo.Item_Count.ToString();
			// Starts as the sum of rebate, discount and coupon amounts, e.g. 5 + 2 + 10 = 17.00;
			// if Discount_Amount is non-zero, the 抹零 branch further down replaces this text with
			// the negated Discount_Amount alone.
			Report.ControlByName("mbDiscountAmount").AsMemoBox.Text = (chargeInfo.Rebate_Amount + chargeInfo.Discount_Amount + chargeInfo.Mall_Coupon_Pay_Amount).ToString("F2");
            Report.ControlByName("mbTotalActualConsumeAmount").AsMemoBox.Text = chargeInfo.TotalActual_Amount.ToString("F2");
			Report.ControlByName("mbServiceCharge").AsMemoBox.Text = chargeInfo.ServiceCharge.ToString("F2");
			// ##2 结算部分
			// 拼凑优惠详情字符串（代金券 + 套餐免单 + 积分）
			if (chargeInfo.Mall_Coupon_Pay_Amount != 0)
			{	// 代金券
				Report.ControlByName("mbDiscountInfo").AsMemoBox.Text = Variable.PayType_Name_DaiJinQuan + chargeInfo.Mall_Coupon_Pay_Amount.ToString("F2");
			}
			// 会员价
			if (chargeInfo.Rebate_Amount != 0)
			{	// 会员价
				// The rebate is printed negated, so 8.5 shows as -8.50.
				Report.ControlByName("mbRebateAmount").AsMemoBox.Text = (-chargeInfo.Rebate_Amount).ToString("F2");
			}
			// 抹零
			if (chargeInfo.Discount_Amount != 0)
			{	// 有折扣
				Report.ControlByName("mbDiscountAmount").AsMemoBox.Text = (-chargeInfo.Discount_Amount).ToString("F2");
			}
			// 结算总金额（四舍五入）
			Report.ControlByName("mbTotalAmount").AsMemoBox.Text = chargeInfo.Charge_Amount.ToString("F2");
			// 拼凑结算金额字符串
			Report.ControlByName("mbPaidAmount").AsMemoBox.Text = chargeInfo.Pay_Amount.ToString("F2");
			// Each payment line is filled only for a non-zero amount, so zero-amount payment types
			// leave their control's template text unchanged.
			if (chargeInfo.Card_Payment.CompareTo(0) != 0)
			{	// 会员卡支付
				Report.ControlByName("CardPayment").AsMemoBox.Text = chargeInfo.Card_Payment.ToString("F2");
			}
			if (chargeInfo.Balance_Payment.CompareTo(0) != 0)
			{	// 现金（找零的时候是负值）
				Report.ControlByName("BalancePayment").AsMemoBox.Text = chargeInfo.Balance_Payment.ToString("F2");
			}
			if (chargeInfo.Cash_Payment.CompareTo(0) != 0)
			{	// 现金（找零的时候是负值）
				Report.ControlByName("CashPayment").AsMemoBox.Text = chargeInfo.Cash_Payment.ToString("F2");
			}
			if (chargeInfo.Alipay_Payment.CompareTo(0) != 0)
			{	// 支付宝
				Report.ControlByName("AliPayment").AsMemoBox.Text = chargeInfo.Alipay_Payment.ToString("F2");
			}
			if (chargeInfo.WeiXin_Payment.CompareTo(0) != 0)
			{	// 微信
				Report.ControlByName("WeiXinPayment").AsMemoBox.Text = chargeInfo.WeiXin_Payment.ToString("F2");
			}
			if (chargeInfo.Wing_Payment.CompareTo(0) != 0)
			{	// 翼支付
				Report.ControlByName("WingPayment").AsMemoBox.Text = chargeInfo.Wing_Payment.ToString("F2");
			}
			if (chargeInfo.Debt_Payment.CompareTo(0) != 0)
			{	// 挂账
				Report.ControlByName("DebtPayment").AsMemoBox.Text = chargeInfo.Debt_Payment.ToString("F2");
			}
			// 找零
			if (chargeInfo.Change_Amount.CompareTo(0) != 0)
			{	// 找零
				Report.ControlByName("mbChangeAmount").AsMemoBox.Text = chargeInfo.Change_Amount.ToString("F2");
			} 

			// ##3 单据信息部分
			Report.ControlByName("mbClerkName").AsMemoBox.Text = chargeInfo.Clerk_Name;
			Report.ControlByName("mbOperatorName").AsMemoBox.Text = chargeInfo.Operator_Name;
			Report.ControlByName("mbChargeDate").AsMemoBox.Text = chargeInfo.Charge_Date.ToString("yyyy-MM-dd HH:mm");

#region 会员消费相关
			// Member points and balances are printed only for merged checkouts whose card number
			// differs from the configured anonymous card number.
			if (isMergePrint && chargeInfo.CardNo != GetConfigValue(dtbConfigData, Variable.CON_KEY_AnonymousVipCardNo))
			{	// 非匿名会员的消费，需要计算积分

				// Cache16 的编码，这里应当和消费数据库中一致！
				echoService("查询缓存定义ID'" + GetConfigValue(dtbConfigData, Variable.CON_KEY_Cache16) + "'");
				// The cache ID resolved from the configured name is passed as the cache16 filter
				// in both transaction queries below.
				int Cache16 = CacheData.GetCacheFromCacheName(GetConfigValue(dtbConfigData, Variable.CON_KEY_Cache16));
				echoService("缓存定义ID='" + Cache16 + "'");

				// 查询会员相关的交易数据
				echoService("查询 cfrid = " + chargeInfo.CardRID + " 的会员相关交易。。。");
                #region 改预结算流水获取
                PayRequest searchParam = new PayRequest();
                searchParam.KeyString.Add("cfrid",chargeInfo.CardRID.ToSqlValue());
                searchParam.KeyString.Add("status",((int)TransType.预结算).ToSqlValue());
                searchParam.KeyString.Add("cache16",Cache16.ToSqlValue());
                // The query always filters on status 预结算, but the table taken from the result
                // depends on the charge's own Status: 原始→0, 预结算→1, 已确认→2, 已撤销→3, 日结→4. Any other
                // status keeps an empty new table, which leads to the no-record return further
                // down.
                DataSet dsConsumeInfo = new PayService().GetRechargeBillInfo(0,searchParam);
                DataTable dtbConsumeInfo = new DataTable();

                //会员消费数据库
                switch ((TransType)chargeInfo.Status)
                {
                    case TransType.原始:
                        dtbConsumeInfo = dsConsumeInfo.Tables[0];
                        break;
                    case TransType.预结算:
                        dtbConsumeInfo = dsConsumeInfo.Tables[1];
                        break;
                    case TransType.已确认:
                        dtbConsumeInfo = dsConsumeInfo.Tables[2];
                        break;
                    case TransType.已撤销:
                        dtbConsumeInfo = dsConsumeInfo.Tables[3];
                        break;
                    case TransType.日结:
                        dtbConsumeInfo = dsConsumeInfo.Tables[4];
                        break;
                    default:
                        break;
                }
                #endregion

				echoService("查询 cfrid = " + chargeInfo.CardRID + " 的会员相关交易（分销）。。。");

                #region 改预结算流水获取
                // Same query keyed by lrid instead of cfrid; any row found here switches the
                // divisor used in the point figures below from 1 to 3.
                PayRequest Distributionrequest = new PayRequest();
                Distributionrequest.KeyString.Add("lrid", chargeInfo.CardRID.ToSqlValue());
                Distributionrequest.KeyString.Add("status", ((int)TransType.预结算).ToSqlValue());
                Distributionrequest.KeyString.Add("cache16", Cache16.ToSqlValue());
                DataSet dsDistributionConsumeInfo = new PayService().GetRechargeBillInfo(0, Distributionrequest);
                DataTable dtbDistributionConsumeInfo = new DataTable();

                //会员消费数据库
                switch ((TransType)chargeInfo.Status)
                {
                    case TransType.原始:
                        dtbDistributionConsumeInfo = dsDistributionConsumeInfo.Tables[0];
                        break;
                    case TransType.预结算:
                        dtbDistributionConsumeInfo = dsDistributionConsumeInfo.Tables[1];
                        break;
                    case TransType.已确认:
                        dtbDistributionConsumeInfo = dsDistributionConsumeInfo.Tables[2];
                        break;
                    case TransType.已撤销:
                        dtbDistributionConsumeInfo = dsDistributionConsumeInfo.Tables[3];
                        break;
                    case TransType.日结:
                        dtbDistributionConsumeInfo = dsDistributionConsumeInfo.Tables[4];
                        break;
                    default:
                        break;
                }



                #endregion
				DataRow rowDistribution = null;
				if (dtbDistributionConsumeInfo != null && dtbDistributionConsumeInfo.Rows.Count != 0)
				{	// 如果是分销来的
					rowDistribution = dtbDistributionConsumeInfo.Rows[0];
				}

				DataRow rowConsumeInfo = null;
				if (dtbConsumeInfo != null)
				{	// 查询结果不为空
					// An empty result stops the whole print: nothing is sent to the printer and
					// the failure is reported through echoPrintError.
					if (dtbConsumeInfo.Rows.Count == 0)
					{	// 无记录
						echoPrintError("单号为 " + bizNo + " 的消费记录打印失败：消费数据库中无会员交易记录！");
						return;
					}
					else
					{	// 有记录
						rowConsumeInfo = dtbConsumeInfo.Rows[0];
					}
				}

				// cardBalance below is cfbalance - cfexchange + lexchange / divisor, each column
				// cast straight to int, e.g. 500 - 100 + 30/3 = 410 with a distribution row and
				// 430 without one.
				echoService("会员卡余额 = " + rowConsumeInfo["cfbalance"].ToString());
				// 计算积分（如果会员卡余额与原数相加 = 现有余额，那么积分值正常；否则，此次消费将积分转换为了余额，那么积分为 0）
				int cardBalance = (int)rowConsumeInfo["cfbalance"] - (int)rowConsumeInfo["cfexchange"] + (int)rowConsumeInfo["lexchange"] / (rowDistribution == null ? 1 : 3);
				// Integer division truncates, so with a distribution row cfpoint 300 and lpoint 31
				// give 300 + 10 = 310; without one they give 331.
				int currentBalance = (int)rowConsumeInfo["cfpoint"] + (int)rowConsumeInfo["lpoint"] / (rowDistribution == null ? 1 : 3);

				echoService("会员卡余额运算得" + cardBalance);
				echoService("卡本身余额" + currentBalance);

				// The smaller of the two figures is printed: with 410 and 310 above, 310 is shown;
				// equal values print that value.
				string flowingBalance = cardBalance > currentBalance ? currentBalance.ToString() : cardBalance.ToString();
				echoService("最后计算卡余额信息得" + flowingBalance);

				// 赋值消费结算信息
				Report.ControlByName("mbFlowingPoint").AsMemoBox.Text = flowingBalance;
                Report.ControlByName("mbCurrentPoint").AsMemoBox.Text = rowConsumeInfo["cfpoint"].ToString();
				Report.ControlByName("mbCurrentBalance").AsMemoBox.Text = rowConsumeInfo["cfbalance"].ToString();
				// Drops a prefix whose length equals the length of the configured Cache16 name,
				// e.g. a 4-character name turns a 10-character number into its last 6 characters;
				// a number shorter than the name makes Substring throw.
				Report.ControlByName("mbVipCardNo").AsMemoBox.Text = rowConsumeInfo["number"].ToString().Substring(GetConfigValue(dtbConfigData, Variable.CON_KEY_Cache16).Length);
				#endregion


			}




			// FetchRecord fires while the report prints and pulls the item rows through
			// Report_FetchRecord, so it has to be attached before Report.Print.
			Report.FetchRecord += new _IGridppReportEvents_FetchRecordEventHandler(Report_FetchRecord);
			try
			{
				// An empty printer name only writes a log entry; nothing is printed and no
				// exception is raised.
				if (string.IsNullOrEmpty(Context.ServiceConfigInfo.ConsumeBillPrinter))
				{	// 打印机名为空
					Log.WritePrintLog("单号为 " + bizNo + " 的消费记录打印失败：打印机名为空！");
				}
				else
				{
					Report.Printer.PrinterName = Context.ServiceConfigInfo.ConsumeBillPrinter;
					if (!chargeInfo.IsReversed)
					{	// 没撤销，直接打
						Report.Print(false);
					}
					else
					{	// 撤单的，这里可以讲撤单原因写在小票上
						Report.Print(false);
					}
				}
				
			}
			catch (Exception ex)
			{
				// Only errors from printing reach this catch; exceptions from the data loading and
				// field filling above propagate to the caller.
				Log.WritePrintLog("单号为 " + bizNo + " 的消费记录打印失败：" + ex.Message);
				return;
			}
		}

		/// <summary>
		/// 填充记录到报表
		/// </summary>
		private void Report_FetchRecord()
		{
			try
			{
				// 分销了的就不打印“会员价”菜品
				DataTable dtbOrderTable = new ChargeMaster().GetChargeItemDataList(chargeID);
				// Rows with Item_Code '00001' are left out. If no row remains, CopyToDataTable
				// throws InvalidOperationException, which the catch below logs.
				DataTable dtbConsumeItems = dtbOrderTable.Select("Item_Code<>'00001'").CopyToDataTable();		// Item_Code开版之后店面统一为00001

				// 填充记录到报表
				GridppUtility.FillRecordToReport(Report, dtbConsumeItems);
			}
			catch (Exception ex)
			{	// 打印失败
				Log.WritePrintLog("单号为 " + bizNo + " 的消费记录打印失败！填充明细数据时发生异常：" + ex.Message);
			}
		}

		private string GetConfigValue(DataTable dtbConfigData, string key)
		{
			// Returns the ConfigValue of the first row whose ConfigKey matches; a key with no row
			// gives an empty match array and throws IndexOutOfRangeException.
			return dtbConfigData.Select("ConfigKey='" + key + "'")[0]["ConfigValue"].ToString();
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
			this.ClientSize = new System.Drawing.Size(680, 243);
			this.Name = "Frm_Consume_Charge_Bill_Print";
			this.Text = "消费清单";
			this.ResumeLayout(false);
		}

	}
}
