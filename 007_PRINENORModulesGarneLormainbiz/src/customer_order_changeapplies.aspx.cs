/*
 * Lists the add-dish change requests for the customer's current order and handles the AJAX delete
 * and cancel actions on them. On a first GET, the order number comes from a cookie. The order is
 * then loaded and its number stored in hfKey, and the requests are bound to the repeater through
 * SqlCondition. A request carrying an act query value goes to Delete or Cancel instead. Both read
 * hfKey back from the posted form, so they rely on the page having rendered it. Paging through Act
 * re-runs LoadMainData and returns the repeater's rendered markup.
 */
using System;
using System.Web;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using OrderChangeBizStatus = PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderChangeBizStatus;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 门店加菜申请管理页面类
    /// </summary>
    public partial class customer_order_changeapplies : BasePage_EditList_NoFresh_Customer
    {
        /// <summary>
        /// Business object shared by the list load, the paging reload and both AJAX actions.
        /// </summary>
        Order order = new Order();
        protected BrideDor.Core.Model.MainBiz.OrderInfo orderInfo;
        protected string tableNo;

        #region 1 Load

        /// <summary>
        /// 加载页面时
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            //1 处理Ajax
            string qAct = Request.QueryString["act"];
            // A non-empty act marks an AJAX call, which is answered by ResponseOk or
            // ResponseError. The return below skips normal page initialisation.
            if (string.IsNullOrEmpty(qAct) == false)
            {
                qAct = qAct.ToLower();
                bool isOk = false;
                string errMsg = null;
                switch (qAct)
                {
                    case "del": //删除
                        isOk = Delete(out errMsg);
                        break;
                    case "cancel": //撤销
                        isOk = Cancel(out errMsg);
                        break;
                    default:
                        break;
                }
                if (isOk)
                {
                    ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        // Reached when no action supplied a message, as with act=foo, which
                        // matches no case and leaves isOk false and errMsg null.
                        errMsg = "未知的参数值：act=" + qAct;
                    }
                    ResponseError(errMsg);
                }
                return;
            }

            //2 初始化页面
            if (Page.IsPostBack == false)
            {
                HttpCookie orderCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                // Without the session cookie or its table number the customer is sent back to the
                // site's default page.
                if (orderCookie == null || string.IsNullOrEmpty(orderCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }

                string orderNo = orderCookie["OrderNo"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("[orderNo]的值无效！");
                    Response.End();
                }

                //2.1 取得订单信息
                this.orderInfo = this.order.GetEntity(orderNo, true);
                if (this.orderInfo == null || string.IsNullOrEmpty(this.orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }
                // hfKey carries the order number to the client so Delete can compare it with the
                // change request's order.
                this.hfKey.Value = this.orderInfo.Order_No;
                this.hfTableNo.Value = this.orderInfo.Table_No;
                this.tableNo = this.orderInfo.Table_No;

                //2.2 取得列表
                IfSearch = false;
                //2.2.1 设定查询条件
                SqlCondition = "Order_No='" + orderNo.Replace("'", "''") + "' AND Biz_Status<>'"
                              + ((int)OrderChangeBizStatus.Canceled).ToString("d") + "'";
                //2.2.2 加载数据
                this.LoadMainData();
            }
        }

        /// <summary>
        /// 加载主数据时
        /// </summary>
        private bool LoadMainData()
        {
            // Filters by the SqlCondition built in Page_Load: this order's rows, with canceled
            // requests excluded and any single quote in the order number doubled. Newest rows come
            // first because of the RID DESC sort.
            try
            {
                //1 取得排序
                string sort = "RID DESC";

                //2 加载数据
                DataTable myData = this.order.GetOrderChangeDataList(SqlCondition, sort);

                //3 判断当前点击取得的页数是不是有数据
                if (myData != null && myData.Rows.Count > 0)
                {
                    // With rows, the repeater is shown and the empty-list label is hidden; with
                    // none, the reverse happens and the label shows the no-record text.
                    RpMainData.Visible = true;
                    this.lblHidden.Visible = false;
                    //填充数据源
                    BindData(myData);
                }
                else
                {
                    //清空内容，并添加标题行，并隐藏分页控件
                    RpMainData.Visible = false;
                    this.lblHidden.Visible = true;
                    this.lblHidden.Text = ShowNoRecordInfo();

                }
                return true;
            }
            catch (Exception ex)
            {
                // The message goes into result, and the false return tells Act to stop before
                // rendering the repeater.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        #region 2 Act

        /// <summary>
        /// 分页、选择大类、搜索
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging reloads the same filtered list and returns the repeater's HTML in result
            // rather than a full page.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (LoadMainData() == false)
                {
                    return;
                }
                this.result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                //取得参数，并校验
                string whichDiv = customArg.Split('$')[1];
                // customArg is split on '$' into ids and a div name. For example, "3,5$divA" gives
                // ids "3,5" and whichDiv "divA".
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    // An empty id list ends the response with a message prefixed "ERROR|".
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] batches = ids.Split(',');
            }
        }

        #endregion

        #region 3 操作

        private bool Delete(out string errorInfo)
        {
            errorInfo = string.Empty;

            //1 校验
            string currKey = Request.Form["hfKey"];
            // Both ids are parsed before the try block, so a missing or non-numeric value raises
            // an exception instead of setting errorInfo.
            int changeid = int.Parse(Request.QueryString["changeid"]);
            int itemid = int.Parse(Request.QueryString["itemid"]);

            try
            {
                //1.1 加菜申请及其菜品须属于本订单
                OrderChangeInfo orderChange = new OrderChange().GetEntity(changeid, true);
                // The item is deleted only if the change request belongs to the posted order and
                // contains that item id. Any mismatch is reported as the request not existing.
                if (orderChange.Order_No != currKey || !orderChange.ChangeItems.Exists(item => item.RID == itemid))
                {
                    errorInfo = "加菜申请不存在或已经删除！";
                    return false;
                }

                //2 取得当前时间
                DateTime changeTime = DateTime.Now;

                //3 执行删除
                string _errMsg = null;
                // The removal itself is delegated to the order business object, and its error text
                // is passed up unchanged to ResponseError.
                bool ret = this.order.DeleteOrderChangeItem(changeid, itemid, out _errMsg);
                if (ret)
                {
                    return true;
                }
                else
                {
                    errorInfo = _errMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        private bool Cancel(out string errorInfo)
        {
            errorInfo = string.Empty;

            //1 校验
            string currKey = Request.Form["hfKey"];
            // Cancel reads the change id from the "rid" query key, while Delete reads it from
            // "changeid".
            int changeid = int.Parse(Request.QueryString["rid"]);

            try
            {
                //4 执行撤销
                string _errMsg = null;
                // The posted order number is passed with the change id, and the business call's
                // result and message decide the AJAX reply.
                bool ret = this.order.CancelOrderChanges(currKey, changeid, out _errMsg);
                if (ret)
                {
                    return true;
                }
                else
                {
                    errorInfo = _errMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        #region 4 Helper method

        /// <summary>
        /// 显示撤销按钮
        /// </summary>
        protected string ShowCancelButton(string masterID, string bizStatus)
        {
            // The button appears only for requests still at NewApply. The status is compared as
            // the enum's integer written in decimal, so bizStatus must be the numeric text, not
            // the enum name.
            if (bizStatus == ((int)OrderChangeBizStatus.NewApply).ToString("d"))
            {
                return "<input type=\"button\" class=\"btn\" value=\"撤销\" onclick=\"cancel('" + masterID + "');\" />";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 显示删除按钮
        /// </summary>
        /// <param name="itemName">菜的名称</param>
        /// <param name="masterID">主键</param>
        /// <param name="itemID">从表主键</param>
        protected string ShowDeleteButton(string itemName, string masterID, string itemID, string bizStatus)
        {
            if (bizStatus == ((int)OrderChangeBizStatus.NewApply).ToString("d"))
            {
                // The item name is JavaScript-string encoded and then attribute encoded, because
                // it sits in a quoted JS argument inside an HTML attribute. The ids are inserted
                // as given.
                return "<input type=\"button\" class=\"btn\" value=\"删除\" onclick=\"del('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(itemName)) + "'"
                                    + ",'" + masterID + "','" + itemID + "');\" />";
            }
            else
            {
                return "";
            }
        }

        #endregion

        #region 5 属性


        /// <summary>
        /// 主数据绑定控件
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                // Gives the base page the repeater that the list data is bound to.
                return myRepeater;
            }
        }

        #endregion
    }
}
