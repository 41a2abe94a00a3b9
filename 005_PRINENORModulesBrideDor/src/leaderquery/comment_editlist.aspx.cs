/*
 * Lists a shop's customer comments in a paged repeater and exports the same filtered rows to
 * Excel. Rows can be filtered by keyword, date range and four rating dropdowns. On the first
 * request Page_Load turns query-string values into the SQL condition text, restores the controls
 * from them and stores the total row count. Act, called with "PageTo", loads one page through
 * LoadMainData and renders the repeater. The search button and the service dropdown do not filter
 * directly; they redirect back to this page with the filters in the query string, so every filter
 * passes through Page_Load. SqlCondition and OrderBy are the state shared by paging and export.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.FX.Core.Config;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public class comment_editlist : BasePage_EditList_Pager_NoFresh
    {
        protected HtmlForm Form1;
        protected ScriptManager ScriptManager1;
        protected LinkButton lbnExportToExcel;
        protected UpdatePanel UpdatePanel1;
        protected DropDownList ddlCommentService;
        protected DropDownList ddlCommentQuality;
        protected DropDownList ddlCommentPrice;
        protected DropDownList ddlCommentWaittime;
        protected DropDownList ddlSearchField;
        protected System.Web.UI.WebControls.TextBox txtKeyWords;
        protected DropDownList ddlDateRule;
        protected PRINENOR.Controls.TextBox txtBeginDate;
        protected PRINENOR.Controls.TextBox txtEndDate;
        protected Button btnSearch;
        protected Repeater myRepeater;
        protected HiddenField hfCurrPage;

        /// <summary>
        /// Single Stat instance used for the count in Page_Load, for each page in LoadMainData and
        /// for the export query.
        /// </summary>
        Stat stat = new Stat();

        /// <summary>
        /// 页面加载事件
        /// 先绑定数据源，然后绑定repeater
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The filter is built only on the first, non-postback request; postbacks such as the
            // export click use whatever SqlCondition holds at that time.
            if (!this.Page.IsPostBack)
            {
                this.SaveCurrentPageIndex(hfCurrPage);
                this.IfSearch = false;
                // Every condition starts with the shop filter, and each later part is appended
                // with a leading AND, so any filter adds to the shop restriction and never
                // replaces it.
                SqlCondition = "Shop_Code='" + this.ShopCode + "'";
                // This default order is read by LoadMainData and the export, which rewrite it to a
                // cast form on SQL2000.
                this.OrderBy = "RID DESC";

                // Without issearch the page shows the last three days; opened on day D the
                // condition gains AND Post_Date>='D-3' in yyyy-MM-dd form, which compares from
                // midnight of that day.
                if (this.Request.QueryString["issearch"] == null)
                {
                    //设定默认的时间和日期
                    txtBeginDate.Text = DateTime.Today.AddDays(-3).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    this.SqlCondition += " AND Post_Date>='" + txtBeginDate.Text + "'";
                    this.IfSearch = true;
                }
                else
                {
                    //获取搜索条件并应用
                    string keyWords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);

                    // The keyword filter needs both a keyword and a field code; with either
                    // missing no keyword part is added and the field dropdown is left as it was.
                    if (!String.IsNullOrEmpty(keyWords) && !String.IsNullOrEmpty(searchField))
                    {
                        this.SqlCondition += " AND";
                        txtKeyWords.Text = keyWords;

                        string spliter = "";
                        if (!string.IsNullOrEmpty(searchField))
                        {
                            // Field codes map to columns: 1 is Item_Code, 2 is Item_Name and 3 is
                            // Comment_Content; any other code throws and aborts the page load.
                            if (searchField == "1")
                            {
                                spliter = "Item_Code";
                            }
                            else if (searchField == "2")
                            {
                                spliter = "Item_Name";
                            }
                            else if (searchField == "3")
                            {
                                spliter = "Comment_Content";
                            }
                            else
                            {
                                throw new Exception("未知的searchField:" + spliter);
                            }
                        }

                        this.SqlCondition += " " + spliter;

                        // Doubling single quotes keeps the keyword inside the quoted SQL literal,
                        // e.g. it's becomes 'it''s'.
                        string keyWordsLiteral = keyWords.Replace("'", "''");
                        string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        // Search type 1 gives a substring match with LIKE '%kw%', type 2 an exact
                        // match, and an absent type falls back to LIKE; e.g. field 2 with keyword
                        // soup adds AND Item_Name LIKE '%soup%'.
                        if (!string.IsNullOrEmpty(searchType))
                        {
                            if (searchType == "1")
                            {
                                this.SqlCondition += " LIKE '%" + keyWordsLiteral + "%'";
                            }
                            else if (searchType == "2")
                            {
                                this.SqlCondition += " ='" + keyWordsLiteral + "'";
                            }
                        }
                        else
                        {
                            this.SqlCondition += " LIKE '%" + keyWordsLiteral + "%'";
                        }

                        try
                        {
                            // FindByValue returns null for a value not in the list, and the empty
                            // catch swallows the resulting exception, so the dropdown is simply
                            // left cleared; the same pattern restores the other dropdowns below.
                            ddlSearchField.ClearSelection();
                            ddlSearchField.Items.FindByValue(searchField).Selected = true;
                        }
                        catch { }

                        this.IfSearch = true;
                    }

                    //日期段
                    string beginDate = Request.QueryString["begindate"];
                    // The begin date is reformatted with the invariant culture before it goes into
                    // SQL, while the text box keeps the text as the user typed it.
                    if (!string.IsNullOrEmpty(beginDate) && DataValidator.IsDateTime(beginDate))
                    {
                        string dStrBegin = DateTime.Parse(beginDate).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        this.SqlCondition += " AND Post_Date>='" + dStrBegin + "'";
                        txtBeginDate.Text = beginDate;
                        this.IfSearch = true;
                    }
                    string endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate) && DataValidator.IsDateTime(endDate))
                    {
                        // The end bound is the next day's midnight, compared with strict
                        // less-than. An end date D becomes Post_Date<'D+1', so comments posted at
                        // any time on day D are included.
                        DateTime d = DateTime.Parse(endDate);
                        string dStrEnd = d.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                        this.SqlCondition += " AND Post_Date<'" + dStrEnd + "'";
                        txtEndDate.Text = endDate;
                        this.IfSearch = true;
                    }

                    //date rule
                    string dateRuleStr = context.GetStringFromQueryString("daterule");
                    // The date rule only restores its dropdown selection and adds nothing to the
                    // condition.
                    if (!string.IsNullOrEmpty(dateRuleStr))
                    {
                        try
                        {
                            ddlDateRule.ClearSelection();
                            ddlDateRule.Items.FindByValue(dateRuleStr).Selected = true;
                        }
                        catch { }
                    }

                    //服务评分
                    string service = context.GetStringFromQueryString("service");
                    // Each rating filter compares its column with the raw dropdown value as quoted
                    // text, with quotes doubled, and reselects the matching dropdown item. The
                    // quality, price and wait-time blocks below follow the same pattern.
                    if (!string.IsNullOrEmpty(service))
                    {
                        this.SqlCondition += " AND Comment_Service='" + service.Replace("'", "''") + "'";
                        this.IfSearch = true;

                        try
                        {
                            ddlCommentService.ClearSelection();
                            ddlCommentService.Items.FindByValue(service).Selected = true;
                        }
                        catch { }
                    }

                    //味道
                    string quality = context.GetStringFromQueryString("quality");
                    if (!string.IsNullOrEmpty(quality))
                    {
                        this.SqlCondition += " AND Comment_Quality='" + quality.Replace("'", "''") + "'";
                        this.IfSearch = true;

                        try
                        {
                            ddlCommentQuality.ClearSelection();
                            ddlCommentQuality.Items.FindByValue(quality).Selected = true;
                        }
                        catch { }
                    }

                    //价格
                    string price = context.GetStringFromQueryString("price");
                    if (!string.IsNullOrEmpty(price))
                    {
                        this.SqlCondition += " AND Comment_Price='" + price.Replace("'", "''") + "'";
                        this.IfSearch = true;

                        try
                        {
                            ddlCommentPrice.ClearSelection();
                            ddlCommentPrice.Items.FindByValue(price).Selected = true;
                        }
                        catch { }
                    }

                    //候餐时间
                    string waittime = context.GetStringFromQueryString("waittime");
                    if (!string.IsNullOrEmpty(waittime))
                    {
                        this.SqlCondition += " AND Comment_Waittime='" + waittime.Replace("'", "''") + "'";
                        this.IfSearch = true;

                        try
                        {
                            ddlCommentWaittime.ClearSelection();
                            ddlCommentWaittime.Items.FindByValue(waittime).Selected = true;
                        }
                        catch { }
                    }


                }


                // The count runs after every filter has been appended, so RdCnt matches the rows
                // that LoadMainData pages through.
                this.RdCnt = stat.GetCommentDataListCnt(this.SqlCondition);
            }
        }
        /// <summary>
        /// 加载主列表数据
        /// pageIndex
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            // On any exception the message goes into result and false is returned, which makes Act
            // stop without replacing that message with rendered HTML.
            try
            {
                //排序
                string orderBy = this.OrderBy;
                // Only the two exact RID orders are rewritten; on SQL2000 RID is cast to int so it
                // sorts numerically (9 before 10), and any other OrderBy value passes through
                // unchanged.
                if (orderBy == "RID ASC")
                {
                    orderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
                }
                else if (orderBy == "RID DESC")
                {
                    orderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) DESC" : "RID DESC";
                }

                //获取数据
                DataTable dtSoure = stat.GetCommentDataList(currPage, PageSize, this.SqlCondition, orderBy);

                //绑定数据和设定分页控件
                this.BindDataAndPager(currPage, dtSoure);
                // A true result lets Act render the repeater that BindDataAndPager has just
                // filled.
                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #region 数据操作

        /// <summary>
        /// 执行某操作（分页，新增，删除等）
        /// </summary>
        protected override void Act(string actName,string customArg,string pageIndex)
        {
            // PageTo loads the requested page and puts the rendered repeater HTML in result;
            // int.Parse throws on a non-numeric page index.
            if (actName == "PageTo")
            {
                if (!this.LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }
                this.result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else //自定义
            {
                // Custom actions expect customArg as ids$type, with the ids separated by commas;
                // an argument without a $ makes the [1] index throw.
                string ids = customArg.Split('$')[0];
                string actType = customArg.Split('$')[1];

                // An empty id list writes an ERROR| line and Response.End stops the request, so
                // the split below never runs on empty input.
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                string[] idArray = ids.Split(',');
            }
        }
        #endregion

        /// <summary>
        /// Exports every row matching the current SqlCondition, not just the visible page, using
        /// the same RID ordering rule as LoadMainData.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //排序
            string orderBy = this.OrderBy;
            if (orderBy == "RID ASC")
            {
                orderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
            }
            else if (orderBy == "RID DESC")
            {
                orderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) DESC" : "RID DESC";
            }

            //获取数据
            DataTable dt = stat.GetCommentDataList(1, int.MaxValue, this.SqlCondition, orderBy);

            //转换为目标格式，只保留指定的列
            DataTable dt_target = new DataTable();
            dt_target.TableName = "顾客点评明细";
            // This list fixes both which source fields are exported and their order; Caption holds
            // each header text.
            List<DataColumn> columnList = new List<DataColumn>() 
            {
                new DataColumn() { ColumnName = "Post_Date" ,Caption="点评时间"}, 
               
                new DataColumn() { ColumnName = "Order_No" ,Caption="菜单号"}, 
                new DataColumn() { ColumnName = "Table_No" ,Caption="台号"}, 
                new DataColumn() { ColumnName = "Comment_Score" ,Caption="综合评分"}, 
                new DataColumn() { ColumnName = "Comment_Service" ,Caption="服务质量点评"}, 
                new DataColumn() { ColumnName = "Comment_Waittime" ,Caption="候餐时间点评"}, 
                new DataColumn() { ColumnName = "Item_Name" ,Caption="菜品名"}, 
                new DataColumn() { ColumnName = "Price" ,Caption="菜品价格"}, 
                new DataColumn() { ColumnName = "Comment_Quality" ,Caption="味道点评"}, 
                new DataColumn() { ColumnName = "Comment_Price" ,Caption="价格点评"}, 
                new DataColumn() { ColumnName = "Comment_Fenliang" ,Caption="份量点评"}, 
                new DataColumn() { ColumnName = "Comment_Content" ,Caption="自由点评内容"}, 
               
            };
            // DataType is copied from entries that never set it, so every exported column keeps
            // the DataColumn default of string.
            foreach (DataColumn column in columnList)
            {
                DataColumn column_new = new DataColumn();
                column_new.ColumnName = column.ColumnName;
                column_new.DataType = column.DataType;
                column_new.Caption = column.Caption;
                dt_target.Columns.Add(column_new);
            }
            foreach (DataRow dr in dt.Rows)
            {
                DataRow drNew = dt_target.NewRow();
                foreach (DataColumn dc in dt_target.Columns)
                {
                    // Values are copied by column name, so each listed column must exist in the
                    // source table or the DataRow indexer throws. The four rating columns then
                    // have their stored value replaced by its display text.
                    drNew[dc.ColumnName] = dr[dc.ColumnName];
                    //转换某些列的数据显示，如支付方式，客户类型等
                    if (dc.ColumnName == "Comment_Service")
                    {
                        drNew[dc.ColumnName] = Core.Enums.CommentConverter.ServiceConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Comment_Quality")
                    {
                        drNew[dc.ColumnName] = Core.Enums.CommentConverter.QualityConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Comment_Price")
                    {
                        drNew[dc.ColumnName] = Core.Enums.CommentConverter.PriceConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Comment_Waittime")
                    {
                        drNew[dc.ColumnName] = Core.Enums.CommentConverter.WaittimeConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                }
                // Rows are added in source order, so the sheet keeps the RID ordering of the
                // query.
                dt_target.Rows.Add(drNew);
            }

            //输出excel
            List<DataTable> dtList = new List<DataTable>();
            dtList.Add(dt_target);
            ExcelHelper.ExportToExcel_AspNet(dt_target.TableName, dtList, "");
        }

        #region 页面控件事件
        /// <summary>
        /// Packs the current control values into a query string and redirects, so the next request
        /// runs Page_Load's issearch branch with these filters.
        /// </summary>
        public void btnSearch_Click(Object sender, EventArgs e)
        {
            // Text equal to the keywords_ToolTip placeholder counts as no keyword.
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();

            string searchField = this.ddlSearchField.SelectedValue;
            string searchType = "1"; //Like

            string service = ddlCommentService.SelectedValue;
            string quality = ddlCommentQuality.SelectedValue;
            string price = ddlCommentPrice.SelectedValue;
            string waitTime = ddlCommentWaittime.SelectedValue;

            string dateRule = this.ddlDateRule.SelectedValue;
            string beginDate = this.txtBeginDate.Text.Trim();
            string endDate = this.txtEndDate.Text.Trim();

            // Only the keyword is URL-encoded; dropdown values and date box text go in as they
            // are. issearch=1 is what switches Page_Load away from the default three-day filter.
            string parameter = "keywords=" + Server.UrlEncode(keywords)
                            + "&searchfield=" + searchField + "&searchtype=" + searchType
                            + "&service=" + service + "&quality=" + quality
                            + "&price=" + price + "&waittime=" + waitTime
                            + "&begindate=" + beginDate + "&enddate=" + endDate + "&daterule=" + dateRule
                            + "&issearch=1";

            // An existing pagesize parameter is carried over, so the redirect keeps the current
            // page size.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                parameter += "&pagesize=" + Request.QueryString["pagesize"];
            }

            //刷新页面
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + parameter, true);
        }
        #endregion

        #region 重写父类的属性
        /// <summary>
        /// Hands the repeater to the base page through the RpMainData property.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
        #endregion

        /// <summary>
        /// Changing the service rating reruns the search through the same redirect as the search
        /// button.
        /// </summary>
        protected void ddlCommentService_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
    }
}
