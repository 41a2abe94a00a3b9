/*
 * Sells point cards of type FreeConsume to a member. A plain first request fills the pay-type and
 * card drop-downs. A request with act=add instead runs Add, which reads posted member, card,
 * pay-type and remark values and looks up the card. It then builds the term list, validates
 * everything, stamps operator and shop, and passes the record to PointCardCharge.AddBatchlly. The
 * outcome is returned through ResponseOk or ResponseError, and validation messages carry an "01|"
 * prefix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.PointCard;
using PRINENOR.Modules.BrideDor.Core.Model.PointCard;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;

namespace PRINENOR.Modules.BrideDor.pointcard
{
    public partial class pointcard_sale_free : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {

        /// <summary>
        /// Replaced with a new record at the start of every Add, so it holds only the current
        /// request's charge.
        /// </summary>
        PointCardChargeInfo chargeInfo = new PointCardChargeInfo();
        /// <summary>
        /// The business object that saves the charge; every Add on this page instance uses it.
        /// </summary>
        PointCardCharge charge = new PointCardCharge();

        #region › Page_Load 事件 (非数据加载) ‹
        protected void Page_Load(object sender, EventArgs e)
        {
            string act = Request.QueryString["act"];
            // When act is present, the drop-downs are not loaded and the request ends in
            // ResponseOk or ResponseError instead of normal rendering.
            if (!string.IsNullOrEmpty(act))
            {
                // Lower-cased so that "Add" or "ADD" also matches.
                act = act.ToLower();
                bool executeResult = false;
                string errorInfo = null;
                switch (act)
                {
                    case "add":
                        executeResult = this.Add(out errorInfo);
                        break;
                    default:
                        break;
                }

                if (executeResult)
                {
                    this.ResponseOk();
                    return;
                }
                // For an unknown act, Add never ran and errorInfo is still null, so it is replaced
                // by a message naming the value. A failed add keeps its own message.
                if (act != "add")
                {
                    errorInfo = "未知的参数值：act=" + act;
                }
                this.ResponseError(errorInfo);
            }
            else
            {
                if (!Page.IsPostBack)
                {
                    LoadPayTypes();
                    LoadPointCards();
                }
            }
        }
        #endregion 

        /// <summary>
        /// Each option shows the text from PayTypeConverter and carries the numeric enum code as
        /// its value. Add reads that code back from the posted ddlPayTypes and converts it to a
        /// name again.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem li = null;

            li = new ListItem(
                PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.DebitCard).ToString("d")),
                ((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.DebitCard).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(
                PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Weixin).ToString("d")),
                ((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Weixin).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(
                PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Zhifubao).ToString("d")),
                ((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Zhifubao).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(
                PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.GroupBuy).ToString("d")),
                ((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.GroupBuy).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(
                PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.GroupBuy).ToString("d")),
                ((int)PRINENOR.Modules.BrideDor.Core.Enums.PayType.GroupBuy).ToString("d"));
            this.ddlPayTypes.Items.Add(li);
        }

        /// <summary>
        /// Offers only enabled cards of type FreeConsume, ordered by PointCard_ID. The name is
        /// shown and the ID is posted.
        /// </summary>
        public void LoadPointCards()
        {
            var dt = new PointCard().GetDataList("Status='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.PointCardStatus.Enabled).ToString("d") + "' AND PointCard_Type='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.PointCardType.FreeConsume).ToString("d") + "'", "PointCard_ID ASC");
            this.ddlPointCards.DataSource = dt;
            this.ddlPointCards.DataTextField = "PointCard_Name";
            this.ddlPointCards.DataValueField = "PointCard_ID";
            this.ddlPointCards.DataBind();
        }

        #region › 添方法(Add) ‹
        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="errorInfo">添加失败时返回的错误信息</param>
        /// <returns></returns>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            // Soft levels "1" and "2" cannot sell cards. The limit message is returned before any
            // form value is read.
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2")
            {
                errorInfo = GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName); ;
                return false;
            }

            chargeInfo = new PointCardChargeInfo();
            string conpAccessId = "";
            List<string> termList = new List<string>();
            PRINENOR.Modules.BrideDor.Core.Model.PointCard.PointCardInfo pointCardInfo = null;

            // 1: 数据赋值及校验
            try
            {
                // Member details come from the posted hidden fields hfMemberName, hfMemberID,
                // hfCardNo and hfMobileNo, not from server controls.
                chargeInfo.Name = this.Request.Form["hfMemberName"];
                chargeInfo.MemberID = this.Request.Form["hfMemberID"];
                chargeInfo.CardNo = this.Request.Form["hfCardNo"];
                chargeInfo.MobileNo = this.Request.Form["hfMobileNo"];
                chargeInfo.Pay_Amount = 0;
                chargeInfo.PointCard_ID = this.Request.Form["ddlPointCards"];

                // Type, name, price and service count are copied from the stored card found by the
                // posted ID rather than taken from the form. Any exception thrown here is caught
                // below and reported as a validation failure.
                pointCardInfo = new PointCard().GetEntity(chargeInfo.PointCard_ID, false);
                chargeInfo.PointCard_Type = pointCardInfo.PointCard_Type;
                chargeInfo.PointCard_Name = pointCardInfo.PointCard_Name;
                chargeInfo.PointCard_Price = pointCardInfo.PointCard_Price;
                chargeInfo.PointCard_SrvCount = pointCardInfo.PointCard_SrvCount;

                chargeInfo.PointCard_Begin_Date = Convert.ToDateTime(DateHelper.NULL_DATE); // 笔数卡开始时间及结束时间都不需要实际的值
                chargeInfo.PointCard_End_Date = Convert.ToDateTime(DateHelper.NULL_DATE);

                // For example, a card priced 300 gives Pay_Amount 300, while a card priced 0 fails
                // the greater-than-zero check below.
                chargeInfo.Pay_Amount = pointCardInfo.PointCard_Price; // 入账金额默认为计次卡的金额

                // The term list depends on the stored card's type. FixedConsume splits the posted
                // terms on commas, so "a,b" gives two entries. Any other type leaves the list
                // empty.
                if (chargeInfo.PointCard_Type == ((int)PRINENOR.Modules.BrideDor.Core.Enums.PointCardType.FreeConsume).ToString("d"))// 笔数卡的期间一律设置为 "-"
                {
                    conpAccessId = "-";
                    termList.Add(conpAccessId);
                }
                else if (chargeInfo.PointCard_Type == ((int)PRINENOR.Modules.BrideDor.Core.Enums.PointCardType.FixedConsume).ToString("d"))
                {
                    conpAccessId = this.Request.Form["terms"];
                    if (!string.IsNullOrEmpty(conpAccessId))
                    {
                        termList = conpAccessId.Split(new char[] { ',' }).ToList();
                    }
                }

                // Only the code is posted; the stored pay-type name is derived from it.
                chargeInfo.PayType_Code = this.Request.Form["ddlPayTypes"];
                chargeInfo.PayType_Name = PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(chargeInfo.PayType_Code);
                chargeInfo.Remark = StringHelper.ParseString(this.Request.Form["txtRemark"]);

                #region 错误校验
                // The checks run in this order and stop at the first failure, so a single message
                // is returned, always starting with "01|".
                if (string.IsNullOrEmpty(chargeInfo.Name))
                {
                    errorInfo = "01|[会员姓名]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.MemberID))
                {
                    errorInfo = "01|[会员ID]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.CardNo))
                {
                    errorInfo = "01|[会员卡号]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.MobileNo))
                {
                    errorInfo = "01|[手机号]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.PayType_Code))
                {
                    errorInfo = "01|[支付方式]该项不能为空!";
                    return false;
                }
                if (chargeInfo.Pay_Amount <= 0)
                {
                    errorInfo = "01|[充值金额]该项必须为大于0的数字!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.PointCard_ID))
                {
                    errorInfo = "01|必须选择一个计次卡!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeInfo.PointCard_Name))
                {
                    errorInfo = "01|必须选择一个计次卡!";
                    return false;
                }
                // A FixedConsume card with no posted terms is reported here, before the general
                // empty-list check.
                if (chargeInfo.PointCard_Type == ((int)PRINENOR.Modules.BrideDor.Core.Enums.PointCardType.FixedConsume).ToString("d")
                    && string.IsNullOrEmpty(conpAccessId))
                {
                    errorInfo = "01|必须选择至少一个购买期间!";
                    return false;
                }
                // Reached when the type is neither FreeConsume nor FixedConsume, because only
                // those two branches fill termList.
                if (termList.Count == 0)
                {
                    errorInfo = "01|集合termList不能为空！";
                    return false;
                }
                #endregion
            }

            catch (Exception ex)
            {
                // Exceptions from reading the form or looking up the card end here, with the
                // exception message appended.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            // 2: 执行保存
            try
            {
                // These server-side fields are set only after validation passes: the not-settled
                // flag, the current time, and the logged-in employee and shop.
                chargeInfo.Settle_Account_Flag = ((int)PRINENOR.Modules.BrideDor.Core.Enums.OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                chargeInfo.Charge_Date = DateTime.Now;
                chargeInfo.Operator_Code = this.EmployeeID;
                chargeInfo.Operator_Name = this.EmployeeName;
                chargeInfo.Shop_Code = this.ShopCode;
                chargeInfo.Shop_Name = this.ShopName;

                string outJsonData = null;  // 回传的参数值对象
                // AddBatchlly receives the term list and the looked-up card along with the record.
                // On false, its outJsonData text is returned unchanged as the error.
                bool executeResult = this.charge.AddBatchlly(chargeInfo, termList, pointCardInfo, this.SystemConfig, out outJsonData);
                if (executeResult)
                {
                    return true;
                }
                else
                {
                    errorInfo = outJsonData;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception during saving gets its own message prefix, so it can be told apart
                // from a validation failure.
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion
    }
}
