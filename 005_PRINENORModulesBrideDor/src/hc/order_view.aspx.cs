/*
 * Code-behind for a page that shows one order and moves its business status between Processing (or
 * Checked) and Prepared. A normal request loads the order named by the "orderno" query value,
 * shows the buttons that fit its status and stores its number in the hfKey hidden field. Requests
 * carrying an "act" query value are Ajax calls: "finish" and "cxfinish" read the order number back
 * from the posted hfKey field, check the current status and write the new one. "getnextorder"
 * returns an order number from the list condition kept in session. All status comparisons use the
 * enum's numeric value as a string.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using VA.FX.Core;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.hc
{
    /// <summary>
    /// 外卖单状态
    /// </summary>
    public class order_view : BasePage_Edit
    {
        #region 变量定义
        /// <summary>
        /// Business object shared by Page_Load, Finish and CxFinish; GetNextOrderNo creates its own
        /// local instance instead.
        /// </summary>
        Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();
        /// <summary>
        /// Set only on a first, non-postback display, so it is null during Ajax calls and
        /// postbacks.
        /// </summary>
        protected OrderInfo orderInfo;

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnFinish;
        protected System.Web.UI.WebControls.CheckBox ckbAutoNext;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnCxFinish;
        protected System.Web.UI.WebControls.HiddenField hfKey;
        protected System.Web.UI.WebControls.HiddenField hfSQLCondition;
        #endregion

        #region 窗体事件处理

        protected void Page_Load(object sender, EventArgs e)
        {
            //执行Ajax事件
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lower-cased so "Finish", "FINISH" and "finish" all match the same case label.
                act = act.ToLower();
                bool ret = false;
                string errorInfo = null;
                switch (act)
                {
                    case "finish":
                        ret = Finish(out errorInfo);
                        break;
                    case "cxfinish":
                        ret = CxFinish(out errorInfo);
                        break;
                    // This branch writes the bare order number, or an empty string if none was
                    // found, and ends the response itself, so the ResponseOk/ResponseError
                    // handling below does not run for it.
                    case "getnextorder":
                        string nextOrderNo = "";
                        ret = GetNextOrderNo(out nextOrderNo);
                        Response.Write(nextOrderNo);
                        Response.End();
                        break;
                    // An unrecognised act leaves ret false and errorInfo null, and that null is
                    // what reaches ResponseError.
                    default:
                        break;
                    
                }                

                if (ret)
                {
                    this.ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(act))
                    {
                        errorInfo = ("未知的参数值：act=" + act);
                    }
                    this.ResponseError(errorInfo);
                }
            }
            else//正常显示及处理
            {
                if (!Page.IsPostBack)
                {
                    string orderNo = Request.QueryString["orderno"];
                    if (string.IsNullOrEmpty(orderNo))
                    {
                        // Response.End stops the request here, so the lookup below never runs with
                        // an empty order number.
                        Response.Write("参数[orderno]的值无效！");
                        Response.End();
                    }

                    orderInfo = order.GetEntity(orderNo, true);
                    if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                    {
                        Response.Write("该记录不存在或已删除！");
                        Response.End();
                    }
                    // All action controls start hidden. A Processing order gets the finish button
                    // and the auto-next checkbox, a Prepared order gets the undo button, and any
                    // other status shows no action.
                    btnFinish.Visible = false;
                    btnCxFinish.Visible = false;
                    ckbAutoNext.Visible = false;

                    //准备获取中，可以进行完成操作
                    if (orderInfo.Order_Biz_Status == OrderBizStatus.Processing.ToString("d"))
                    {
                        btnFinish.Visible = true;
                        ckbAutoNext.Visible = true;
                    }
                    //完成，可以进行撤销完成
                    else if (orderInfo.Order_Biz_Status == OrderBizStatus.Prepared.ToString("d"))
                    {
                        btnCxFinish.Visible = true;
                    }
                    // The Ajax actions read this value through Request.Form["hfKey"], so the
                    // posting form must send this field under that exact name.
                    hfKey.Value = orderInfo.Order_No;
                }
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 完成
        /// </summary>
        /// <returns></returns>
        private bool Finish(out string errorInfo)
        {
            // Marks the order as Prepared. It returns false with a message when the order is
            // missing, cannot be loaded, or has a status that does not allow it.
            errorInfo = string.Empty;
            string orderNo = Request.Form["hfKey"];
            OrderInfo orderInfo = new OrderInfo();
            try
            {
                orderInfo = order.GetEntity(orderNo, false);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    errorInfo = "该单子不存在或已经删除！";
                    return false;
                }
            }
            catch (Exception ex)
            {

                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            // Finished and Canceled are tested first so they get their own messages. After that,
            // only Processing or Checked pass the general check.
            if (orderInfo.Order_Biz_Status == OrderBizStatus.Finished.ToString("d"))
            {
                errorInfo = "该单子已结账，不能再更改状态！";
                return false;
            }
            if (orderInfo.Order_Biz_Status == OrderBizStatus.Canceled.ToString("d"))
            {
                errorInfo = "该单子已作废，不能再更改状态！";
                return false;
            }
            if (orderInfo.Order_Biz_Status != OrderBizStatus.Processing.ToString("d") && orderInfo.Order_Biz_Status != OrderBizStatus.Checked.ToString("d") )
            {
                errorInfo = "该单子尚未流通到该环节，不能对其进行完成操作！";
                return false;
            }

            try
            {
                errorInfo = null;
                // The status is written as the numeric string of the enum value, matching the form
                // used in the comparisons above.
                bool ret = order.UpdateBizStatus(orderNo, OrderBizStatus.Prepared.ToString("d"));
                if (!ret)
                {
                    errorInfo = errorInfo;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {

                // Any exception from the update is turned into a false result with its message, so
                // the caller always gets a bool back.
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 撤销完成
        /// </summary>
        /// <returns></returns>
        private bool CxFinish(out string errorInfo)
        {
            // Undoes a finish by setting the status back to Processing. Only Finished and Canceled
            // are rejected, so every other status, including Processing itself, is written as
            // Processing.
            errorInfo = string.Empty;
            string orderNo = Request.Form["hfKey"];
            OrderInfo orderInfo = new OrderInfo();
            try
            {
                orderInfo = order.GetEntity(orderNo, false);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    errorInfo = "该单子不存在或已经删除！";
                    return false;
                }
            }
            catch (Exception ex)
            {

                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            if (orderInfo.Order_Biz_Status == OrderBizStatus.Finished.ToString("d"))
            {
                errorInfo = "该单子已结账，不能再更改状态！";
                return false;
            }
            if (orderInfo.Order_Biz_Status == OrderBizStatus.Canceled.ToString("d"))
            {
                errorInfo = "该单子已作废，不能再更改状态！";
                return false;
            }

            try
            {
                errorInfo = null;
                // The target status here is Processing; Finish writes Prepared, so these two
                // methods move an order back and forth between the two states.
                bool ret = order.UpdateBizStatus(orderNo, OrderBizStatus.Processing.ToString("d"));
                if (!ret)
                {
                    errorInfo = errorInfo;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {

                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }      
        }

        /// <summary>
        /// 获取按当前排序条件的下一订单编号
        /// </summary>
        /// <returns></returns>
        private bool GetNextOrderNo(out string orderNo)
        {
            // Returns true only when a non-empty order number was found. orderNo stays empty on
            // every failure path.
            orderNo = string.Empty;

            try
            {
                string curOrderNo = Request.Form["hfKey"];
                string sort = "Order_No ASC";
                // The filter is whatever string the order list page left in session; it is null
                // when the session has no such entry, and it is passed on unchanged.
                string sqlCondition = Session["HC_ORDERLIST_SQLCONDITION"] as string;

                Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();               
                DataTable dt = order.GetDataList(sqlCondition, sort);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // With the list sorted by Order_No ascending, this is the first matching row.
                    // For example, rows A001, A002 and A003 give A001.
                    orderNo = dt.Rows[0]["Order_No"].ToString();
                }
                if(!string.IsNullOrEmpty(orderNo))
                {
                    return true;
                }
                return false;               
            }
            catch (Exception ex)
            {
                // Exceptions are discarded and reported only as false, so the caller writes an
                // empty string in reply.
                return false;
            }
        }

        #endregion
    }
}
