/*
 * Lists the current shop's appointment registrations with paging, filtering, single-row cancelling
 * and Excel export. On the first request, Page_Load turns the query-string filters into the
 * SqlCondition WHERE text and counts the matching rows into RdCnt. With no filters it uses a
 * default of Normal status and appointment dates from today on. The paging and cancel actions in
 * Act and the export handler reuse that condition. Searching never queries directly:
 * btnSearch_Click and the two dropdown handlers redirect back here with the filters in the query
 * string, and the issearch branch rebuilds the condition.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Appointment = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment;
using static PRINENOR.Modules.BrideDor.Core.Enums.AppointmentConverter;
using static PRINENOR.Modules.BrideDor.Core.Enums.Appointment;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class appointment_editlist : BasePage_EditList_Pager_NoFresh
    {
        /// <summary>
        /// One business object serves every query on the page: counts, page lists, the full export
        /// list and cancelling.
        /// </summary>
        Appointment appointment = new Appointment();

        /// <summary>
        /// Everything is built only on the first, non-postback request. Later paging and export
        /// requests rely on the SqlCondition and RdCnt set here rather than rebuilding them.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The dropdowns are filled first, because the code below selects values in them
                // and checks requested values against their items.
                LoadTimespans();
                LoadStatusItems();
                SaveCurrentPageIndex(hfCurrPage);


                IfSearch = false;
                // Every condition starts from the shop filter; each later filter is appended as an
                // AND clause.
                SqlCondition = "Shop_Code='"+ShopCode+"'";
                OrderBy = "RID ASC";

                //预置显示等待订台的记录
                if (Request.QueryString["issearch"] == null)
                {
                    // Setting SelectedValue needs the Normal item to exist already, which
                    // LoadStatusItems provides. The same value then goes into the Status clause,
                    // so the list and the dropdown agree.
                    ddlStatus.SelectedValue = ((int)Core.Enums.Appointment.Status.Normal).ToString("d");
                    // The default filter shows appointments dated today or later. The date is also
                    // written to the textbox, so a following search keeps it.
                    txtAppointmentBeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    SqlCondition += " AND Status='" + ddlStatus.SelectedValue + "'"
                    + " AND Appointment_Date>='" + txtAppointmentBeginDate.Text + "'";

                    IfSearch = true;

                } else
                {
                    //搜索关键字设置
                    string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string searchField_ = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                    // A keyword clause is added only when both the keywords and the field are
                    // given; otherwise no AND is appended here.
                    if (!String.IsNullOrEmpty(keywords)
                        &&
                        !String.IsNullOrEmpty(searchField_))
                    {
                        // The clause is built in three pieces: " AND", then the column, then the
                        // comparison. For example, searchfield=2 with searchtype=1 and keywords
                        // Wang gives " AND Customer_Name LIKE '%Wang%'".
                        SqlCondition += " AND";

                            txtKeyWords.Text = keywords;


                        //搜索字段设置
                        string searchField = "";
                        if (!string.IsNullOrEmpty(searchField_))
                        {
                            if (searchField_ == "1")
                            {
                                searchField = "MobileNo";
                            }

                            else if (searchField_ == "2")
                            {
                                searchField = "Customer_Name";
                            }

                            else if (searchField_ == "3")
                            {
                                searchField = "Table_No";
                            }
                            else
                            {
                                // Any field code other than 1, 2 or 3 throws out of Page_Load, so
                                // no clause is left without a column.
                                throw new Exception("未知的searchField:" + searchField_);
                            }
                        }
                        SqlCondition += " " + searchField;

                        //搜索类型设置
                        string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        // Type 1 or an empty type matches the keyword anywhere in the column; type
                        // 2 needs an exact match.
                        if (!string.IsNullOrEmpty(searchType))
                        {
                            if (searchType == "1")
                            {
                                SqlCondition += " LIKE '%" + EscapeSqlLiteral(keywords) + "%'";
                            }

                            else if (searchType == "2")
                            {
                                SqlCondition += " ='" + EscapeSqlLiteral(keywords) + "'";
                            }
                        }
                        else
                        {
                            SqlCondition += " LIKE '%" + EscapeSqlLiteral(keywords) + "%'";
                        }
                        //指定搜索选项    
                        try
                        {
                            this.ddlSearchField.ClearSelection();
                            // FindByValue returns null for an unknown value, and the resulting
                            // exception is swallowed, leaving the dropdown with no selection.
                            ddlSearchField.Items.FindByValue(searchField_).Selected = true;
                        }
                        catch
                        { }
                        IfSearch = true;
                    }
                    //订台登记状态
                    String status = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("status"));
                    // A status is used only if it is one of the dropdown's values, so only values
                    // listed from the Status enum reach the clause.
                    if (!String.IsNullOrEmpty(status) && ddlStatus.Items.FindByValue(status) != null)
                    {
                        SqlCondition += " AND Status='" + status + "'";
                        IfSearch = true;

                        //指定搜索条件
                        try
                        {
                            this.ddlStatus.ClearSelection();
                            ddlStatus.Items.FindByValue(status).Selected = true;
                        }
                        catch
                        { }
                    }


                    //登记日期
                    String bDate_ql = Request.QueryString["begindate"];
                    // The registration range filters Order_Date, while the appointment range
                    // further down filters Appointment_Date. The begin date is inclusive, and only
                    // text that passes the date check is used.
                    if (!String.IsNullOrEmpty(bDate_ql) && DataValidator.IsDateTime(bDate_ql))
                    {
                        SqlCondition += " AND Order_Date>='" + bDate_ql + "'";
                        txtBeginDate.Text = bDate_ql;
                        IfSearch = true;
                    }
                    String eDate_ql = Request.QueryString["enddate"];
                    if (!String.IsNullOrEmpty(eDate_ql) && DataValidator.IsDateTime(eDate_ql))
                    {
                        DateTime ed_1 = DateTime.Parse(eDate_ql);
                        // The end bound is exclusive and set to the next day, so an end date D
                        // becomes Order_Date<'D+1'. AddDays also rolls over month and year ends.
                        DateTime ed = ed_1.AddDays(1);  //少一天,因为存储的日期是SqlDateTime类型,会被认为是eDate_ql的00点00分00秒,那么eDate_ql当天的就查询不到
                        String sed = ed.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        SqlCondition += " AND Order_Date<'" + sed + "'";
                        txtEndDate.Text = eDate_ql;
                        IfSearch = true;
                    }
                    // The date rule only restores the dropdown selection; it adds nothing to
                    // SqlCondition.
                    String dateRule_ql = context.GetStringFromQueryString("daterule");
                    if (!String.IsNullOrEmpty(dateRule_ql))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            ddlDateRule.Items.FindByValue(dateRule_ql).Selected = true;
                        }
                        catch
                        { }
                    }

                    //预订日期
                    String abDate_ql = Request.QueryString["abegindate"];
                    if (!String.IsNullOrEmpty(abDate_ql) && DataValidator.IsDateTime(abDate_ql))
                    {
                        SqlCondition += " AND Appointment_Date>='" + abDate_ql + "'";
                        txtAppointmentBeginDate.Text = abDate_ql;
                        IfSearch = true;
                    }
                    String aeDate_ql = Request.QueryString["aenddate"];
                    if (!String.IsNullOrEmpty(aeDate_ql) && DataValidator.IsDateTime(aeDate_ql))
                    {
                        DateTime aed_1 = DateTime.Parse(aeDate_ql);
                        DateTime aed = aed_1.AddDays(1);  //少一天,因为存储的日期是SqlDateTime类型,会被认为是aeDate_ql的00点00分00秒,那么aeDate_ql当天的就查询不到
                        String saed = aed.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        SqlCondition += " AND Appointment_Date<'" + saed + "'";
                        txtAppointmentEndDate.Text = aeDate_ql;
                        IfSearch = true;
                    }
                    // As with daterule, this only restores the dropdown and adds no clause.
                    string adateRule_ql = context.GetStringFromQueryString("adaterule");
                    if (!string.IsNullOrEmpty(adateRule_ql))
                    {
                        try
                        {
                            this.ddlAppointmentDateRule.ClearSelection();
                            ddlAppointmentDateRule.Items.FindByValue(adateRule_ql).Selected = true;
                        }
                        catch
                        { }

                    }

                    //预约时间段
                    string timespan = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["timespan"]);
                    // Like status, the time slot must match a dropdown item before it is appended.
                    if (!string.IsNullOrEmpty(timespan) && ddlTimespan.Items.FindByValue(timespan) != null)
                    {

                        SqlCondition += " AND Appointment_Timespan='" + timespan + "'";


                        try
                        {
                            this.ddlTimespan.ClearSelection();
                            ddlTimespan.Items.FindByValue(timespan).Selected = true;
                        }
                        catch
                        { }
                    }


                }

                // The total is counted once, with the finished condition, for the pager.
                RdCnt = appointment.GetDataListCnt(SqlCondition);
            }
        }




        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, for example
        /// O'Neil becomes O''Neil; null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region 绑定当前页数据(*InData)
        //绑定当前页数据(*InData)
        bool LoadMainData(int currPage)
        {

            // Fetches only the requested page, PageSize rows in RID order, and hands it to
            // BindDataAndPager. On an exception the message goes into result and false tells Act
            // not to render the repeater.
            try
            {
                string orderBy = "RID ASC";
                DataTable dt = appointment.GetDataList(currPage,PageSize, SqlCondition,orderBy);
                BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region 把动作和动作参数分发给具体的Acxxx来响应,并产生result(*InData)
        /// <summary>
        /// Paging actions return the re-rendered repeater HTML in result. Other actions expect
        /// customArg in the form ids$operatedType.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // The count is taken again with the current condition before loading the page,
                    // so the pager total matches the rows now shown.
                    RdCnt = appointment.GetDataListCnt(SqlCondition); //注:当名称检索后,如果执行上一条命令,那么要补充刷新检索到的总记录数
                }


                if (!LoadMainData(Convert.ToInt32(pageIndex)))
                    return;
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
                return;
            }

            // Indexing [1] throws when customArg has no '$', so every non-paging caller must send
            // both parts.
            string operatedType = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                // Response.End stops the request here, so an empty id list never reaches the
                // switch.
                Response.End();
            }
            string[] idSet = ids.Split(',');
            switch (actName)
            {
                case "CX":
                    // Cancelling takes exactly one id, for example "12$x" but not "12,13$x"; the
                    // single id is then converted whole by Convert.ToInt32.
                    if (idSet.Length > 1)
                    {
                        result = CreateServerActResult("每次只能选中一项进行处理！", false);
                        return;
                    }
                    try
                    {
                        string filterOperatedType = SecurityHelper.FiltrateSqlInjectionCharacters(operatedType);
                        string keyName = null;
                        string retMsg = null;
                        // The cancel is recorded against the current employee, with the employee
                        // order-man type, the shop and the filtered operated type. On false,
                        // retMsg holds the reason shown to the user.
                        if (!appointment.CxAppointment(Convert.ToInt32(ids), DateTime.Now, EmployeeID, EmployeeName, ((int)OrderManType.Employee).ToString("d"), ShopCode, filterOperatedType, SystemConfig, out retMsg))
                        {
                            result = CreateServerActResult("撤销失败：" + retMsg, false);
                        }
                        else
                        {
                            result = CreateServerActResult("撤销成功！", true, keyName);
                        }
                    }
                    catch (Exception ex)
                    {
                        result = CreateServerActResult("撤单失败：" + ex.Message, false);
                    }
                    // Action names other than CX fall through without setting result.
                    break;

            }
        }
        #endregion

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
                string orderBy = "RID ASC";
                // The export fetches all matching rows without paging, using the same condition as
                // the list.
                DataTable dtAppointment = appointment.GetDataList(SqlCondition, orderBy);

                DataTable toExportTable = new DataTable();
                toExportTable.TableName = "订台登记记录";

                List<DataColumn> columns = new List<DataColumn>()
                {   new DataColumn(){ColumnName="Order_Date",Caption="登记时间"},
                    new DataColumn(){ColumnName="OrderMan_Name",Caption="登记人"},
                    new DataColumn(){ColumnName="Customer_Name",Caption="顾客姓名"},
                    new DataColumn(){ColumnName="MobileNo",Caption="手机号"},
                    new DataColumn(){ColumnName="Table_No",Caption="台号"},
                    new DataColumn(){ColumnName="Appointment_Date",Caption="预订日期"},
                    new DataColumn(){ColumnName="Appointment_Timespan",Caption="预订时间"},
                    new DataColumn(){ColumnName="Remark",Caption="备注"},
                };

                // The new columns keep the listed order and captions. A new DataColumn's DataType
                // defaults to string, so every exported value is stored as text.
                foreach (DataColumn column in columns)
                {
                    DataColumn newColumn = new DataColumn();
                    newColumn.ColumnName = column.ColumnName;
                    newColumn.DataType = column.DataType;
                    newColumn.Caption = column.Caption;
                    toExportTable.Columns.Add(newColumn);
                }


                foreach (DataRow dr in dtAppointment.Rows)
                {
                    DataRow newDataRow = toExportTable.NewRow();
                    foreach (DataColumn column in toExportTable.Columns)
                    {
                        // Each exported column must also exist in the fetched table, or the lookup
                        // throws.
                        newDataRow[column.ColumnName] = dr[column.ColumnName];
                        if (column.ColumnName == "Appointment_Timespan")
                        {
                            // Replaces the stored time-slot value with the text shown in the
                            // dropdown.
                            newDataRow[column.ColumnName] = TimespanConverter.Convert_Value_ToText(dr[column.ColumnName].ToString());
                        }
                    }
                    toExportTable.Rows.Add(newDataRow);
                }

                List<DataTable> listdt = new List<DataTable>();
                listdt.Add(toExportTable);

                ExcelHelper.ExportToExcel_AspNet(toExportTable.TableName, listdt);
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            //订类状态
            string status = ddlStatus.SelectedValue;
            //搜索输入关键字
            string keywords = (this.txtKeyWords.Text.Trim() == keywords_ToolTip) ? "" : this.txtKeyWords.Text.Trim();
            //搜索选定的字段
            string searchField = ddlSearchField.SelectedValue;
            //搜索操作类型
            string searchType = "1";
            //登记日期范围
            string dateRule = ddlDateRule.SelectedValue;
            string beginDate = txtBeginDate.Text.Trim();
            string endDate = txtEndDate.Text.Trim();
            //预订日期范围
            string abeginDate = txtAppointmentBeginDate.Text.Trim();
            string aendDate = txtAppointmentEndDate.Text.Trim();
            string adateRule = ddlAppointmentDateRule.SelectedValue;
            //预订时间段
            string timespan = ddlTimespan.SelectedValue;

            // Only the keywords are URL-encoded. issearch=1 sends Page_Load into its search branch
            // instead of the default filter.
            string queryString = "status=" + status + "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField + "&searchtype=" + searchType + "&begindate=" + beginDate + "&enddate=" + endDate + "&daterule=" + dateRule + "&abegindate=" + abeginDate + "&aenddate=" + aendDate + "&adaterule=" + adateRule +"&timespan="+timespan+"&issearch=1";
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // An existing page size is carried over so the search keeps the same paging.
                queryString += "&pagesize="+Request.QueryString["pagesize"];
            }

            // Passing true ends this request at the redirect; the filtering happens when the page
            // loads again.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + queryString, true);
        }

        protected void ddlStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing either dropdown runs the same redirect as the search button, so a change
            // applies straight away.
            this.btnSearch_Click(sender, e);
        }

        protected void ddlTimespan_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }


        #region 下拉选项加载
        public void LoadTimespans()
        {
            ddlTimespan.Items.Clear();
            // The first item has an empty value, which Page_Load treats as no time-slot filter.
            ddlTimespan.Items.Add(new ListItem("预订时间", ""));
            Array arrTimespan = Enum.GetValues(typeof(Core.Enums.Appointment.Timespan));
            // Each enum value becomes an item whose value is its number as text, the form that
            // Page_Load matches against and stores in SQL.
            foreach (int type in arrTimespan)
            {
                ListItem item = new ListItem(TimespanConverter.Convert_Value_ToText(type.ToString()), type.ToString());
                ddlTimespan.Items.Add(item);
            }
        }

        public void LoadStatusItems()
        {
            
            ddlStatus.Items.Clear();
            // The empty first item means no status filter, because Page_Load ignores an empty
            // status.
            ddlStatus.Items.Add(new ListItem("状态", ""));
            Array arrStatus = Enum.GetValues(typeof(Core.Enums.Appointment.Status));
            foreach (int val in arrStatus)
            {
                ListItem item = new ListItem(StatusConverter.Convert_Value_ToText(val.ToString()), val.ToString());
                ddlStatus.Items.Add(item);
            }
        }


        #endregion


        #region 表格:状态列
        //状态列
        protected string ShowCXIcon(String key,String status)
        {

            // Cancelled rows get no cancel icon. All other rows get a link that passes their key
            // to the client function scx.
            if (status == ((int)Core.Enums.Appointment.Status.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:scx('" + key + "');\"><img src=\"/admin/icons/undo.png\" alt=\"撤销\"/></a>";
            }
        }
        #endregion

        /// <summary>
        /// Gives the base class the repeater that holds the list rows.
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                return myRepeater;
            }
        }
    }
}
