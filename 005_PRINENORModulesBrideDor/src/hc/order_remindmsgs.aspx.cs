/*
 * Lists this shop's unprinted orders from yesterday onward as reminder messages. On the first GET,
 * Page_Load builds the filter into SqlCondition and stores the row count in RdCnt. Later paging
 * callbacks reach Act, which reloads the rows with that same condition, binds the repeater and
 * puts its rendered HTML in result. ShowUsedTime formats how long ago an order was posted, for use
 * in the templates.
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
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.hc
{
    /// <summary>
    /// 订单提醒消息
    /// </summary>
    public class order_remindmsgs : BasePage_EditList_NoFresh
    {
        #region 变量定义
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.Label lblLastRefreshTime;
        protected System.Web.UI.WebControls.Repeater myRepeater;
        protected System.Web.UI.WebControls.HiddenField hfOrderListPageURL;
        protected System.Web.UI.WebControls.HiddenField hfSQLCondition;

        /// <summary>
        /// Hands the base list page the repeater it binds and renders.
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get { return this.myRepeater; }
        }

        private OrderRemindMsg remindMsg = new OrderRemindMsg();
        #endregion

        #region 窗体事件处理

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                IfSearch = false;

                // The filter keeps the current shop, a Print_Count of 0 and an Order_Date on or
                // after yesterday, written as yyyy-MM-dd. Act reuses this string unchanged.
                SqlCondition = "Shop_Code='"+ShopCode+"' AND Print_Count=0";
                //只提示昨日起的订单
                SqlCondition += " AND Order_Date>='" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "'";

                RdCnt = remindMsg.GetDataListCnt(SqlCondition);
                this.lblLastRefreshTime.Text = ("刷新时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 加载数据
        /// </summary>
        private bool LoadMainData()
        {
            // Rows come back in RID order. On any exception the message goes into result and false
            // tells Act to skip rendering, so the caller receives the error text instead of HTML.
            try
            {
                string sort = "RID ASC";
                DataTable dt = remindMsg.GetDataList(SqlCondition, sort);
                base.BindData(dt);

                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 动作方法
        /// </summary>
        /// <param name="actName">动作名称</param>
        /// <param name="customArg">参数</param>
        /// <param name="pageIndex">当前页码</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // Only CompletePageTo recounts the rows; PageTo keeps the earlier RdCnt.
                    RdCnt = remindMsg.GetDataListCnt(SqlCondition);
                }
                if (!this.LoadMainData())
                {
                    return;
                }
                this.result = new VA.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                // Other actions expect customArg in the form ids$code. For example, "3,7$X" gives
                // ids "3,7". Without a '$', args[1] throws IndexOutOfRangeException.
                string[] args = customArg.Split('$');
                string manageCode = args[1];
                string ids = args[0];
                //判断传入的参数是否合法
                if (ids.Length == 0)
                {
                    // An empty id list is answered with text that starts with ERROR|, and the
                    // response is ended.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                    return;
                }
                //根据不同的动作处理ids
                string[] arrId = ids.Split(',');
               
            }

        }

        /// <summary>   
        /// 获取订单提交至今经过的时间   
        /// 返回结果格式：14天、16时40分或40分   
        /// </summary>   
        /// <param name="orderPostDateTime">订单提交时间</param>   
        /// <returns>经过的时间</returns>   
        protected string ShowUsedTime(DateTime orderPostDateTime)
        {
            // The components of the span are used, not the totals. For example, 1 day 3 h gives
            // "1天", 2 h 5 min gives "2时5分" and 40 min gives "40分". A post time in the future gives
            // a negative minute count.
            TimeSpan diffSpan = DateTime.Now.Subtract(orderPostDateTime);
            int diffDays = diffSpan.Days;
            int diffHours = diffSpan.Hours;
            int diffMinutes = diffSpan.Minutes;
            if (diffDays > 0)
            {
                return diffDays.ToString() + "天";
            }
            else if (diffHours > 0)
            {
                return diffHours.ToString() + "时" + diffMinutes.ToString() + "分";
            }
            else
            {
                return diffMinutes.ToString() + "分";
            }
        }
        #endregion
    }
}
