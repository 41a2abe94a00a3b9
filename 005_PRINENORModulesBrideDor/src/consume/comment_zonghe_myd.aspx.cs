/*
 * Fetches one statistics table from Stat for the current shop over a posting-date window and
 * stores it in dtbData, on the first, non-postback request only. Without issearch in the query
 * string, the window runs from the first of this month to today. With it, the window comes from
 * begindate and enddate, and the controls are refilled from the URL. A search is a redirect back
 * to this page carrying the form values, so Page_Load handles every search as a new GET.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using System.Globalization;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class comment_zonghe_myd : BasePage_Edit
    {
        /// <summary>
        /// Null on every postback; only the first GET assigns it.
        /// </summary>
        public DataTable dtbData;

        Stat statObj = new Stat();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The shop restriction is always present; each date clause is joined with AND.
                string conditionStr = "Shop_Code='" + ShopCode + "'";

                if (Request.QueryString["issearch"] == null)
                {
                    DateTime startTime = DateTime.Today;
                    // Day 1 of the current month, so on the 20th the window covers 20 days.
                    DateTime dateBegin = new DateTime(startTime.Year, startTime.Month, 1);
                    DateTime dateEnd = DateTime.Today;

                    txtBeginDate.Text = dateBegin.ToString("yyyy-MM-dd");
                    txtEndDate.Text = dateEnd.ToString("yyyy-MM-dd");

                    String beginDateStr = dateBegin.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    // One day past the end, with a strict less-than, keeps every record from the
                    // whole end day.
                    String endDateStr = dateEnd.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    conditionStr += " AND Post_Date>'" + beginDateStr + "' AND Post_Date<'" + endDateStr + "'";
                }
                else
                {
                    //接收查询字段
                    String beginDate = Request.QueryString["begindate"];
                    // A missing or unparseable begindate means no lower bound and an empty
                    // textbox, not an error.
                    if (!string.IsNullOrEmpty(beginDate) && DataValidator.IsDateTime(beginDate))
                    {
                        String beginDateStr = DateTime.Parse(beginDate).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        conditionStr += " AND Post_Date>'" + beginDateStr + "'";
                        txtBeginDate.Text = beginDate;
                    }
                    String endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate) && DataValidator.IsDateTime(endDate))
                    {
                        DateTime dtEndDate = DateTime.Parse(endDate);
                        // Adding a day and formatting without the time means an enddate of the 9th
                        // at noon still bounds at "before the 10th".
                        String endDateStr = dtEndDate.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        conditionStr += " AND Post_Date<'" + endDateStr + "'";
                        txtEndDate.Text = endDate;
                    }
                    // Used only to reselect the dropdown; the filter ignores it.
                    String dateRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(dateRule))
                    {
                        try
                        {
                            ddlDateRule.ClearSelection();
                            // An unknown value makes FindByValue return null; the exception is
                            // caught, leaving nothing selected.
                            ddlDateRule.Items.FindByValue(dateRule).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }

                dtbData = statObj.Get_ChargeItem_Zonghe_MYD_DataList(conditionStr);
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            //日期类型
            String theDateRule = ddlDateRule.SelectedValue;
            //开始日期
            String dateBegin = txtBeginDate.Text.Trim();
            //结束日期
            String dateEnd = txtEndDate.Text.Trim();

            String querystring = "";

            // issearch=1 steers the next request into the query-string branch of Page_Load.
            querystring = "begindate=" + dateBegin + "&enddate=" + dateEnd + "&daterule=" + theDateRule + "&issearch=1";
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + querystring, true);
        }
    }
}
