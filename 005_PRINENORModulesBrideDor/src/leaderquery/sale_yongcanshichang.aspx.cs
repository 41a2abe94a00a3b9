/*
 * Shows a per-shop report from Stat.Get_Yongcanshichang_DataList for a range of Order_Date and
 * sums its integer TotalCount column. On a first load, Page_Load builds a SQL filter from the shop
 * code and either a default seven-day window or the begindate and enddate query values, then binds
 * the rows to myRepeater. btnSearch_Click runs no query itself. It redirects back here with the
 * form values and issearch=1, so every search is handled as a fresh first load. Postbacks skip
 * Page_Load's work.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model;
using ThoughtWorks.QRCode.Codec;
using PRINENOR.FX.Core;
using PRINENOR.Utils;


namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_yongcanshichang : BasePage_Edit
    {
        private Stat statObj = new Stat();
        /// <summary>
        /// Filled only during a first load and not kept in ViewState, so it is null on any
        /// postback.
        /// </summary>
        public DataTable dtbData;

        /// <summary>
        /// Kept in ViewState so it survives postbacks; before it is set, Convert.ToInt32 of the
        /// missing entry gives 0.
        /// </summary>
        public int TotalCount
        {
            set { ViewState["TotalCount"] = value; }
            get { return Convert.ToInt32(ViewState["TotalCount"]); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The shop column is qualified with o., so this filter fits only a query where
                // that alias exists. Order_Date below is left unqualified.
                string where_str = "o.Shop_Code='" + this.ShopCode + "'";
                if (Request.QueryString["issearch"] == null)
                {
                    txtBeginDate.Text = DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd");
                    txtEndDate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                    // The default window is today plus the six days before it: with today as day
                    // D, rows must fall after D-6 and before D+1. The invariant culture keeps the
                    // SQL text in Gregorian yyyy-MM-dd whatever the thread culture is.
                    string curDate = DateTime.Today.AddDays(-6).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    string deleteDate = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    where_str += " AND Order_Date>'" + curDate + "' AND Order_Date<'" + deleteDate + "'";

                }
                else
                {
                    string begindate = Request.QueryString["begindate"];
                    // Each bound is added only when it is present and accepted by
                    // DataValidator.IsDateTime; otherwise that side of the range stays open.
                    if (!string.IsNullOrEmpty(begindate) && DataValidator.IsDateTime(begindate))
                    {
                        where_str += " AND Order_Date>'" + begindate + "'";
                        txtBeginDate.Text = begindate;
                    }

                    string enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(enddate) && DataValidator.IsDateTime(enddate))
                    {
                        // The end date moves one day forward and is compared with '<', so the
                        // whole chosen day counts: enddate day 10 gives Order_Date < day 11.
                        string deleteDate = DateTime.Parse(enddate).AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                        where_str += " AND Order_Date<'" + deleteDate + "'";
                        txtEndDate.Text = enddate;
                    }

                    // daterule only restores the dropdown; it adds nothing to where_str.
                    string input_daterule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(input_daterule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            // FindByValue returns null for an unknown value, so this line throws.
                            // The empty catch then leaves the list with no selection, because
                            // ClearSelection has already run.
                            this.ddlDateRule.Items.FindByValue(input_daterule).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }

                TotalCount = 0;

                dtbData = statObj.Get_Yongcanshichang_DataList(where_str);
                // Rows are summed and bound only if the table exists, has rows, and the first
                // row's TotalCount is not DBNull. Otherwise the repeater stays unbound and the
                // count stays 0.
                if (dtbData != null && dtbData.Rows.Count > 0 && dtbData.Rows[0]["TotalCount"] != DBNull.Value)
                {
                    foreach (DataRow dr in dtbData.Rows)
                    {
                        int tempcount = Convert.ToInt32(dr["TotalCount"]);
                        TotalCount += tempcount;
                    }
                    this.myRepeater.DataSource = dtbData;
                    this.myRepeater.DataBind();
                }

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
