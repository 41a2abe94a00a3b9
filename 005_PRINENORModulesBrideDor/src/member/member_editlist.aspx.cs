/*
 * Lists members with paging, filtering and Excel export. On a first request, Page_Load rebuilds a
 * SQL WHERE clause (SqlCondition) and a sort order (OrderBy) from query-string values, reselects
 * the filter controls to match, and stores the matching row count and account-balance total.
 * Searching works by redirect: btnSearch_Click and the dropdown change handlers encode the control
 * values into a query string and reload this page, so Page_Load builds the filter from the URL.
 * Act serves PageTo and CompletePageTo requests by loading one page into myRepeater with the
 * stored condition and returning its rendered HTML. lbnExportToExcel_Click reuses the same
 * condition and sort to export every matching row.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using VA.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;

using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;


namespace PRINENOR.Modules.BrideDor.member
{
    /// <summary>
    /// SqlCondition, OrderBy, RdCnt, PageSize, IfSearch, result, context and keywords_ToolTip are
    /// not declared here; they come from the base page, which this class reads and writes through.
    /// </summary>
    public class member_editlist : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_Pager_NoFresh
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.LinkButton lbnExportToExcel;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.DropDownList ddlMemberStatus;
        protected System.Web.UI.WebControls.DropDownList ddlMemberLevel;
        protected System.Web.UI.WebControls.DropDownList ddlSearchField;
        protected System.Web.UI.WebControls.TextBox txtKeyWords;
        protected System.Web.UI.WebControls.DropDownList ddlDateRule;
        protected VA.Controls.TextBox txtBeginDate;
        protected VA.Controls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.DropDownList ddlAccountBalanceOperator;
        protected VA.Controls.TextBox txtAccountBalance;
        protected System.Web.UI.WebControls.DropDownList ddlPointOperator;
        protected VA.Controls.TextBox txtPoints;
        protected System.Web.UI.WebControls.DropDownList ddlOrderBy;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Repeater myRepeater;
        protected System.Web.UI.WebControls.HiddenField hfCurrPage;

        #region ========加载========
        /// <summary>
        /// One business object per page instance, shared by the count, the balance total, the paged
        /// query and the export.
        /// </summary>
        private Member memberObj = new Member();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Filters are built only when the page is not a postback; on a postback SqlCondition
            // and OrderBy are left as they are, and Act and the export read them from there.
            if (!IsPostBack)
            {
                LoadMemberStatusItems();
                LoadMemberLevels();

                SaveCurrentPageIndex(hfCurrPage);

                IfSearch = false;
                // 1>0 is an always-true base, so every later filter can be appended with a leading
                // AND without checking whether it is the first.
                SqlCondition = "1>0";
                OrderBy = "MemberID DESC";
                //如果查询字符串存在...以查询字符串优先
                if (Request.QueryString["issearch"] != null)
                {
                    // The filter is read only when issearch is in the URL, and btnSearch_Click
                    // always adds issearch=1; a plain visit lists everything ordered by MemberID
                    // DESC.
                    string keywords = Request.QueryString["keywords"];
                    if (!string.IsNullOrEmpty(keywords))
                    {
                        #region 转换特殊字符 : 恢复URL传送的-
                        // Hyphens are hidden as '|' while the filter runs and turned back
                        // afterwards, so the filter never sees a '-'; a '|' typed by the user also
                        // comes back as '-'.
                        keywords = keywords.Replace("-", "|");
                        keywords = SecurityHelper.FiltrateSqlInjectionCharacters(keywords);
                        keywords = keywords.Replace("|", "-");
                        #endregion
                    }

                    string sField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);

                    //关键字
                    if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(sField))
                    {
                        // The keyword filter needs both a keyword and a search field. Only " AND"
                        // is appended here, and each branch below must then add a complete
                        // expression after it.
                        SqlCondition += " AND";

                        txtKeyWords.Text = keywords;

                        #region 搜索字段
                        // Maps the searchfield codes 1 to 9 to column names. Any other non-empty
                        // code throws, which aborts the whole page load.
                        string strField = "";
                        if (!string.IsNullOrEmpty(sField))
                        {
                            if (sField == "1")
                            {
                                strField = "CardNo";
                            }
                            else if (sField == "2")
                            {
                                strField = "MobileNo";
                            }
                            else if (sField == "3")
                            {
                                strField = "Member_Name";
                            }
                            else if (sField == "4")
                            {
                                strField = "MemberID";
                            }
                            else if (sField == "5")
                            {
                                // Birthday search writes its own expression and matches only month
                                // and day, so a full date as keyword finds every member born on
                                // that calendar day in any year.
                                strField = "BirthDate";

                                #region 是否是日期
                                if (DataValidator.IsDateTime(keywords))
                                {
                                    string dt = keywords.Replace("'", "''");
                                    SqlCondition += " (month(BirthDate) = month('" + dt + "') and day(BirthDate) = day('" + dt + "'))";
                                }
                                else
                                {
                                    // A keyword that is not a date still needs an expression after
                                    // the pending AND, so 1=1 is added and no birthday filter
                                    // applies.
                                    SqlCondition += " 1=1";
                                }
                                #endregion
                            }
                            else if (sField == "6")
                            {
                                strField = "Operator_Name";
                            }
                            else if (sField == "7")
                            {
                                strField = "Introducer_ID";
                            }
                            else if (sField == "8")
                            {
                                strField = "Salesman_Name";
                            }
                            else if (sField == "9")
                            {
                                strField = "Shop_Name";
                            }
                            else
                            {
                                throw new Exception("未知的searchField:" + strField);
                            }
                        }



                        #endregion

                        // Field 5 has already written its expression above, so only the other
                        // fields get the column name and match clause appended here.
                        if (sField != "5")
                        {//判断公历生日的字段没有这个变量

                            SqlCondition = SqlCondition + " " + strField;

                            // strOpr is fixed at "1", so the LIKE branch is the one taken. For
                            // example, keyword 138 on field 2 gives MobileNo LIKE '%138%'.
                            string strOpr = "1";
                            // Single quotes are doubled so the keyword stays inside the SQL string
                            // literal, e.g. a'b becomes a''b.
                            string sqlKeywords = keywords.Replace("'", "''");

                            #region 匹配方式
                            if (!string.IsNullOrEmpty(strOpr))
                            {
                                if (strOpr == "1")
                                {
                                    SqlCondition += " LIKE '%" + sqlKeywords + "%'";
                                }
                                else if (strOpr == "2")
                                {
                                    SqlCondition += " ='" + sqlKeywords + "'";
                                }
                            }
                            else
                            {
                                SqlCondition += " LIKE '%" + sqlKeywords + "%'";
                            }
                            #endregion
                        }

                        // FindByValue returns null when no item has that value, so setting
                        // Selected would throw; the empty catch leaves the dropdown without a
                        // selection instead. The same pattern is used for every dropdown below.
                        try
                        {
                            ddlSearchField.ClearSelection();
                            ddlSearchField.Items.FindByValue(sField).Selected = true;
                        }
                        catch
                        {
                        }


                        IfSearch = true;
                    }


                    // -1 is treated as "no status filter"; any other integer, 0 included, adds
                    // Status='n' to the condition.
                    int status = context.GetIntFromQueryString("status");
                    if (status != -1)
                    {
                        SqlCondition += " AND Status='" + status.ToString() + "'";
                        IfSearch = true;

                        #region
                        try
                        {
                            ddlMemberStatus.ClearSelection();
                            ddlMemberStatus.Items.FindByValue(status.ToString()).Selected = true;
                        }
                        catch
                        {
                        }
                        #endregion

                    }

                    string mlevel = context.GetStringFromQueryString("level");
                    mlevel = SecurityHelper.FiltrateSqlInjectionCharacters(mlevel);
                    // An empty level, which is what the placeholder item sends because its value
                    // is "", adds no level filter.
                    if (!string.IsNullOrEmpty(mlevel))
                    {
                        SqlCondition += " AND Level_Code='" + mlevel.Replace("'", "''") + "'";
                        IfSearch = true;

                        try
                        {
                            ddlMemberLevel.ClearSelection();
                            ddlMemberLevel.Items.FindByValue(mlevel.ToString()).Selected = true;
                        }
                        catch
                        {
                        }
                    }


                    // Operators arrive with '=' written as '$', because btnSearch_Click encodes
                    // them that way, so '$' is turned back before the check. For example,
                    // accopr=>$ and accbalance=100 give AND Account_Balance>=100. The filter is
                    // added only when the value parses as a decimal and the operator is in the
                    // IsComparisonOperator list.
                    string opr = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("accopr"));
                    string bval = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("accbalance"));
                    if (!string.IsNullOrEmpty(opr) && !string.IsNullOrEmpty(bval)
                        && DataValidator.IsDecimal(bval) && IsComparisonOperator(opr.Replace("$", "=")))
                    {
                        opr = opr.Replace("$", "=");
                        SqlCondition += " AND Account_Balance" + opr + bval;
                        IfSearch = true;
                        #region
                        try
                        {
                            ddlAccountBalanceOperator.ClearSelection();
                            ddlAccountBalanceOperator.Items.FindByValue(opr).Selected = true;
                        }
                        catch
                        {
                        }

                        txtAccountBalance.Text = bval;
                        #endregion
                    }

                    // Same rule as the balance filter, but the value must be an integer. For
                    // example, pointopr=<$ and points=500 give AND Account_Points<=500.
                    string pointOpr = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("pointopr"));
                    string points = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("points"));
                    if (!string.IsNullOrEmpty(pointOpr) && !string.IsNullOrEmpty(points)
                        && DataValidator.IsInt(points) && IsComparisonOperator(pointOpr.Replace("$", "=")))
                    {
                        pointOpr = pointOpr.Replace("$", "=");
                        SqlCondition += " AND Account_Points" + pointOpr + points;
                        IfSearch = true;

                        #region
                        try
                        {
                            ddlPointOperator.ClearSelection();
                            ddlPointOperator.Items.FindByValue(pointOpr).Selected = true;
                        }
                        catch
                        {
                        }

                        txtPoints.Text = points;
                        #endregion
                    }


                    //Begin Date
                    String bd = Request.QueryString["begindate"];
                    // The begin date is inclusive, and only text that DataValidator accepts as a
                    // date is used.
                    if (!string.IsNullOrEmpty(bd) && DataValidator.IsDateTime(bd))
                    {
                        SqlCondition += " AND Create_Date>='" + bd.Replace("'", "''") + "'";

                        txtBeginDate.Text = bd;
                        IfSearch = true;
                    }
                    //End Date
                    string ed = Request.QueryString["enddate"];
                    // The end date is made inclusive by comparing against midnight of the
                    // following day: an end date D gives Create_Date < D+1, so rows stamped at any
                    // time on D are kept. Formatting with yyyy-MM-dd and the invariant culture
                    // keeps the literal independent of the server's culture.
                    if (!string.IsNullOrEmpty(ed) && DataValidator.IsDateTime(ed))
                    {
                        DateTime dt = DateTime.Parse(ed);
                        string newEd = dt.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);

                        SqlCondition += " AND Create_Date<'" + newEd + "'";

                        txtEndDate.Text = ed;
                        IfSearch = true;
                    }

                    //Date_Rule
                    string drule = context.GetStringFromQueryString("daterule");
                    // daterule only reselects its dropdown; nothing in this code adds it to
                    // SqlCondition.
                    if (!string.IsNullOrEmpty(drule))
                    {
                        #region
                        try
                        {
                            ddlDateRule.ClearSelection();
                            ddlDateRule.Items.FindByValue(drule).Selected = true;
                        }
                        catch
                        {
                        }
                        #endregion
                    }

                    string orderby = context.GetStringFromQueryString("orderby");
                    orderby = SecurityHelper.FiltrateSqlInjectionCharacters(orderby);
                    // The sort arrives in the dropdown's value form, column|direction, for example
                    // MemberID|DESC. The regex admits only letters, digits, '_', '|', ',' and '.',
                    // and '|' becomes a space to give MemberID DESC. The unconverted pipe form is
                    // used to reselect ddlOrderBy because that is the form its values hold.
                    if (!string.IsNullOrEmpty(orderby) && Regex.IsMatch(orderby, "^[A-Za-z0-9_|,.]+$"))
                    {
                        OrderBy = orderby.Replace("|", " ");
                        #region
                        try
                        {
                            ddlOrderBy.ClearSelection();
                            ddlOrderBy.Items.FindByValue(orderby).Selected = true;
                        }
                        catch
                        {
                        }
                        #endregion
                    }
                }
                // The count and the balance total come from the final condition. Later paging
                // requests reuse RdCnt unless CompletePageTo asks for a recount.
                RdCnt = memberObj.GetMemberDataListCnt(SqlCondition);

                decimal totalAccBal = 0.0M;
                memberObj.GetTotalAccountBalance(SqlCondition, out totalAccBal);
                // The total is kept in ViewState through the property below so it survives
                // postbacks.
                this.TotalAccountBalance = totalAccBal;
            }

        }

        /// <summary>
        /// Lists the operators allowed into the balance and points filters. Anything else, such as
        /// LIKE or an empty string, makes Page_Load skip that filter.
        /// </summary>
        private static bool IsComparisonOperator(string opr)
        {
            return opr == "=" || opr == ">" || opr == "<" || opr == ">=" || opr == "<=" || opr == "<>" || opr == "!=";
        }

        /// <summary>
        /// Loads page currPage of size PageSize with the stored condition and sort, then binds it
        /// and the pager. On an exception it puts the message into result and returns false, so Act
        /// returns without rendering.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                string sSortBy = OrderBy;
                DataTable dt = memberObj.GetMemberDataList(currPage, PageSize, SqlCondition, sSortBy);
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

        #region ========委托服务========

        /// <summary>
        /// The paging actions rebind the repeater and return its rendered HTML in result;
        /// CompletePageTo first recounts RdCnt so the pager total matches the current data. Any
        /// other action expects customArg in the form names$ids.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    RdCnt = memberObj.GetMemberDataListCnt(SqlCondition);
                }

                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }

                result = new VA.Utils.Control().RenderControl(myRepeater);
                return;
            }


            // customArg must contain a '$'; without one there is no second part and reading index
            // [1] throws.
            string[] idsAndNames = customArg.Split('$');
            string ids = idsAndNames[1];
            string names = idsAndNames[0];

            // An empty names part writes an ERROR| message and ends the response before any action
            // runs.
            if (names.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }
            // Del always throws. SetStatus only echoes Server:action:ids:names back in result. Any
            // other action name leaves result unchanged.
            if (actName == "Del")
            {
                throw new Exception("会员不允许删除！");

            }
            else if (actName == "SetStatus")
            {
                result = "Server:" + actName + ":" + ids + ":" + names;
            }


        }

        #endregion


        #region ========导出Excel========
        /// <summary>
        /// Exports every matching row with no paging, using the condition and sort stored when the
        /// list was built. Only the columns listed below are copied, in that order, into a new
        /// table named 会员列表, which goes to ExcelHelper.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //直接使用表格导出数据
            String sSortBy = OrderBy;
            DataTable sqlDt = memberObj.GetMemberDataList(SqlCondition, sSortBy);

            DataTable dt = new DataTable();
            dt.TableName = "会员列表";

            #region
            // Each ColumnName here must exist in the query result, because the copy loop indexes
            // source rows by name and a missing column throws.
            List<DataColumn> colIDs = new List<DataColumn> {
            new DataColumn{ColumnName = "MemberID", Caption="会员ID"},
            new DataColumn{ColumnName = "Member_Name", Caption="会员姓名"},
            new DataColumn{ColumnName = "IDCardNo", Caption="身份证号"},
            new DataColumn{ColumnName = "CardNo", Caption="会员卡号"},
            new DataColumn{ColumnName = "MobileNo", Caption="手机号"},
            new DataColumn{ColumnName = "Account_Balance", Caption="账户余额"},
            new DataColumn{ColumnName = "Total_Charge_Amount", Caption="累计充值"},
            new DataColumn{ColumnName = "Total_Withdraw_Amount", Caption="累计提现"},
            new DataColumn{ColumnName = "Total_Consume_Amount", Caption="累计消费"},
            new DataColumn{ColumnName = "Level_Name", Caption="会员级别"},
            new DataColumn{ColumnName = "Account_Points", Caption="账户积分"},
            new DataColumn{ColumnName = "Create_Date", Caption="办卡日期"},
            new DataColumn{ColumnName = "Salesman_Name", Caption="客户经理"},
            new DataColumn{ColumnName = "Introducer_Name", Caption="推荐人"},
            new DataColumn{ColumnName = "Introducer_ID", Caption="推荐人ID"},
            new DataColumn{ColumnName = "Status", Caption="会员状态"}


        };
            #endregion
            foreach (DataColumn c in colIDs)
            {
                DataColumn newCol = new DataColumn();

                newCol.ColumnName = c.ColumnName;
                // A DataColumn created this way has string as its default DataType, so every
                // exported column is string-typed and values are converted to text when assigned.
                newCol.DataType = c.DataType;
                newCol.Caption = c.Caption;

                dt.Columns.Add(newCol);
            }

            foreach (DataRow dr in sqlDt.Rows)
            {
                DataRow newRow = dt.NewRow();
                foreach (DataColumn c in dt.Columns)
                {
                    newRow[c.ColumnName] = dr[c.ColumnName];
                    // The raw status value is copied first and then replaced with its display text
                    // from MemberStatusConverter.
                    if (c.ColumnName == "Status")
                    {
                        newRow[c.ColumnName] = MemberStatusConverter.Convert_Value_ToText(dr[c.ColumnName].ToString());
                    }
                }

                dt.Rows.Add(newRow);
            }

            List<DataTable> dts = new List<DataTable>();
            dts.Add(dt);

            VA.Utils.ExcelHelper.ExportToExcel_AspNet(dt.TableName, dts, "");
        }

        #endregion

        #region ========界面事件处理========

        #region search region
        /// <summary>
        /// Turns every filter control into a query string and redirects to this page, so Page_Load
        /// does the filtering from the URL. Only keywords is URL-encoded; the other values are
        /// placed into the URL as they stand.
        /// </summary>
        public void btnSearch_Click(Object sender, System.EventArgs e)
        {

            // Text equal to the keywords_ToolTip hint counts as no keyword.
            string keywords = txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;
            string memberStatus = this.ddlMemberStatus.SelectedValue;
            string memberLevel = this.ddlMemberLevel.SelectedValue;

            string daterule = this.ddlDateRule.SelectedValue;
            string begindate = txtBeginDate.Text.Trim();
            string enddate = txtEndDate.Text.Trim();

            string accBalOpr = this.ddlAccountBalanceOperator.SelectedValue;
            string accBalValue = txtAccountBalance.Text.Trim();

            string pointOpr = this.ddlPointOperator.SelectedValue;
            string pointValue = txtPoints.Text.Trim();

            string orderBy = this.ddlOrderBy.SelectedValue;

            string queryString = "keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField +
                "&status=" + memberStatus + "&level=" + memberLevel + "&begindate="
                + begindate + "&enddate=" + enddate + "&daterule=" + daterule + "&orderby=" + orderBy + "&issearch=1";

            // The balance and points filters are added only when an operator is chosen and the
            // value parses. '=' is sent as '$' (for example >= becomes >$), and Page_Load reverses
            // this.
            if (accBalOpr != "" && accBalValue != "" && DataValidator.IsDecimal(accBalValue))
            {
                queryString += "&accopr=" + accBalOpr.Replace("=", "$") + "&accbalance=" + accBalValue;
            }

            if (pointOpr != "" && pointValue != "" && DataValidator.IsInt(pointValue))
            {
                queryString += "&pointopr=" + pointOpr.Replace("=", "$") + "&points=" + pointValue;
            }

            // A pagesize already in the URL is carried into the new URL, so the page size stays
            // the same across searches.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                queryString += "&pagesize=" + Request.QueryString["pagesize"];
            }

            // Passing true ends the current response, so no code runs after the redirect.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + queryString, true);
        }

        /// <summary>
        /// Changing the status, level or sort dropdown runs the same search as the button.
        /// </summary>
        protected void ddlMemberStatus_SelectedIndexChanged(Object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlMemberLevel_SelectedIndexChanged(Object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlOrderBy_SelectedIndexChanged(Object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }


        #endregion
        #region 显示查询控件的值
        #region 会员状态
        /// <summary>
        /// Adds a placeholder with value "" first, then one item per MemberStatus value. Each item
        /// shows the converter's text and carries the numeric value as a string, which is the form
        /// Page_Load compares against the status parameter.
        /// </summary>
        public void LoadMemberStatusItems()
        {
            //load dropdownlist data
            this.ddlMemberStatus.Items.Add(new ListItem("会员状态", ""));

            Array arrStatus = Enum.GetValues(typeof(MemberStatus));
            ListItem li;
            foreach (int value in arrStatus)
            {
                li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.MemberStatusConverter.Convert_Value_ToText(value.ToString()), value.ToString());
                ddlMemberStatus.Items.Add(li);
            }
        }
        #endregion

        #region 会员级别
        /// <summary>
        /// Levels are sorted by Level_Value, with Level_Code as the item value. The placeholder is
        /// inserted after DataBind because DataBind replaces the existing items.
        /// </summary>
        public void LoadMemberLevels()
        {
            //load dropdownlist data
            MemberLevelDict dcMemLevelDict = new MemberLevelDict();
            DataTable dt = dcMemLevelDict.GetDataList("", "Level_Value ASC");
            this.ddlMemberLevel.DataSource = dt;
            ddlMemberLevel.DataTextField = "Level_Name";
            ddlMemberLevel.DataValueField = "Level_Code";

            ddlMemberLevel.DataBind();

            ddlMemberLevel.Items.Insert(0, new ListItem("会员级别", ""));
        }
        #endregion

        #endregion
        #endregion


        public string GetDisablePropertyValue(byte accountState)
        {
            return "";
        }

        /// <summary>
        /// Gives the base page the repeater it binds page data to.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }

        #region --------属性--------
        /// <summary>
        /// Before anything is stored, ViewState returns null and Convert.ToDecimal(null) yields 0.
        /// </summary>
        protected decimal TotalAccountBalance
        {
            get { return Convert.ToDecimal(ViewState["TotalAccountBalance"]); }
            set { ViewState["TotalAccountBalance"] = value; }
        }
        #endregion
    }

}
