/*
 * Lists the current shop's orders of one fixed order type on a back-office page. On a first,
 * non-postback request, Page_Load builds a SQL filter string. The filter always holds the shop
 * code and order type, and then either a default (finished orders dated from today) or conditions
 * read from the daterule and bizstatus query-string values. The search button and both dropdowns
 * never query directly: they redirect to this page with those values in the query string, so
 * Page_Load rebuilds the filter. Paging requests arrive through Act, which counts or loads rows
 * from the table picked by the status dropdown, sums their costs, binds the repeater and returns
 * its rendered markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;

namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorder_list : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Business object used by Act for the row count and by LoadMainData for the rows, both
        /// with the same filter and table type.
        /// </summary>
        private Order order = new Order();
        /// <summary>
        /// Accumulated by LoadMainData over every loaded row; a new page instance per request
        /// starts it at zero.
        /// </summary>
        public decimal TotalOrderCosts { get; set; }
        //已结账的单子在 "2" 表，已作废的在 "3" 表
        private string OrderTableType { get { return this.ddlOrderBizStatus.SelectedValue == ((int)OrderBizStatus.Canceled).ToString("d") ? "3" : "2"; } }
        /// <summary>
        /// 列表页面（PC后台）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The filter is built only on a non-postback request; the search controls trigger a
            // redirect, which is again a non-postback request.
            if (!Page.IsPostBack)
            {
                //加载单子状态
                LoadOrderBizStatus();
                // Cleared here and set to true as status or date conditions are appended below.
                this.IfSearch = false;
                //进来的时候使用特定的查询
                //1.单子属性
                this.SqlCondition = "Shop_Code='" + this.ShopCode + "' AND Order_Type='" + ((int)OrderType.Dianneixiaofei).ToString("d") + "'";
                string searchDateRule, searchOrderBizStatus;
                //查询客户端
                if (Request.QueryString["issearch"] == null)
                {
                    //2.单子状态：已结账
                    //3.单子日期：今日
                    string timeRange = System.DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    // Default view: finished orders whose Order_Date is on or after midnight
                    // today, written as an invariant yyyy-MM-dd string with no upper bound.
                    this.SqlCondition += " AND Order_Biz_Status='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d") + "' AND Order_Date>='" + timeRange + "'";
                    this.IfSearch = true;
                }
                else
                {
                    //点击查询按钮
                    //1.加查询条件
                    //1.1.日期条件
                    searchDateRule = PRINENOR.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("daterule"));
                    // An empty or missing daterule adds no date condition.
                    if (!string.IsNullOrEmpty(searchDateRule))
                    {
                        string dateBegin = string.Empty, dateEnd = string.Empty;
                        // Rule "1": from the start of today onward.
                        if (searchDateRule == "1")
                        {
                            dateBegin = System.DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            this.SqlCondition += " AND Order_Date>='" + dateBegin + "'";
                            this.IfSearch = true;
                        }
                        else if (searchDateRule == "2")
                        {
                            // Rule "2": all of yesterday, from yesterday's midnight up to but
                            // excluding today's. Any other rule value adds no date condition,
                            // though the dropdown is still re-selected.
                            dateBegin = System.DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            dateEnd = System.DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                            this.SqlCondition += " AND Order_Date>='" + dateBegin + "' AND Order_Date<'" + dateEnd + "'";
                        }
                        //保持DropDownList状态
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            // FindByValue returns null when no item matches; the resulting
                            // exception is swallowed, leaving the list with no selection.
                            this.ddlDateRule.Items.FindByValue(searchDateRule).Selected = true;
                        }
                        catch
                        { }
                    }
                    //1.2.单子状态
                    searchOrderBizStatus = PRINENOR.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("bizstatus"));
                    if (!string.IsNullOrEmpty(searchOrderBizStatus))
                    {
                        // Single quotes are doubled after the filter call, so a value such as 1'2
                        // becomes 1''2 inside the literal.
                        this.SqlCondition += " AND Order_Biz_Status='" + searchOrderBizStatus.Replace("'", "''") + "'";
                        this.IfSearch = true;
                        //保持状态
                        try
                        {
                            this.ddlOrderBizStatus.ClearSelection();
                            this.ddlOrderBizStatus.Items.FindByValue(searchOrderBizStatus).Selected = true;
                        }
                        catch
                        { }
                    }
                }
                //保存搜索条件
                hfOrderListPageURL.Value = Request.Url.ToString();
                // The finished condition is kept in a hidden field and in session under a fixed
                // key.
                hfSQLCondition.Value = this.SqlCondition;
                Session["HC_ORDERLIST_SQLCONDITION"] = this.SqlCondition;
            }
        }


        /// <summary>
        /// 加载单子数据
        /// </summary>
        /// <returns></returns>
        private bool LoadMainData()
        {
            try
            {
                string sortExpression = "Order_No ASC";
                // OrderTableType chooses table "3" when the status dropdown shows Canceled and "2"
                // otherwise, so the listed table follows the dropdown.
                DataTable dtMainData = order.GetDataList(this.SqlCondition, sortExpression, this.OrderTableType);

                //统计所有单子的资金总额
                foreach (DataRow row in dtMainData.Rows)
                {
                    // Worked example: rows costing 10.5 and 4.5 give a total of 15.0. A value that
                    // cannot be converted throws, which the catch turns into a false return.
                    decimal orderCosts = Convert.ToDecimal(row["Order_Costs"]);
                    this.TotalOrderCosts += orderCosts;
                }


                this.BindData(dtMainData);
                return true;
            }
            catch (Exception ex)
            {
                // The message goes into the inherited result, and false makes Act return before
                // rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // Only CompletePageTo recounts the records; PageTo keeps the existing RdCnt
                    // and only reloads rows.
                    this.RdCnt = order.GetDataListCnt(this.SqlCondition, this.OrderTableType);
                }


                if (!LoadMainData())
                    return;

                // The repeater is rendered to markup and handed back as the result.
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                //后台选中传入的编号值，其值类似 '1,3,4,5,8'，转到对应编辑页面进行操作
                string customArgTmp = customArg;
                // Only the part before the first '$' is kept, so "1,3,4$x" becomes "1,3,4".
                customArgTmp = customArgTmp.Split('$')[0];
                if (customArgTmp.Length == 0)
                {
                    // An empty id list writes an ERROR-prefixed reply, and Response.End stops the
                    // request.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                // Worked example: "1,3,4" splits into three id strings.
                string[] arrIds = customArgTmp.Split(',');
            }
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            //日期规则
            string dateRule = this.ddlDateRule.SelectedValue;
            //单子状态
            string bizStatus = this.ddlOrderBizStatus.SelectedValue;

            #region 设置URL
            // Page_Load only checks that issearch is present; an empty dropdown value leaves that
            // filter out.
            string parameters = "daterule=" + dateRule + "&bizstatus=" + bizStatus + "&issearch=1";
            #endregion

            // Passing true ends the current request, so nothing after the redirect runs.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + parameters, true);
        }

        protected void ddlDateRule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A date rule change runs the same redirect as the search button.
            btnSearch_Click(sender, e);
        }

        protected void ddlOrderBizStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A status change also redirects; it changes both the filter and the table that
            // OrderTableType selects.
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// 加载单子状态
        /// </summary>
        public void LoadOrderBizStatus()
        {
            // The placeholder item has an empty value, which Page_Load reads as "no status
            // filter".
            ddlOrderBizStatus.Items.Clear();
            ddlOrderBizStatus.Items.Add(new ListItem("单子状态", ""));

            string val = "";
            ListItem li;
            //已结账
            val = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d");
            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(val), val);
            ddlOrderBizStatus.Items.Add(li);
            //已退单
            val = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d");
            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(val), val);
            ddlOrderBizStatus.Items.Add(li);
            //选中
            ddlOrderBizStatus.SelectedValue = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d");
        }


        /// <summary>
        /// 显示单子使用的时间
        /// </summary>
        /// <param name="orderPostDateTime"></param>
        /// <returns></returns>
        protected string ShowUsedTime(DateTime orderPostDateTime)
        {
            // Worked examples: 1 day 5 hours shows "1天", 2 hours 7 minutes shows "2时7分", and 45
            // minutes shows "45分". A post time in the future gives negative parts and falls
            // through to the minutes branch.
            TimeSpan ts = System.DateTime.Now.Subtract(orderPostDateTime);
            int day = ts.Days, hour = ts.Hours, minute = ts.Minutes;
            if (day > 0)
            {
                return day.ToString() + "天";
            }
            else if (hour > 0)
            {
                return hour.ToString() + "时" + minute.ToString() + "分";
            }
            else
            {
                return minute.ToString() + "分";
            }
        }
        protected override Repeater RpMainData
        {
            // Returns myRepeater, the same control that LoadMainData binds and Act renders.
            get { return this.myRepeater; }
        }
    }
}
