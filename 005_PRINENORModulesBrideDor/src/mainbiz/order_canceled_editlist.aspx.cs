/*
 * Lists the current shop's canceled orders of the Dianneixiaofei type, with paging, a keyword,
 * date and status search, an Excel export and a per-order "CX" cancel action. On the first request
 * Page_Load builds SqlCondition from the shop code, order type and Canceled status. It then either
 * adds today's date as a lower bound or rebuilds the filters from the query string that
 * btnSearch_Click writes, and stores the record count and the cost total. Paging and the cancel
 * action arrive later through the overridden Act, which uses SqlCondition to fetch one page
 * through LoadMainData and sends back the rendered repeater in result. Searching never filters in
 * place: btnSearch_Click redirects to this page with the criteria as query parameters.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// Relies on the paged list base page to call Act and to bind pages; RpMainData at the end
    /// hands it the repeater to fill.
    /// </summary>
    public class order_canceled_editlist : BasePage_EditList_Pager_NoFresh
	{
		
		protected HtmlForm Form1;
		protected ScriptManager ScriptManager1;
		protected LinkButton lbnExportToExcel;
		protected UpdatePanel UpdatePanel1;
		protected DropDownList ddlSearchField;
		protected TextBox txtKeyWords;
		protected DropDownList ddlDateRule;
		protected VA.Controls.TextBox txtBeginDate;
		protected VA.Controls.TextBox txtEndDate;
		protected DropDownList ddlOrderBizStatus;
		protected Button btnSearch;
        protected Repeater myRepeater;
        protected HiddenField hfCurrPage;

        /// <summary>
        /// One business object runs every count, total, page query, export query and cancel call on
        /// this page.
        /// </summary>
        Order order = new Order();
        /// <summary>
        /// Passed unchanged as the last argument of every Order data call here, so counts, pages,
        /// totals and exports all query with the same value.
        /// </summary>
        private string type = "3";

        /// <summary>
        /// Kept in ViewState so the total computed on first load survives postbacks; until it is
        /// set, Convert.ToDecimal turns the missing (null) entry into 0.
        /// </summary>
        protected decimal TotalCosts
        {
            get { return Convert.ToDecimal(ViewState["TotalCosts"]); }
            set { ViewState["TotalCosts"] = value; }
        }

        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
		{
            // Filters and totals are built only on the first request; later requests reuse
            // SqlCondition and TotalCosts.
            if (!this.Page.IsPostBack)
			{
                LoadOrderBizStatus();
                SaveCurrentPageIndex(hfCurrPage);

                #region 初始化查询条件
                IfSearch = false;
                // Base filter: this shop, the Dianneixiaofei order type and Canceled status, each
                // written as its numeric enum value because ToString("d") formats the underlying
                // number.
                SqlCondition = "Shop_Code='" + ShopCode + "' AND Order_Type='" + PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Dianneixiaofei.ToString("d") + "' AND Order_Biz_Status='" + PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled.ToString("d") + "'";
                OrderBy = "Order_No ASC";                                
                // No issearch parameter means a plain visit, so the list defaults to orders on or
                // after today; the date is formatted as yyyy-MM-dd with the invariant culture so
                // the SQL literal does not depend on the server locale.
                if (Request.QueryString["issearch"] == null)
                {
                    txtBeginDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    SqlCondition += " AND Order_Date>='" + txtBeginDate.Text + "'";

                    IfSearch = true;
                }
                else
                {
                    #region 如果是搜索后跳转到此页面，则在查询框里显示条件
                    // These values come back from the redirect URL built by btnSearch_Click.
                    string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);

                    // A keyword clause needs both a keyword and a field; without them only the
                    // date and status filters apply.
                    if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(searchField))
                    {
                        SqlCondition += " AND";

                        this.txtKeyWords.Text = keywords;
                        // Single quotes are doubled so the keyword can sit inside a SQL string
                        // literal.
                        string keywordsLiteral = keywords.Replace("'", "''");

                        string filed2 = "";
                        if (!string.IsNullOrEmpty(searchField))
                        {
                            #region 搜索字段
                            // Maps the dropdown codes to columns: 1 MobileNo, 2 Customer_Name, 3
                            // Order_No, 4 Table_No, 5 Order_SequenceNo; any other code throws,
                            // which aborts the page load.
                            if (searchField == "1")
                            {
                                filed2 = "MobileNo";
                            }
                            else if (searchField == "2")
                            {
                                filed2 = "Customer_Name";
                            }
                            else if (searchField == "3")
                            {
                                filed2 = "Order_No";
                            }
                            else if (searchField == "4")
                            {
                                filed2 = "Table_No";
                            }
                            else if (searchField == "5")
                            {
                                filed2 = "Order_SequenceNo";
                            }
                            else
                            {
                                throw new Exception("未知的searchField:" + filed2);
                            }
                            #endregion
                        }

                        SqlCondition += " " + filed2;

                        // searchtype 1 gives a contains match (LIKE '%kw%') and 2 an exact match;
                        // a missing value falls back to contains. btnSearch_Click always sends 1.
                        string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        if (!string.IsNullOrEmpty(searchType))
                        {
                            if (searchType == "1")
                            {
                                SqlCondition += " LIKE '%" + keywordsLiteral + "%'";
                            }
                            else if (searchType == "2")
                            {
                                SqlCondition += " ='" + keywordsLiteral + "'";
                            }
                        }
                        else
                        {
                            SqlCondition += " LIKE '%" + keywordsLiteral + "%'";
                        }

                        // FindByValue returns null for a value not in the list; the empty catch
                        // keeps that from breaking the page, and the dropdown is left with nothing
                        // selected.
                        try
                        {
                            this.ddlSearchField.ClearSelection();
                            this.ddlSearchField.Items.FindByValue(searchField).Selected = true;
                        }
                        catch { }

                        IfSearch = true;
                    }

                    string beginDate = Request.QueryString["begindate"];
                    if (!string.IsNullOrEmpty(beginDate))
                    {
                        // A date that fails DataValidator.IsDateTime is ignored: no clause is
                        // added and the textbox is not filled.
                        if (DataValidator.IsDateTime(beginDate))
                        {
                            SqlCondition += " AND Order_Date>='" + beginDate + "'";
                            this.txtBeginDate.Text = beginDate;

                            IfSearch = true;
                        }
                    }

                    string endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate))
                    {
                        if (DataValidator.IsDateTime(endDate))
                        {
                            DateTime d = DateTime.Parse(endDate);
                            // Filtering below the next day makes the end date inclusive: an
                            // enddate of day D becomes Order_Date < D+1 at midnight, so orders
                            // with a time of day on D are kept.
                            string endDate2 = d.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                            SqlCondition += " AND Order_Date<'" + endDate2 + "'";
                            this.txtEndDate.Text = endDate;

                            IfSearch = true;
                        }
                    }

                    // Only the dropdown selection is restored; the date rule adds no SQL clause
                    // here.
                    string dateRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(dateRule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            this.ddlDateRule.Items.FindByValue(dateRule).Selected = true;
                        }
                        catch { }
                    }

                    // Parsing as int means only a number is written into the clause; it is joined
                    // with AND to the base Canceled condition, so rows must satisfy both.
                    string s_orderBizStatus = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("bizstatus"));
                    int bizStatusValue;
                    if (!string.IsNullOrEmpty(s_orderBizStatus) && int.TryParse(s_orderBizStatus, out bizStatusValue))
                    {
                        SqlCondition += " AND Order_Biz_Status='" + bizStatusValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + "'";
                        IfSearch = true;

                        try
                        {
                            ddlOrderBizStatus.ClearSelection();
                            ddlOrderBizStatus.Items.FindByValue(s_orderBizStatus).Selected = true;
                        }
                        catch { }
                    }
                    #endregion
                }
                #endregion

                #region 获取记录数
                // The count and the cost total use the finished SqlCondition, so they match the
                // filtered list; GetTotalOrderCosts returns the sum through its out parameter.
                RdCnt =order.GetDataListCnt(SqlCondition, type);

              
                decimal orderCosts =0.0M;
                order.GetTotalOrderCosts(SqlCondition, out orderCosts, type);
                
                TotalCosts = orderCosts;
                #endregion

            }
		}

        /// <summary>
        /// Fetches page currPage of PageSize rows with a fixed Order_No ascending sort and lets the
        /// base class bind the rows and the pager. If an exception is thrown, its message goes into
        /// result and the method returns false so Act skips rendering.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {                
                string sortExpression = "Order_No ASC";
                DataTable dt = order.GetDataList(currPage, this.PageSize, SqlCondition, sortExpression, type);
                base.BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception e)
            {
                result = "绑定数据时发生异常：" + e.Message;
                return false;
            }

        }

        /// <summary>
        /// Called by the base page for asynchronous requests. PageTo reloads a page; CompletePageTo
        /// recounts first, so rows added or removed since the first load show up in the pager. The
        /// repeater's rendered HTML is returned through result.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo"
                || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    RdCnt = order.GetDataListCnt(SqlCondition, type);                 
                }

                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }
                result = new Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                // customArg is read as ids$argument, for example "A1$late" gives ids "A1" and arg2
                // "late"; a value without "$" makes index 1 throw.
                string arg2 = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];

                // An empty id list writes an ERROR| line and ends the response.
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                string[] idArray = ids.Split(',');
                string fingerPrint = string.Empty;

                if (actName == "CX")
                {					
                    #region 撤单操作
                    // Cancelling handles one order at a time; several ids return a failure result
                    // without calling CXBill.
                    if (idArray.Length > 1)
                    {
                        result = CreateServerActResult("每次只能选中一项进行处理！", false);
                        return;
                    }

                    try
                    {
                        // The reason is filtered and given a prefix before it is passed on. The
                        // current employee is passed as the operator along with the shop and
                        // SystemConfig, and CXBill reports its own failure text through actError.
                        string reason = "撤单原因：" + SecurityHelper.FiltrateSqlInjectionCharacters(arg2);
                        string new_fingerPrint = null;
                        string actError = null;
                        if (order.CXBill(ids, this.EmployeeID, this.EmployeeName, PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderManType.Employee.ToString("d"), this.ShopCode, reason, this.SystemConfig, out actError))
                        {
                            result = CreateServerActResult("撤单成功！", true, new_fingerPrint);
                        }
                        else
                        {
                            result = CreateServerActResult("撤单失败：" + actError, false);
                        }
                    }
                    catch (Exception e)
                    {
                        result = CreateServerActResult("撤单失败：" + e.Message, false);
                    }
                    #endregion
                }

            }

        }
        #endregion

        #region 按钮事件
        /// <summary>
        /// Exports every row that matches SqlCondition, not only the current page, by using the
        /// overload without paging arguments. Only the listed columns are copied by name into a new
        /// table with their captions; each new column keeps the default string type of a new
        /// DataColumn.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string sortExpression = "Order_No ASC";
            DataTable dt = order.GetDataList(this.SqlCondition, sortExpression, type);

            DataTable dataTable = new DataTable();
            dataTable.TableName = "开单记录";

            List<DataColumn> columns = new List<DataColumn> {
                new DataColumn() { ColumnName = "Order_No", Caption = "单号" },
				new DataColumn() { ColumnName = "Order_Costs", Caption = "本单金额" },
                new DataColumn() { ColumnName = "Table_No", Caption = "台号" },
                new DataColumn() { ColumnName = "Order_SequenceNo", Caption = "序号" },
                new DataColumn() { ColumnName = "Customer_Quantity", Caption = "就餐人数" },
				new DataColumn() { ColumnName = "Order_Date", Caption = "开单时间" },
				new DataColumn() { ColumnName = "OrderMan_Name", Caption = "登记人" },
                new DataColumn() { ColumnName = "Order_Biz_Status", Caption = "单子状态" },
				new DataColumn() { ColumnName = "Cx_Date", Caption = "撤单时间" },
				new DataColumn() { ColumnName = "Cx_Reason", Caption = "撤单原因"},
				new DataColumn() { ColumnName = "Cx_Operator_Name", Caption = "撤单人"},
            };

            foreach (DataColumn column in columns)
            {
                DataColumn c = new DataColumn();
                c.ColumnName = column.ColumnName;
                c.DataType = column.DataType;
                c.Caption = column.Caption;

                dataTable.Columns.Add(c);
            }

            foreach (DataRow dr in dt.Rows)
            {
                DataRow rw = dataTable.NewRow();
                foreach (DataColumn cl in dataTable.Columns)
                {
                    // Every listed column must exist in the query result or the indexer throws;
                    // the status code is then replaced by its display text from the converter.
                    rw[cl.ColumnName] = dr[cl.ColumnName];

                    if (cl.ColumnName == "Order_Biz_Status")
                    {
                        rw[cl.ColumnName] = Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(dr[cl.ColumnName].ToString());
                    }
                }

                dataTable.Rows.Add(rw);
            }

            List<DataTable> dts = new List<DataTable>();
            dts.Add(dataTable);

            ExcelHelper.ExportToExcel_AspNet(dataTable.TableName, dts, "");
        }

        /// <summary>
        /// Turns the search form into query parameters and redirects to this page, so Page_Load
        /// rebuilds the filter from the URL on a fresh first request. A keyword equal to
        /// keywords_ToolTip is sent as empty, searchtype is always 1, and only the keyword is
        /// URL-encoded.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;
            string searchType = "1";
            string dateRule = this.ddlDateRule.SelectedValue;
            string beginDate = this.txtBeginDate.Text.Trim();
            string endDate = this.txtEndDate.Text.Trim();
            string bizStatus = this.ddlOrderBizStatus.SelectedValue;
            string arg = "keywords=" + Server.UrlEncode(keywords)
                + "&searchfield=" + searchField
                + "&searchtype=" + searchType
                + "&begindate=" + beginDate
                + "&enddate=" + endDate
                + "&daterule=" + dateRule                
                + "&bizstatus=" + bizStatus
                + "&issearch=1";

            // An existing pagesize parameter is carried over so the redirect keeps the page size.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                arg += "&pagesize=" + Request.QueryString["pagesize"];
            }

            // Passing true ends the current response once the redirect is issued.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + arg, true);
        }

        /// <summary>
        /// Changing the status dropdown runs the same search redirect.
        /// </summary>
        protected void ddlOrderBizStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
        #endregion
        #region 辅助方法
        /// <summary>
        /// Fills the status dropdown with an empty-valued prompt and then one item per
        /// OrderBizStatus value. Each item uses the numeric value as its value and the converter
        /// text as its label, which is the form the bizstatus filter parses.
        /// </summary>
        public void LoadOrderBizStatus()
        {
            ddlOrderBizStatus.Items.Clear();
            ddlOrderBizStatus.Items.Add(new ListItem("单子状态", ""));

            Array array = Enum.GetValues(typeof(PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus));
            // Each boxed enum value is unboxed to int in the foreach, which requires the enum's
            // underlying type to be int.
            foreach (int value in array)
            {
                ListItem item = new ListItem(
                    OrderBizStatusConverter.Convert_Value_ToText(value.ToString())

                    , value.ToString());
                ddlOrderBizStatus.Items.Add(item);
            }
        }
        #endregion

        #region 显示控制
        /// <summary>
        /// Returns no link for rows already in Canceled status; otherwise returns an undo icon link
        /// whose click calls the page script scx with the order number.
        /// </summary>
        protected string ShowCXIcon(string orderNo, string orderBizStatus)
        {
            if (orderBizStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d")
                || orderBizStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:scx('" + orderNo + "');\"><img src=\"/admin/icons/undo.png\" alt=\"撤单\"/></a>";
            }
        }
        #endregion

        #region 重载抽象属性
        /// <summary>
        /// Supplies the repeater the base list page binds and renders.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
        #endregion
    }
}
