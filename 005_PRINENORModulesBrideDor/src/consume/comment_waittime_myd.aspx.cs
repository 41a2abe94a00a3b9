/*
 * Loads a list from Stat's Get_ChargeItem_WaitTime_MYD_DataList for the current shop, filtered by
 * a Post_Date range. The query runs only on the first, non-postback request. Page_Load starts the
 * SQL filter with the shop code and then adds dates. With no issearch parameter it uses the
 * current month up to today; otherwise it reads begindate and enddate from the query string and
 * restores the form controls. The search button never queries directly: it redirects to this page
 * with the chosen values, so every search goes through the first-load path of Page_Load.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class comment_waittime_myd : BasePage_Edit
    {
        /// <summary>
        /// Filled only on a first load. A new page instance serves each request, so this stays null
        /// during postbacks such as the search click.
        /// </summary>
        public DataTable dtbData;

        private Stat statObj = new Stat();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //强制本店
                string sqlCondition = "Shop_Code='" + ShopCode + "'";

                //初始化查询条件 默认显示“本月”
                if (Request.QueryString["issearch"] == null)
                {
                    // Default range when no issearch parameter is present: the first day of the
                    // current month to today. For example, on the 15th the boxes show the 1st and
                    // the 15th.
                    DateTime begindate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    DateTime enddate = DateTime.Today;
                    txtBeginDate.Text = begindate.ToString("yyyy-MM-dd");
                    txtEndDate.Text = enddate.ToString("yyyy-MM-dd");

                    string s_begindate = begindate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // The end bound is one day past the last day and compared with '<', so rows
                    // stamped at any time on the end day still match. The invariant culture keeps
                    // the yyyy-MM-dd text the same whatever the server locale is.
                    string s_enddate = enddate.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    sqlCondition += " AND Post_Date>'" + s_begindate + "' AND Post_Date<'" + s_enddate + "'";
                }
                else
                {
                    //开始日期
                    string s_begindate = Request.QueryString["begindate"];
                    // Each bound is optional and applied only when it is a valid date. A missing
                    // or invalid value leaves that side of the range open and leaves its text box
                    // empty.
                    if (!string.IsNullOrEmpty(s_begindate) && DataValidator.IsDateTime(s_begindate))
                    {
                        sqlCondition += " AND Post_Date>'" + s_begindate + "'";
                        txtBeginDate.Text = s_begindate;
                    }
                    //结束日期
                    string s_enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(s_enddate) && DataValidator.IsDateTime(s_enddate))
                    {
                        // The end date is parsed and moved forward one day, the same as in the
                        // default branch, so the chosen end day is included.
                        DateTime dt_end = DateTime.Parse(s_enddate);
                        string end = dt_end.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        sqlCondition += " AND Post_Date<'" + end + "'";
                        txtEndDate.Text = s_enddate;
                    }
                    //快速日期选取
                    string searchRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(searchRule))
                    {
                        try
                        {
                            //直接就选中该项
                            this.ddlDateRule.ClearSelection();
                            // FindByValue returns null for an unknown value. The resulting
                            // exception is swallowed, and the list is left with nothing selected
                            // because of the ClearSelection call above.
                            this.ddlDateRule.Items.FindByValue(searchRule).Selected = true;
                        }
                        catch { }
                    }
                }

                dtbData = statObj.Get_ChargeItem_WaitTime_MYD_DataList(sqlCondition);
            }
        }

        #region 页面事件
        /// <summary>
        /// Turns the form values into query parameters and redirects to the same path. Passing true
        /// ends the current request, so the filter is rebuilt by Page_Load on the next request.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //操作类型
            string dd = this.ddlDateRule.SelectedValue;

            //获取筛选条件
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();

            //生成URL参数
            string urlParam = "begindate=" + begindate + "&enddate=" + enddate + "&daterule=" + dd + "&issearch=1";

            //跳转页面
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + urlParam, true);
        }
        #endregion
    }
}
