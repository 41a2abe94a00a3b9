/*
 * Shows a per-shop monthly list from Stat.Get_Jingyingqushi_ByMonth_DataList for a date range,
 * with no running total. On a first load, Page_Load builds a SQL filter from the shop code and
 * either a default seven-day window or the begindate and enddate query values, then binds the
 * result to myRepeater. btnSearch_Click redirects back here with the form values and issearch=1,
 * so each search is handled as a fresh first load. Postbacks skip Page_Load's work.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_jingyingqushi_month : BasePage_Edit
    {
        private Stat statObj = new Stat();
        /// <summary>
        /// Filled only during a first load and not kept in ViewState, so it is null on any
        /// postback.
        /// </summary>
        public DataTable dtbData;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string where_str = "Shop_Code='" + this.ShopCode + "'";
                // A missing issearch means a plain visit rather than a redirect from
                // btnSearch_Click.
                if (Request.QueryString["issearch"] == null)
                {
                    txtBeginDate.Text = DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd");
                    txtEndDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                    // The default window is today plus the six days before it: with today as day
                    // D, rows must fall after D-6 and before D+1. The invariant culture keeps the
                    // SQL text in Gregorian yyyy-MM-dd.
                    string curDate = DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    string deleteDate=DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    where_str += " AND Operate_Date>'" + curDate + "' AND Operate_Date<'" + deleteDate + "'";

                }
                else
                {
                    string begindate = Request.QueryString["begindate"];
                    // Each bound is added only when it is present and accepted by
                    // DataValidator.IsDateTime; otherwise that side of the range stays open.
                    if (!string.IsNullOrEmpty(begindate) && DataValidator.IsDateTime(begindate))
                    {
                        where_str += " AND Operate_Date>'" + begindate + "'";
                        txtBeginDate.Text = begindate;
                    }

                    string enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(enddate) && DataValidator.IsDateTime(enddate))
                    {
                        // The end date moves one day forward and is compared with '<', so enddate
                        // day 10 gives Operate_Date < day 11.
                        string deleteDate = DateTime.Parse(enddate).AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                        where_str += " AND Operate_Date<'" + deleteDate + "'";
                        txtEndDate.Text = enddate;
                    }

                    // daterule only restores the dropdown; it adds nothing to where_str.
                    string input_daterule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(input_daterule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            // An unknown value makes FindByValue return null, so this line throws.
                            // The empty catch leaves the list with no selection.
                            this.ddlDateRule.Items.FindByValue(input_daterule).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }

                // Unlike the totalling pages, the result is bound whatever comes back, with no row
                // or DBNull check.
                dtbData = statObj.Get_Jingyingqushi_ByMonth_DataList(where_str);
                this.myRepeater.DataSource = dtbData;
                this.myRepeater.DataBind();

            }
        }

        public void btnSearch_Click(object sender, EventArgs e)
        {
            string daterule = this.ddlDateRule.SelectedValue;
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();
            // The values go out unchanged, and Page_Load validates them after the redirect.
            // Passing true ends the current response here.
            string parameter = "begindate=" + begindate + "&enddate=" + enddate + "&daterule=" + daterule + "&issearch=1";
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + parameter, true);

        }

    }
}
