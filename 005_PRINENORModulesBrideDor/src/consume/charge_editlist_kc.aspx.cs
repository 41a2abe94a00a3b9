/*
 * Renders a paged list of this shop's consume-charge records, lets staff filter and sort it,
 * export it to Excel, and cancel a single charge. On the first request, Page_Load turns
 * query-string parameters into a SQL WHERE fragment and ORDER BY clause stored on the base page.
 * It then fetches the record count and the four money totals. Later postback actions, LoadMainData
 * paging and the Excel export all read that stored condition and ordering. A search never posts
 * filters directly: btnSearch_Click and the dropdown handlers encode them into a new query string
 * and redirect, so Page_Load rebuilds the condition from scratch.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VA.FX.Core;
using VA.FX.Core.Config;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Consume;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeChargeConverter;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
using ConsumeCharge = PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge;
using CustomerTypeConverter = PRINENOR.Modules.BrideDor.Core.Enums.ConsumeChargeConverter.CustomerTypeConverter;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.consume
{
    /// <summary>
    /// 编辑表单-编辑界面Page
    /// </summary>
    public partial class charge_editlist_kc : BasePage_EditList_Pager_NoFresh
    {
        /// <summary>
        /// Shared data-access object used by Page_Load for counts and totals, by LoadMainData for
        /// one page of rows, and by the export for the full unpaged list.
        /// </summary>
        private ChargeMaster chargeBook = new ChargeMaster();

        #region 屏幕输出页面数据的控件属性

        /// <summary>
        /// The four totals are computed once on the first request and kept in ViewState so the
        /// summary survives postbacks such as paging, which never recompute them.
        /// </summary>
        protected decimal TotalCosts
        {
            // Convert.ToDecimal on a missing ViewState entry (null) returns 0, so reading before
            // Page_Load has set a total yields 0 rather than throwing.
            get { return Convert.ToDecimal(ViewState["TotalCosts"]); }
            set { ViewState["TotalCosts"] = value; }
        }

        protected decimal TotalDiscounts
        {
            get { return Convert.ToDecimal(ViewState["TotalDiscounts"]); }
            set { ViewState["TotalDiscounts"] = value; }
        }
        protected decimal TotalCharges
        {
            get { return Convert.ToDecimal(ViewState["TotalCharges"]); }
            set { ViewState["TotalCharges"] = value; }
        }
        protected decimal TotalPayAmount
        {
            get { return Convert.ToDecimal(ViewState["TotalPayAmount"]); }
            set { ViewState["TotalPayAmount"] = value; }
        }

        #endregion 屏幕输出页面数据的控件属性

        #region 页面Page_Load事件的处理

        /// <summary>
        /// 页面Page_Load事件的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            // All filter building happens only on the initial GET; postbacks reuse the condition
            // and ordering already stored on the base page.
            if (!this.Page.IsPostBack)
            {
                #region 初始化控件

                // The dropdowns are filled before the query string is read, because the code below
                // selects items in them by value.
                this.LoadCustomerTypeItems();
                this.LoadOrderTypeItems();

                #endregion 初始化控件

                #region 会话无效：重回第一页

                base.SaveCurrentPageIndex(hfCurrPage);

                #endregion 会话无效：重回第一页

                #region 查询的条件和排序的处理

                // The fixed base condition limits rows to the current shop and to normal or simple
                // consume charges. Every optional filter below is appended with " AND ...", and
                // any filter that is applied sets IfSearch back to true.
                base.IfSearch = false;

                //设置固定的查询条件--当前分店
                base.SqlCondition = "Shop_Code='" + base.ShopCode + "' AND (Charge_Biz_Type='" + ChargeBizType.NormalConsumeCharge.ToString("d") + "' OR Charge_Biz_Type='" + ChargeBizType.SimpleConsumeCharge.ToString("d") + "')";

                //设置固定的排序条件
                base.OrderBy = "Charge_ID ASC";

                // With no issearch parameter this is a plain first visit, so only records from
                // today onward are listed, with no upper date bound.
                if (Request.QueryString["issearch"] == null)
                {
                    //浏览界面初始化时，默认搜索当天的记录
                    this.txtBeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    base.SqlCondition += " AND Operate_Date>='" + this.txtBeginDate.Text+ "'";

                    base.IfSearch = true;
                }
                else
                {
                    //设置附加的查询条件:订单类型
                    string strOrderType = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("ordertype"));
                    // The order type is double-quote-escaped before it is embedded, so a single
                    // quote in the value stays inside the SQL string literal.
                    if (!string.IsNullOrEmpty(strOrderType))
                    {
                        base.SqlCondition += " AND Order_Type='" + strOrderType.Replace("'", "''") + "'";
                        base.IfSearch = true;

                        try
                        {
                            this.ddlOrderType.ClearSelection();
                            // FindByValue returns null for an unknown value, and the empty catch
                            // swallows the resulting NullReferenceException. The filter is still
                            // applied while the dropdown shows nothing selected. The other
                            // selection blocks below follow the same pattern.
                            this.ddlOrderType.Items.FindByValue(strOrderType).Selected = true;
                        }
                        catch { }
                    }
                    //设置附加的查询条件:顾客类型
                    int intCustomerType = context.GetIntFromQueryString("customertype");
                    // -1 is treated as "parameter absent"; any other integer becomes an exact
                    // Customer_Type match.
                    if (intCustomerType != -1)
                    {
                        base.SqlCondition += " AND Customer_Type='" + intCustomerType.ToString() + "'";
                        base.IfSearch = true;

                        try
                        {
                            this.ddlCustomerType.ClearSelection();
                            this.ddlCustomerType.Items.FindByValue(intCustomerType.ToString()).Selected = true;
                        }
                        catch { }
                    }

                    //设置附加的查询条件:关键词
                    string strKeywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string strSearchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                    // The keyword filter needs both a keyword and a search field; one without the
                    // other adds nothing.
                    if (!string.IsNullOrEmpty(strKeywords) && !string.IsNullOrEmpty(strSearchField))
                    {
                        base.SqlCondition += " AND";

                        this.txtKeyWords.Text = strKeywords;

                        //欲进行查询的列
                        string strSearchCol = "";
                        if (!string.IsNullOrEmpty(strSearchField))
                        {
                            // Search-field codes map to columns: 1 Name, 2 CardNo, 3
                            // Operator_Name, 4 BizNo, 5 PayType_Desc. For example, searchfield=2
                            // with keywords=88 and the default search type appends " AND CardNo
                            // LIKE '%88%'".
                            if (strSearchField == "1")
                            {
                                strSearchCol = "[Name]";
                            }
                            else if (strSearchField == "2")
                            {
                                strSearchCol = "CardNo";
                            }
                            else if (strSearchField == "3")
                            {
                                strSearchCol = "Operator_Name";
                            }
                            else if (strSearchField == "4")
                            {
                                strSearchCol = "BizNo";
                            }
                            else if (strSearchField == "5")
                            {
                                strSearchCol = "PayType_Desc";
                            }
                            else
                            {
                                // An unrecognised code aborts the request instead of building a
                                // condition on an unknown column.
                                throw new Exception("未知的searchField:" + strSearchField);
                            }
                        }
                        base.SqlCondition += " " + strSearchCol;

                        //模糊搜索还是精确地搜索
                        string strKeywordsLiteral = strKeywords.Replace("'", "''");
                        string strSearchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        // Single quotes in the keyword are doubled first, so O'Neil is embedded as
                        // 'O''Neil'. Search type 1 gives a substring LIKE match, 2 an exact match,
                        // and an absent type falls back to LIKE.
                        if (!string.IsNullOrEmpty(strSearchType))
                        {
                            if (strSearchType == "1")
                            {
                                base.SqlCondition += " LIKE '%" + strKeywordsLiteral + "%'";
                            }
                            else if (strSearchType == "2")
                            {
                                base.SqlCondition += " ='" + strKeywordsLiteral + "'";
                            }
                        }
                        else
                        {
                            base.SqlCondition += " LIKE '%" + strKeywordsLiteral + "%'";
                        }

                        try
                        {
                            this.ddlSearchField.ClearSelection();
                            this.ddlSearchField.Items.FindByValue(strSearchField).Selected = true;
                        }
                        catch { }

                        base.IfSearch = true;
                    }

                    //设置附加的查询参数:起始时间
                    String strBeginDate = Request.QueryString["begindate"];
                    // The begin date is used only after DataValidator accepts it, and is also
                    // echoed back into the text box.
                    if (!string.IsNullOrEmpty(strBeginDate) && DataValidator.IsDateTime(strBeginDate))
                    {
                        base.SqlCondition += " AND Operate_Date>='" + strBeginDate + "'";
                        this.txtBeginDate.Text = strBeginDate;

                        base.IfSearch = true;
                    }
                    String strEndDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(strEndDate) && DataValidator.IsDateTime(strEndDate))
                    {
                        DateTime dtEndDate = DateTime.Parse(strEndDate);
                        // The end bound is exclusive and set to the day after the given end date
                        // at midnight. An end date of day D therefore becomes Operate_Date < D+1,
                        // which keeps every record from day D, whatever its time.
                        string strEndDateAdd1 = dtEndDate.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        base.SqlCondition += " AND Operate_Date<'" + strEndDateAdd1 + "'";
                        this.txtEndDate.Text = strEndDate;
                        base.IfSearch = true;
                    }

                    //设置附加的查询参数：时间选择的规则
                    string strDateRule = context.GetStringFromQueryString("daterule");
                    // The date rule only restores the dropdown selection; it adds nothing to the
                    // SQL condition.
                    if (!string.IsNullOrEmpty(strDateRule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            this.ddlDateRule.Items.FindByValue(strDateRule).Selected = true;
                        }
                        catch { }
                    }

                    //设置附加的查询参数：日结状态
                    string strDayAccountFlag = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["dayaccountflag"]);
                    string strDayAccountID = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["dayaccountid"]);
                    if (!string.IsNullOrEmpty(strDayAccountFlag))
                    {
                        base.SqlCondition += " AND Settle_Account_Flag='" + strDayAccountFlag.Replace("'", "''") + "'";
                        base.IfSearch = true;

                        // The settle-account ID is applied only when the flag equals the
                        // DayAccount value. The text box is still refilled when the ID fails to
                        // parse, but then no ID condition is added.
                        if (!string.IsNullOrEmpty(strDayAccountID) && strDayAccountFlag == OperatorSettleAccountFlag.DayAccount.ToString("d"))
                        {
                            int intDayAccountID;
                            if (int.TryParse(strDayAccountID, out intDayAccountID))
                            {
                                // The parsed integer, not the raw string, is embedded, so only
                                // digits reach the condition.
                                base.SqlCondition += " AND Settle_Account_ID=" + intDayAccountID.ToString();
                            }
                            this.txtDayAccountID.Text = strDayAccountID;
                        }
                        try
                        {
                            this.ddlDayAccountFlag.ClearSelection();
                            this.ddlDayAccountFlag.Items.FindByValue(strDayAccountFlag).Selected = true;
                        }
                        catch { }
                    }

                    //设置附加的查询参数：发票状态
                    int intInvoiceGived = context.GetIntFromQueryString("invoicegived");
                    // As with customer type, -1 means the invoice filter is absent.
                    if (intInvoiceGived != -1)
                    {
                        base.SqlCondition += " AND Invoice_Gived='" + intInvoiceGived.ToString() + "'";
                        base.IfSearch = true;

                        try
                        {
                            this.ddlInvoiceGived.ClearSelection();
                            this.ddlInvoiceGived.Items.FindByValue(intInvoiceGived.ToString()).Selected = true;
                        }
                        catch { }
                    }

                    //设置附加的查询参数:排序字段
                    string strOrderBy = context.GetStringFromQueryString("orderby");
                    strOrderBy = SecurityHelper.FiltrateSqlInjectionCharacters(strOrderBy);
                    if (!string.IsNullOrEmpty(strOrderBy))
                    {
                        // Only values that exist in ddlOrderBy are accepted as ordering. The "|"
                        // separator in an item value becomes a space, so a value such as
                        // Operate_Date|DESC becomes "Operate_Date DESC". An unknown value keeps
                        // the default "Charge_ID ASC".
                        System.Web.UI.WebControls.ListItem orderByItem = this.ddlOrderBy.Items.FindByValue(strOrderBy);
                        if (orderByItem != null)
                        {
                            base.OrderBy = orderByItem.Value.Replace("|", " ");

                            this.ddlOrderBy.ClearSelection();
                            orderByItem.Selected = true;
                        }
                    }
                }

                #endregion 查询的条件和排序的处理

                #region 查询记录数

                // The record count and the totals use the same final condition as the list, so the
                // summary matches every page of the filtered set, not just the visible one.
                base.RdCnt = chargeBook.GetDataListCnt(base.SqlCondition);

                //查询总消费额、总优惠、总应收金额、总实收金额
                decimal costs_Cnt = 0;
                decimal discounts_Cnt = 0;
                decimal actual_Income_Cnt = 0;
                decimal payAmount_Cnt = 0;
                chargeBook.GetTotalCharges(base.SqlCondition,
                    out costs_Cnt,
                    out discounts_Cnt,
                    out actual_Income_Cnt,
                    out payAmount_Cnt);

                TotalCosts = costs_Cnt;
                TotalDiscounts = discounts_Cnt;
                TotalCharges = actual_Income_Cnt;
                TotalPayAmount = payAmount_Cnt;

                #endregion 查询记录数
            }
        }

        #endregion 页面Page_Load事件的处理

        #region 载入视图数据的方法

        /// <summary>
        /// 根据当前的页码绑定数据的方法
        /// </summary>
        /// <param name="currPage"></param>
        /// <returns></returns>
        private bool LoadMainData(int currPage)
        {
            try
            {
                //排序子句
                //根据数据库的类型，设置排序字句
                string strOrderBy = base.OrderBy;
                // On SQL2000 configurations, the two default Charge_ID orderings are rewritten to
                // cast the column to int so the sort is numeric. Any other ordering is passed
                // through unchanged.
                if (strOrderBy == "Charge_ID ASC")
                {
                    strOrderBy = DBConfig.DBVersion == DBVersion.SQL2000 ?
                        "cast(Charge_ID as int) ASC" : "Charge_ID ASC";
                }
                else if (strOrderBy == "Charge_ID DESC")
                {
                    strOrderBy = DBConfig.DBVersion == DBVersion.SQL2000 ?
                        "cast(Charge_ID as int) DESC" : "Charge_ID DESC";
                }

                // Fetches only the requested page of PageSize rows and hands it to the base page
                // for binding and pager rendering.
                DataTable dtChargeMaster = chargeBook.GetDataList(currPage, PageSize, base.SqlCondition, strOrderBy);
                base.BindDataAndPager(currPage, dtChargeMaster);
                return true;
            }
            catch (Exception ex)
            {
                // On failure the error text goes into result, and the false return tells Act not
                // to overwrite it with rendered HTML.
                result = "绑定数据时发生异常：" + ex.Message;
            }

            return false;
        }

        #endregion 载入视图数据的方法

        #region 处理Server端其他动作的方法

        /// <summary>
        /// 处理Server端其他动作的方法
        /// </summary>
        /// <param name="actName">动作名称</param>
        /// <param name="customArg">自定义的参数</param>
        /// <param name="pageIndex">页码</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // For paging, the response is the re-rendered repeater markup for the requested page,
            // or the error message set by LoadMainData.
            if (actName == "PageTo")
            {
                //点击导航按钮时需要刷新当前页码值
                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }

                result = new VA.Utils.Control().RenderControl(this.myRepeater);
                return;
            }

            //撤单的原因
            string reasonContent = customArg.Split('$')[1];

            // Non-paging actions expect customArg as "ids$reason", for example "57$wrong table".
            // That yields keyInfo "57", a comma-separated list of charge IDs, and the reason
            // "wrong table".
            string keyInfo = customArg.Split('$')[0];

            // An empty ID list writes a plain "ERROR|" text response and ends the request
            // immediately, so the switch below never runs.
            if (keyInfo.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] idlist = keyInfo.Split(',');

            switch (actName)
            {
                // Cancelling is limited to exactly one ID; for example, "57,58" splits into two
                // entries and is rejected before any business call.
                case "CX": //撤单
                    //只允许一次选中一项进行撤单操作
                    if (idlist.Length > 1)
                    {
                        result = base.CreateServerActResult("每次只能选中一项进行处理！", false);
                        return;
                    }

                    try
                    {
                        string reason = "撤单原因："+reasonContent;
                        string bizNoCxs ;
                        string errorInfoCx ;

                        // CXBill cancels the charge for the current employee and shop and reports
                        // its outcome through the return value. On success it returns a business
                        // number; on failure, an error message.
                        ConsumeCharge consumeCharge = new ConsumeCharge();
                        //撤单
                        bool bSuccessCx = consumeCharge.CXBill(int.Parse(keyInfo),
                            base.EmployeeID, base.EmployeeName,
                            base.ShopCode, reason,
                            base.SystemConfig,
                            out  bizNoCxs, out errorInfoCx);
                        if (!bSuccessCx)
                        {
                            result = base.CreateServerActResult("撤单失败：" + errorInfoCx, false);
                            return;
                        }

                        //撤单成功
                        result = base.CreateServerActResult("撤单成功！", true, bizNoCxs);
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including a non-numeric ID from int.Parse, becomes a
                        // failure result rather than an unhandled error.
                        result = base.CreateServerActResult("撤单失败：" + ex.Message, false);
                    }
                    break;
            }
        }

        #endregion 处理Server端其他动作的方法

        #region 导出Excel表的处理

        /// <summary>
        /// 导出Excel表的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {

            //###1.取得数据源
            string orderByExport = base.OrderBy;
            // The export uses the same condition and ordering as the list but fetches every
            // matching row, not one page.
            DataTable dtChargeMasterExport = chargeBook.GetDataList(base.SqlCondition, orderByExport);

            //###2.准备数据源
            //A.准备要导出的列
            DataTable dtExport = new DataTable();
            dtExport.TableName = "消费收银记录";

            // These fifteen columns define both the export order and the source column names. Each
            // Caption supplies the displayed header text.
            List<DataColumn> colsExport = new List<DataColumn>() {
                new DataColumn(){ColumnName="Operate_Date",Caption="收银日期"},
                new DataColumn(){ColumnName="BizNo",Caption="收银单号"},                
                new DataColumn(){ColumnName="Order_No",Caption="订单号"},  
                new DataColumn(){ColumnName="Table_No",Caption="台号"},
                new DataColumn(){ColumnName="Order_SequenceNo",Caption="序号"},                                   
                new DataColumn(){ColumnName="Costs",Caption="消费总额"},   
                new DataColumn(){ColumnName="Discounts",Caption="优惠金额"},
                new DataColumn(){ColumnName="Charges",Caption="应收金额"},
                new DataColumn(){ColumnName="PayAmount",Caption="实收金额"},
                new DataColumn(){ColumnName="PayType_Desc",Caption="付款方式"},
                new DataColumn(){ColumnName="Customer_Type",Caption="顾客类型"},
                new DataColumn(){ColumnName="Name",Caption="会员姓名"},
                new DataColumn(){ColumnName="CardNo",Caption="会员卡号"},
                new DataColumn(){ColumnName="Remark",Caption="备注"},                
                new DataColumn(){ColumnName="Operator_Name",Caption="操作员"}                
            };

            // The columns are recreated rather than reused, and a DataColumn created with no type
            // is of type string. Every exported cell, including amounts, is therefore stored as
            // text.
            foreach (DataColumn dc in colsExport)
            {
                DataColumn dcExport = new DataColumn();
                dcExport.ColumnName = dc.ColumnName;
                dcExport.DataType = dc.DataType;
                dcExport.Caption = dc.Caption;
                dtExport.Columns.Add(dcExport);
            }

            //B.填充需要导出的数据
            foreach (DataRow drOrigi in dtChargeMasterExport.Rows)
            {
                DataRow drExport = dtExport.NewRow();

                foreach (DataColumn dco in dtExport.Columns)
                {
                    // Every listed column must exist in the source table; a missing name makes the
                    // row indexer throw and aborts the export.
                    drExport[dco.ColumnName] = drOrigi[dco.ColumnName];

                    //对【顾客类型】进行额外的处理
                    if (dco.ColumnName == "Customer_Type")
                    {
                        // The numeric customer type is replaced with its display text, matching
                        // what the customer-type dropdown shows.
                        drExport[dco.ColumnName] = CustomerTypeConverter.Convert_Value_ToText(
                            drOrigi[dco.ColumnName].ToString());
                    }
                }

                dtExport.Rows.Add(drExport);
            }

            //###3.执行导出操作
            List<DataTable> dtSources = new List<DataTable>();
            dtSources.Add(dtExport);
            // A single sheet is exported, named after the table.
            ExcelHelper.ExportToExcel_AspNet(dtExport.TableName, dtSources, "");
        }

        #endregion 导出Excel表的处理

        #region 下拉筛选菜单选择事件

        /// <summary>
        ///  单击“查询”按钮的事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //参数获取
            #region 获取相关的参数

            //获取附加的查询参数:订单类型
            string orderType = this.ddlOrderType.SelectedValue;
            //获取附加的查询参数:顾客类型
            string customerType = this.ddlCustomerType.SelectedValue;

            //获取附加的查询参数：查询的关键词和搜索的字段
            string keywords = this.txtKeyWords.Text.Trim() == this.keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;

            //获取附加的查询参数：搜索类型（模糊取还是精确取）
            //1表示模糊搜索（包含某个关键词即可）
            //2表示精确地搜索（完全相匹配）
            string searchType = "1";

            //获取附加的查询参数：时间选择的规则
            string dateRule = this.ddlDateRule.SelectedValue;
            //获取附加的查询参数：起始时间，终止时间
            string beginDate = this.txtBeginDate.Text.Trim();
            string endDate = this.txtEndDate.Text.Trim();

            //获取附加的查询参数：日结状态
            string dayAccountFlag = this.ddlDayAccountFlag.SelectedValue;
            // Text equal to a box's tooltip is placeholder text and counts as empty, both for the
            // keywords and for the day-account ID. The search type is always sent as 1, so
            // searches from this form are substring matches.
            string dayAccountID = this.txtDayAccountID.Text.Trim() == this.dayAccountID_ToolTip ? "" : this.txtDayAccountID.Text.Trim();

            //获取附加的查询参数：发票状态
            string invoiceGived = this.ddlInvoiceGived.SelectedValue;

            //获取附加的查询参数：排序字段
            string orderBy = this.ddlOrderBy.SelectedValue;

            //设置附加的查询参数
            string url = "ordertype=" + orderType
                + "&customertype=" + customerType
                + "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField + "&searchtype=" + searchType
                + "&begindate=" + beginDate + "&enddate=" + endDate + "&daterule=" + dateRule + "&orderby=" + orderBy
                + "&dayaccountflag=" + dayAccountFlag
                + "&dayaccountid=" + dayAccountID
                + "&invoicegived=" + invoiceGived
                + "&issearch=1"; //显式地声明该请求是一次搜索

            //不要干扰当前的分页设置
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // An existing pagesize parameter is carried over so the redirect keeps the user's
                // page size.
                url += "&pagesize=" + Request.QueryString["pagesize"];
            }

            #endregion 获取相关的参数

            // Redirecting back to this page with issearch=1 makes Page_Load rebuild the whole
            // condition from the new query string. Response.Redirect also ends the current
            // request.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + url);
        }

        /// <summary>
        /// Each filter dropdown change runs the same redirect as the search button, so every
        /// selection is applied immediately along with all the other current filter values.
        /// </summary>
        protected void ddlCustomerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlOperateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlOrderBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlOrderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlInvoiceGived_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        #endregion 下拉筛选菜单选择事件

        #region 加载列表信息（顾客类型、订单类型）

        /// <summary>
        /// 填充顾客类型列表数据
        /// </summary>
        public void LoadCustomerTypeItems()
        {
            // The first entry has an empty value, so choosing it sends customertype with no
            // number.
            ddlCustomerType.Items.Add(new System.Web.UI.WebControls.ListItem("顾客类型", ""));

            Array typeArray = Enum.GetValues(typeof(CustomerType));
            // Each enum member becomes an item whose value is its numeric value as a string,
            // matching what Page_Load later looks up with FindByValue.
            foreach (int typeItem in typeArray)
            {
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(
                    CustomerTypeConverter.Convert_Value_ToText(typeItem.ToString()), typeItem.ToString());

                ddlCustomerType.Items.Add(li);
            }
        }

        /// <summary>
        /// 填充单据类型列表数据
        /// </summary>
        public void LoadOrderTypeItems()
        {
            // Same construction as the customer list, with an empty-value placeholder followed by
            // one item per OrderType member. An empty ordertype adds no filter in Page_Load.
            ddlOrderType.Items.Add(new System.Web.UI.WebControls.ListItem("收银类型", ""));

            Array typeArray = Enum.GetValues(typeof(OrderType));
            foreach (int typeItem in typeArray)
            {
                System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(
                    OrderTypeConverter.Convert_Value_ToText(typeItem.ToString()), typeItem.ToString());

                ddlOrderType.Items.Add(li);
            }
        }

        #endregion 加载列表信息

        #region 基类抽象属性RpMainData的实现

        /// <summary>
        /// Gives the base page the repeater it binds each page of charges into; the same repeater
        /// is rendered back for PageTo requests.
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                return this.myRepeater;
            }
        }

        #endregion 基类抽象属性RpMainData的实现
    }
}
