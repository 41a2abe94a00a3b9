/*
 * Lists the current shop's orders of type "2" in a paged repeater, together with the summed cost
 * of every matching order, and lets staff cancel one order. On the first request Page_Load builds
 * SqlCondition: a plain visit shows orders from today on, while a URL with issearch applies
 * keyword, date-range and business-status filters. The row count and cost total are computed once
 * there, into RdCnt and the view-state TotalCosts. Act then serves paging through LoadMainData and
 * the "CX" cancel action through Order.CXBill. The search button redirects with issearch=1 so the
 * next load takes the filter branch, and the Excel export reuses the same condition and type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using static PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class order_jz_editlist : BasePage_EditList_Pager_NoFresh
    {
        #region 属性

        /// <summary>
        /// Held in ViewState so the total survives postbacks; while nothing is stored,
        /// Convert.ToDecimal(null) gives 0.
        /// </summary>
        protected decimal TotalCosts
        {
            set { ViewState["TotalCosts"] = value; }
            get { return Convert.ToDecimal(ViewState["TotalCosts"]); }
        }

        #endregion

        /// <summary>
        /// One data-access object shared by the count, total, page, export and cancel calls.
        /// </summary>
        Order order = new Order();
        /// <summary>
        /// Passed as the type argument to every Order query here, so the count, total, page and
        /// export all cover the same kind of order.
        /// </summary>
        string type = "2";
        #region Form_Load(Page_Load)
        private void Page_Load(object sender, EventArgs e)
        {
            // Filters, count and total are built only on the first request; later calls reuse
            // them.
            if (!Page.IsPostBack)
            {
                LoadOrderBizStatus();
                //记录本次访问的URL
                SaveCurrentPageIndex(hfCurrPage);

                IfSearch = false;

                // Base filter is the current shop; the lines below append their conditions with
                // AND.
                SqlCondition = "Shop_Code='" + ShopCode + "'";
                OrderBy = "Order_No ASC";

                #region Query //处理查询条件
                //如果有URL带search参数，那么进行查询
                if (Request.QueryString["issearch"] == null)
                {
                    // The invariant culture keeps the yyyy-MM-dd text the same whatever the server
                    // locale.
                    this.txtBeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    SqlCondition += " AND Order_Date>='" + this.txtBeginDate.Text + "'";
                    IfSearch = true;
                }
                else
                {
                    string keywords_q = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                    // Keywords only apply when searchfield is also given; for example
                    // keywords=88&searchfield=4 appends " AND Table_No LIKE '%88%'".
                    if (!string.IsNullOrEmpty(keywords_q) && !string.IsNullOrEmpty(searchField))
                    {
                        SqlCondition += " AND";
                        this.txtKeyWords.Text = keywords_q;
                        string searchField_ = "";
                        if (!string.IsNullOrEmpty(searchField))
                        {
                            // searchfield values 1 to 5 map to mobile number, customer name, order
                            // number, table number and sequence number; any other non-empty value
                            // throws.
                            if (searchField == "1") { searchField_ = "MobileNo"; }
                            else if (searchField == "2") { searchField_ = "Customer_Name"; }
                            else if (searchField == "3") { searchField_ = "Order_No"; }
                            else if (searchField == "4") { searchField_ = "Table_No"; }
                            else if (searchField == "5") { searchField_ = "Order_SequenceNo"; }
                            else
                            { throw new Exception("未知的searchField:" + searchField_); }
                        }
                        SqlCondition += (" " + searchField_);

                        string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        // searchtype "1" gives a LIKE match and "2" an exact match; a missing
                        // searchtype falls back to LIKE.
                        if (!string.IsNullOrEmpty(searchType)) 
                        {
                            if (searchType == "1")
                            { SqlCondition += " LIKE '%" + keywords_q + "%'"; }
                            else if (searchType == "2") 
                            { SqlCondition += " ='" + keywords_q + "'"; }
                        }
                        else 
                        { 
                            SqlCondition += " LIKE '%" + keywords_q + "%'"; 
                        }

                        //把查询信息恢复到搜索框
                        try
                        {
                            ddlSearchField.ClearSelection(); 
                            ddlSearchField.Items.FindByValue(searchField).Selected = true;
                        }
                        catch 
                        { }

                        IfSearch = true;
                    }
                    string begindate = Request.QueryString["begindate"];
                    // Dates are only used after DataValidator.IsDateTime accepts them; otherwise
                    // that bound is left out.
                    if (!string.IsNullOrEmpty(begindate) && DataValidator.IsDateTime(begindate))
                    {
                        SqlCondition += " AND Order_Date>='" + begindate + "'";
                        this.txtBeginDate.Text = begindate;
                        IfSearch = true;
                    }
                    string enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(enddate) && DataValidator.IsDateTime(enddate))
                    {
                        DateTime edDate = DateTime.Parse(enddate);
                        // The end bound is exclusive and moved to the next day, so an end date of
                        // the 10th gives Order_Date < the 11th and keeps every order placed during
                        // the 10th.
                        string tomorrow = edDate.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                        SqlCondition += " AND Order_Date<'" + tomorrow + "'";
                        this.txtEndDate.Text = enddate;
                        IfSearch = true;
                    }
                    string daterule = context.GetStringFromQueryString("daterule");
                    // The date rule only restores the drop-down selection; it adds nothing to the
                    // condition.
                    if (!string.IsNullOrEmpty(daterule))
                    {
                        try
                        {
                            ddlDateRule.ClearSelection();
                            // If no item has this value, FindByValue returns null, the assignment
                            // throws, and the empty catch leaves nothing selected.
                            ddlDateRule.Items.FindByValue(daterule).Selected = true;
                        }
                        catch { }
                    }
                    string bizStatus = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("bizstatus"));
                    if (!string.IsNullOrEmpty(bizStatus))
                    {
                        // Filters on the business status value as a string; the drop-down is then
                        // set to match.
                        SqlCondition += " AND Order_Biz_Status='" + bizStatus + "'";
                        IfSearch = true;
                        try
                        {
                            ddlOrderBizStatus.ClearSelection();
                            ddlOrderBizStatus.Items.FindByValue(bizStatus).Selected = true;
                        }
                        catch { }

                    }
                }
                #endregion
                //数据总条数
                RdCnt = order.GetDataListCnt(SqlCondition, type);
                // The count and the cost total use the same condition and type once, so paging
                // does not change the total.
                decimal totalcosts = 0.0M;
                order.GetTotalOrderCosts(SqlCondition, out totalcosts, type);
                TotalCosts = totalcosts;

            }
        }

        #endregion

        #region GetMainData
        private bool LoadMainData(int currPage)
        {
            try
            {
                // A local sort order, the same as the one set on the first request.
                string OrderBy = "Order_No ASC";
                DataTable dt = order.GetDataList(currPage, PageSize, SqlCondition, OrderBy, type);
                BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                // Returns false with the error text in result, so Act stops before rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        #region 本地动作Act

        /// <summary>
        /// Dispatches asynchronous actions from the base page; paging actions need pageIndex to
        /// parse as an int.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            switch (actName)
            {
                case "PageTo":
                case "CompletePageTo":
                    // "CompletePageTo" counts again before loading; "PageTo" keeps the count from
                    // the first request.
                    if (actName == "CompletePageTo")
                    {
                        RdCnt = order.GetDataListCnt(SqlCondition, type);
                    }
                    if (!LoadMainData(int.Parse(pageIndex))) { return; }

                    // result carries the rendered repeater HTML back to the caller.
                    result = new VA.Utils.Control().RenderControl(myRepeater);
                    break;

                default:
                    #region
                    // customArg is expected as "ids$flag"; for "CX" the flag part carries the
                    // cancel reason. Without a '$' the index [1] throws.
                    string flag = customArg.Split('$')[1];
                    string ids = customArg.Split('$')[0];

                    // 解析ids，判断操作是否允许
                    if (ids.Length == 0)
                    {
                        // An empty id list ends the response with an "ERROR|" line.
                        Response.Write("ERROR|参数[ids]的长度为0!");
                        Response.End();
                    }
                    string[] idArray = ids.Split(',');
                    switch (actName)
                    {
                        case "CX":
                            // Cancelling handles exactly one order; a list with more than one id
                            // returns a failure result at once.
                            if (idArray.Length > 1)
                            { result = CreateServerActResult("每次只能选中一项进行处理！", false); return; }
                            try
                            {
                                // The reason typed by the user is filtered and prefixed with a
                                // cancel-reason label before it is stored.
                                string cancelOrderExplain = "撤单原因：" + SecurityHelper.FiltrateSqlInjectionCharacters(flag);
                                string id = null;
                                string cancelErr = null;

                                // Cancels as the logged-in employee, with the employee order-man
                                // type sent as digits, the shop code and the system configuration;
                                // on false, cancelErr holds the text shown to the user.
                                if (!order.CXBill(ids, 
                                    EmployeeID, 
                                    EmployeeName, 
                                    ((int)OrderManType.Employee).ToString("d"), 
                                    ShopCode, 
                                    cancelOrderExplain,
                                    SystemConfig,
                                    out cancelErr)) 
                                {
                                    result = CreateServerActResult("撤单失败：" + cancelErr, false);
                                    return;
                                }
                                else
                                { result = CreateServerActResult("撤单成功！", true, id); return; }

                            }
                            catch (Exception ex)
                            { result = CreateServerActResult("撤单失败：" + ex.Message, false); }

                            break;
                        // Other action names do nothing.
                        default:
                            break;
                    }
                    #endregion

                    break;
            }

        }
        #endregion

        #region 导出Excel

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string OrderBy = "Order_No ASC";
            // Uses the overload without page number and size, with the same condition and type as
            // the screen.
            DataTable dtResult = order.GetDataList( SqlCondition, OrderBy, type);

            DataTable dtResult2 = new DataTable();
            dtResult2.TableName = "已结账单";
            #region 结果集数据列
            // Selects which source columns go into the sheet and their captions; every name must
            // exist in dtResult or the copy throws.
            List<DataColumn> columns = new List<DataColumn>()
				{
                new DataColumn(){ColumnName="Order_Date",Caption="开单时间"}
				,	new DataColumn(){ColumnName="Order_No",Caption="单号"}
                ,	new DataColumn(){ColumnName="Order_Costs",Caption="本单金额"}
				,	new DataColumn(){ColumnName="Table_No",Caption="台号"}
				,	new DataColumn(){ColumnName="Order_SequenceNo",Caption="序号"}
				,	new DataColumn(){ColumnName="Customer_Quantity",Caption="就餐人数"}
                ,	new DataColumn(){ColumnName="OrderMan_Name",Caption="登记人"}
                ,	new DataColumn(){ColumnName="Order_Biz_Status",Caption="单子状态"}
				};
            #endregion

            foreach (DataColumn dc in columns)
            {
                DataColumn dcNew = new DataColumn();
                dcNew.ColumnName = dc.ColumnName;
                // These template columns have no type set, so the new columns default to string.
                dcNew.DataType = dc.DataType;
                dcNew.Caption = dc.Caption;
                dtResult2.Columns.Add(dcNew);

            }

            foreach (DataRow dr in dtResult.Rows)
            {
                DataRow dataRow = dtResult2.NewRow();
                foreach (DataColumn dataColumn in dtResult2.Columns)
                {
                    dataRow[dataColumn.ColumnName] = dr[dataColumn.ColumnName];
                    if (dataColumn.ColumnName == "Order_Biz_Status")
                    {
                        // Replaces the stored status value with its display text from the
                        // converter; every other column is copied as-is.
                        dataRow[dataColumn.ColumnName] = OrderBizStatusConverter.Convert_Value_ToText(dr[dataColumn.ColumnName].ToString());
                    }
                }
                dtResult2.Rows.Add(dataRow);

            }
            List<DataTable> tables = new List<DataTable>();
            tables.Add(dtResult2);
            ExcelHelper.ExportToExcel_AspNet(dtResult2.TableName, tables, "");
        }
        #endregion

        #region 控件事件(btnSearch_Click)

        /// <summary>
        /// Turns the control values into a query string and redirects with endResponse true, so the
        /// filters are applied on the next first-request load. searchType is always "1" (LIKE), and
        /// keywords equal to the tooltip text count as empty.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;
            string searchType = "1";
            string daterule = this.ddlDateRule.SelectedValue;
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();
            string bizstatus = this.ddlOrderBizStatus.SelectedValue;
            string qs = "keywords=" + Server.UrlEncode(keywords) +
                "&searchfield=" + searchField +
                "&searchtype=" + searchType +
                "&begindate=" + begindate + 
                "&enddate=" + enddate +
                "&daterule=" + daterule +
                "&bizstatus=" + bizstatus +
                "&issearch=1";
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // Carries over a page size given on the current URL.
                qs += ("&pagesize=" + Request.QueryString["pagesize"]);
            }
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + qs, true);
        }

        /// <summary>
        /// Changing the status runs the same redirect as the search button.
        /// </summary>
        protected void ddlOrderBizStatus_SelectedIndexChanged(object sender, EventArgs e) 
        {
            btnSearch_Click(sender, e);
        }
        #endregion

        #region 定制页面显示

        public void LoadOrderBizStatus()
        {
            // Clearing first keeps repeated calls from adding duplicate entries; the empty-value
            // first item means no status filter.
            this.ddlOrderBizStatus.Items.Clear();
            this.ddlOrderBizStatus.Items.Add(new ListItem("单子状态", ""));
            Array orderBizStatus = Enum.GetValues(typeof(OrderBizStatus));
            ListItem lt;
            foreach (int status in orderBizStatus)
            {
                // The Released status is left out of the choices; the comparison is between the
                // decimal strings of the enum values.
                if (status.ToString() != ((int)OrderBizStatus.Released).ToString("d")) 
                {
                    lt = new ListItem(OrderBizStatusConverter.Convert_Value_ToText(status.ToString()), status.ToString());
                    ddlOrderBizStatus.Items.Add(lt);
                }
            }
        }
        //撤单图标
        protected string ShowCXIcon(string orderNo, string orderBizStatus)
        {
            // No cancel link for Released or Finished orders.
            if (orderBizStatus == ((int)OrderBizStatus.Released).ToString("d") || orderBizStatus == ((int)OrderBizStatus.Finished).ToString("d")) { return ""; }
            StringBuilder rtnStr = new StringBuilder("<a href=\"#\" onclick=\"javascript:scx('{0}');\"><img src=\"/admin/icons/undo.png\" alt=\"撤单\"/></a>");
            // The {0} placeholder becomes the order number, so "A1" produces onclick scx('A1').
            return string.Format(rtnStr.ToString(), orderNo);
        }

        #endregion

        /// <summary>
        /// Hands the base page the repeater it renders.
        /// </summary>
        protected override Repeater RpMainData { get { return myRepeater; } }
    }
}
