/*
 * Loads a per-day table from Stat for the current shop over an Operate_Date range and binds it
 * straight to myRepeater, on the first, non-postback request. With no issearch parameter, the
 * range is the last seven days ending today. Otherwise it comes from begindate and enddate in the
 * query string, which also refill the textboxes and the date-rule dropdown. The search button
 * redirects back here with those values, so each search is handled by Page_Load as a fresh GET.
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

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_jingyingqushi_byday : BasePage_Edit
    {
        /// <summary>
        /// Null on postbacks, since only the first GET fills it.
        /// </summary>
        public DataTable dtbData;

        Stat statObj = new Stat();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The filter always starts with the current shop; date clauses are ANDed on.
                string conditionStr = "Shop_Code='" + ShopCode + "'";

                if (Request.QueryString["issearch"] == null)
                {
                    // Today minus six days, plus today itself, gives seven days: visited on the
                    // 10th, the range is the 4th through the 10th.
                    DateTime dateBegin = DateTime.Today.AddDays(-6);
                    DateTime dateEnd = DateTime.Today;

                    txtBeginDate.Text = dateBegin.ToString("yyyy-MM-dd");
                    txtEndDate.Text = dateEnd.ToString("yyyy-MM-dd");

                    String beginDateStr = dateBegin.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    // Midnight after the end date, with a strict less-than, includes every record
                    // of the end day.
                    String endDateStr = dateEnd.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    conditionStr += " AND Operate_Date>'" + beginDateStr + "' AND Operate_Date<'" + endDateStr + "'";
                }
                else
                {
                    //接收查询字段
                    String beginDate = Request.QueryString["begindate"];
                    // An absent or non-date begindate adds no lower bound and leaves the textbox
                    // unfilled.
                    if (!string.IsNullOrEmpty(beginDate) && DataValidator.IsDateTime(beginDate))
                    {
                        String beginDateStr = DateTime.Parse(beginDate).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        conditionStr += " AND Operate_Date>'" + beginDateStr + "'";
                        txtBeginDate.Text = beginDate;
                    }
                    String endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate) && DataValidator.IsDateTime(endDate))
                    {
                        DateTime dtEndDate = DateTime.Parse(endDate);
                        // The time of day is discarded, so an enddate of the 10th bounds at
                        // "before the 11th".
                        String endDateStr = dtEndDate.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        conditionStr += " AND Operate_Date<'" + endDateStr + "'";
                        txtEndDate.Text = endDate;
                    }
                    String dateRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(dateRule))
                    {
                        try
                        {
                            ddlDateRule.ClearSelection();
                            // Unknown values make FindByValue return null; the swallowed exception
                            // leaves the dropdown unselected. daterule never affects the filter.
                            ddlDateRule.Items.FindByValue(dateRule).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }

                dtbData = statObj.Get_Jingyingqushi_ByDay_DataList(conditionStr);

                // Bound only on the first GET; postbacks do not rebind.
                myRepeater.DataSource = dtbData;
                myRepeater.DataBind();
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

            querystring = "begindate=" + dateBegin + "&enddate=" + dateEnd + "&daterule=" + theDateRule + "&issearch=1";
            // endResponse true ends this request; the redirected GET rebuilds the filter.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + querystring, true);
        }
    }
}
