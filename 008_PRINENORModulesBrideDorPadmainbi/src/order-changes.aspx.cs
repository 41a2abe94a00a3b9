/*
 * Shows the change records of one order and handles two command requests on them. When the query
 * string carries act, Page_Load sends "del" to Delete or "check" to Check, writes the outcome with
 * ResponseOk or ResponseError, and returns without building the page. Otherwise the first load
 * checks orderno and loads the order. It then stores the order number and table number in hidden
 * fields, builds a SqlCondition for that order's non-canceled changes, and binds the list through
 * LoadMainData. Act reuses that SqlCondition for paging. ShowConfirmButton and ShowDeleteButton
 * emit row buttons only for changes still in the NewApply status.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.FX.WebBase;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;

namespace PRINENOR.Modules.BrideDorPad.mainbiz
{
    public partial class order_changes : BasePage_EditList_NoFresh
    {
        // [订单]
        private Order order = new Order();

        /// <summary>
        /// Set only on the first, non-postback load without act; it stays null during command
        /// requests.
        /// </summary>
        protected OrderInfo orderInfo = null;
        protected string tableNo = null;

        #region {Page_Load}

        private void Page_Load(object sender, EventArgs e)
        {
            #region {获取参数的值}

            // 【删除】
            string act = Request.QueryString["act"];
            // A request with act is a command call, so the list-loading code below never runs for
            // it.
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercased so that values such as "DEL" or "Check" still match the cases below.
                act = act.ToLower();
                bool flag = false;
                string strErrorInfo = null;

                switch (act)
                {
                    case "del":
                        flag = Delete(out strErrorInfo);
                        break;
                    case "check":
                        flag = Check(out strErrorInfo);
                        break;
                }

                if (flag)
                    this.ResponseOk();
                else
                {
                    // An act value that matches no case leaves flag false and strErrorInfo null,
                    // so the reply falls back to a message naming the value; for example act=foo
                    // is echoed back as "act=foo".
                    if (string.IsNullOrEmpty(strErrorInfo))
                    {
                        strErrorInfo = "未知的参数值：act=" + act;
                    }
                    this.ResponseError(strErrorInfo);
                }

                return;
            }

            #endregion

            // Postbacks skip this block, so the hidden fields keep the values set on the first
            // load.
            if (!Page.IsPostBack)
            {
                string orderNo = Request.QueryString["orderno"];

                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                    return;
                }

                // 记录不存在
                orderInfo = order.GetEntity(orderNo, true);
                // An entity whose Order_No is empty is treated the same as a null result.
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                    return;
                }

                #region {获取参数的值}

                // Delete and Check read this value back from Request.Form["hfKey"], so it must be
                // set before any command is posted.
                hfKey.Value = orderInfo.Order_No;
                hfTableNo.Value = orderInfo.Table_No;

                #endregion

                #region {加载隐藏数据}

                IfSearch = false;
                // Single quotes are doubled to keep the order number inside the SQL literal, so
                // AB'1 becomes AB''1. The canceled status is compared as its integer value
                // formatted as text.
                SqlCondition = "Order_No='" + orderNo.Replace("'", "''") + "' AND Biz_Status<>'" + ((int)OrderChangeBizStatus.Canceled).ToString("d") + "'";

                #endregion

                LoadMainData();
            }
        }

        #endregion

        #region {业务操作}

        #region {LoadMainData}

        private bool LoadMainData()
        {
            try
            {
                //绑定主页面数据
                string orderBy = "RID DESC";

                // RID DESC lists the newest change records first.
                DataTable dtb = order.GetOrderChangeDataList(SqlCondition, orderBy);
                // A null or empty table hides the repeater and shows the base page's no-record
                // text in lblHidden instead.
                if (dtb != null && dtb.Rows.Count > 0)
                {
                    this.RpMainData.Visible = true;
                    this.lblHidden.Visible = false;
                    this.BindData(dtb);
                }
                else
                {
                    this.RpMainData.Visible = false;
                    this.lblHidden.Visible = true;
                    this.lblHidden.Text = base.ShowNoRecordInfo();
                }
                
                return true;
            }
            catch (Exception e)
            {
                // The exception is not rethrown. Its message goes to result, and the false return
                // lets Act stop before it renders the repeater.
                this.result = "绑定数据时发生异常：" + e.Message;
                return false;
            }
        }

        #endregion LoadMainData

        #region {主操作区: Act}

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging actions reload the list with the current SqlCondition and return the
            // repeater's rendered markup through result.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (!LoadMainData()) return;
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
                return;
            }

            string ids = customArg.Split('$')[1];
            string prerequisite = customArg.Split('$')[0];
            if (prerequisite.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] spids = prerequisite.Split(','); //用逗号分割
        }

        #endregion

        #region {删}

        private bool Delete(out string errorInfo)
        {
            errorInfo = string.Empty;

            string orderNo = Request.Form["hfKey"];
            // changeid and itemid must be integer strings. These parses sit before the try block,
            // so a bad value does not become errorInfo.
            int changeID = int.Parse(Request.QueryString["changeid"]);
            int itemID = int.Parse(Request.QueryString["itemid"]);

            // 调用业务操作方法
            try
            {
                DateTime now = DateTime.Now;
                string eid = this.EmployeeID;
                string ename = this.EmployeeName;
                string msg = null;

                // On failure, the business layer's msg becomes the error text sent back to the
                // client.
                bool bIfSuccess = order.DeleteOrderChangeItem(changeID, itemID, out msg);
                if (bIfSuccess)
                {
                    return true;
                }
                else
                {
                    errorInfo = msg;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行时发生异常：" + e.Message;
                return false;
            }
        }

        #endregion

        #region {检查}

        private bool Check(out string errorInfo)
        {
            errorInfo = string.Empty;

            string orderNo = Request.Form["hfKey"];
            // Check takes the change ID from the rid query parameter, not from changeid as Delete
            // does.
            int changeID = int.Parse(Request.QueryString["rid"]);

            // 调用业务操作方法
            try
            {
                DateTime now = DateTime.Now;
                string eid = this.EmployeeID;
                string ename = this.EmployeeName;
                string msg = null;

                // Passes the order number, the change ID, the current time and the logged-in
                // employee's ID and name.
                bool bIfSuccess = order.CheckOrderChanges(orderNo, changeID,  now, eid, ename, out msg);
                if (bIfSuccess)
                {
                    return true;
                }
                else
                {
                    errorInfo = msg;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行时发生异常：" + e.Message;
                return false;
            }
        }

        #endregion 

        #endregion

        #region {绑定数据}

        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }

        #endregion

        #region {ShowConfirmButton, ShowDeleteButton}

        /// <summary>
        /// 按钮 - 确认
        /// </summary>
        protected String ShowConfirmButton(string masterID, string bizStatus)
        {
            // bizStatus arrives as text from the bound row, so it is compared with NewApply's
            // integer value formatted the same way. Any other status returns an empty string,
            // which means no button is shown.
            if (bizStatus == ((int)OrderChangeBizStatus.NewApply).ToString("d"))
            {
                return "<input type=\"button\" class=\"btn\" value=\"确认\" onclick=\"check('" + masterID + "');\" />";
            }

            return "";
        }

        protected String ShowDeleteButton(string itemName, string masterID, string itemID, string bizStatus)
        {
            if (bizStatus == ((int)OrderChangeBizStatus.NewApply).ToString("d"))
            {
                // itemName is first JavaScript-string encoded and then HTML-attribute encoded,
                // because it sits in a quoted JS argument inside an onclick attribute. masterID
                // and itemID are inserted exactly as given.
                return "<input type=\"button\" class=\"btn\" value=\"删除\" onclick=\"del('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(itemName)) + "','"+ masterID +"','" + itemID + "');\" />";
            }

            return "";
        }
        #endregion

    }
}
