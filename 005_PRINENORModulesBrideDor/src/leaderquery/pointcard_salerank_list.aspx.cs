/*
 * Shows a point-card sales ranking for the current shop over a date range, either in a repeater
 * refreshed through Act callbacks or as an Excel download. The first request stores BeginDate and
 * EndDate in view state, from last month by default or from the query string that btnSearch_Click
 * builds and redirects to. Later queries read only those view-state values. LoadMainData and the
 * export both pass ShopCode and the parsed range to Stat.GetPointCardSaleRankDataList, so the
 * repeater and the spreadsheet come from the same query.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Evvilio.CN.SysMembership.API;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;

using VA.Utils;
using VA.Controls;

using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public class pointcard_salerank_list : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.LinkButton lbnExportToExcel;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.DropDownList ddlDateRule;
        protected VA.Controls.TextBox txtBeginDate;
        protected VA.Controls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Repeater myRepeater;

        Stat statObj = new Stat();  // 统计业务对象

        /// <summary>
        /// 获取查询条件：开始日期
        /// </summary>
        protected string BeginDate
        {
            // Throws if the key was never set. Every branch of the first-request path in Page_Load
            // sets both keys, so postbacks and callbacks can rely on them.
            get { return this.ViewState["BeginDate"].ToString(); }
            set { this.ViewState["BeginDate"] = value; }
        }

        /// <summary>
        /// 获取查询条件：结束日期
        /// </summary>
        protected string EndDate
        {
            get { return this.ViewState["EndDate"].ToString(); }
            set { this.ViewState["EndDate"] = value; }
        }

        #region override

        private void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.IfSearch = true;

                // A plain visit without the issearch flag defaults to the whole previous calendar
                // month. The redirect from btnSearch_Click always adds issearch=1.
                if (Request.QueryString["issearch"] == null)
                {
                    // 默认查询“上月”的记录
                    DateTime m_bDate = DateTime.Today.AddMonths(-1);
                    // First day of last month. AddMonths(-1) handles the year wrap, so a January
                    // visit yields the 1st of December of the prior year.
                    DateTime m_calBDate = new DateTime(m_bDate.Year, m_bDate.Month, 1);
                    // Last day of last month, taken as the day before the 1st of the current
                    // month, so month lengths need no special case. In March this gives the 28th
                    // or 29th of February.
                    DateTime m_calEDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);
                    this.txtBeginDate.Text = BeginDate = m_calBDate.ToString("yyyy-MM-dd");
                    this.txtEndDate.Text = EndDate = m_calEDate.ToString("yyyy-MM-dd");
                }
                else
                {
                    string begindate = Request.QueryString["begindate"];
                    // A missing or invalid begin date falls back to "1900-01-01" in view state
                    // only, leaving the text box as the markup rendered it.
                    if (!string.IsNullOrEmpty(begindate) && DataValidator.IsDateTime(begindate))
                    {
                        txtBeginDate.Text = begindate;
                        BeginDate = begindate;
                    }
                    else
                    {
                        BeginDate = "1900-01-01";
                    }

                    string enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(enddate) && DataValidator.IsDateTime(enddate))
                    {
                        txtEndDate.Text = enddate;
                        EndDate = enddate;
                    }
                    else
                    {
                        // A missing or invalid end date becomes today, written in the same
                        // yyyy-MM-dd shape as the other values.
                        EndDate = DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    }

                    string daterule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(daterule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            // FindByValue returns null for a value not in the list. The resulting
                            // exception is swallowed and the list stays cleared.
                            this.ddlDateRule.Items.FindByValue(daterule).Selected = true;
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                #region 1.验证日期区间
                DateTime bDate = DateTime.Parse(BeginDate);
                // eDate is one day past the chosen end date, so an end of the 31st is passed as
                // the 1st of the next month at midnight.
                DateTime eDate = DateTime.Parse(EndDate).AddDays(1);

                // When SoftLevel is "1", "2" or "3", both bounds are replaced with
                // DateHelper.NULL_DATE, so the chosen range is not passed on.
                if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2" || SoftInfo.SoftLevel == "3")
                {
                    bDate = DateHelper.NULL_DATE;
                    eDate = DateHelper.NULL_DATE;
                }
                #endregion

                #region 2.执行查询
                DataTable queryResult = statObj.GetPointCardSaleRankDataList(ShopCode, bDate, eDate);
                #endregion

                this.BindData(queryResult);

                return true;
            }
            catch (Exception ex)
            {
                // A parse or query failure leaves this message in result, and returning false
                // tells Act to skip rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 执行客户端操作
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging actions re-run the query and return the repeater's HTML as the callback
            // result.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (!LoadMainData())
                    return;

                result = new VA.Utils.Control().RenderControl(this.myRepeater);
            }
            else
            {
                // customArg is expected as "ids$t". Without a '$', indexing [1] throws before the
                // ids check is reached.
                string t = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];

                if (ids.Length == 0)
                {
                    this.Response.Write("ERROR|参数[ids]的长度为0!");
                    this.Response.End();
                }

                string[] array_Param = ids.Split(',');
            }
        }
        #endregion

        #region 页面控件事件

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            #region 1.验证日期区间
            // No SoftLevel check applies here, unlike in LoadMainData. The export always uses the
            // view-state range with the same one-day extension of the end date.
            DateTime bDate = DateTime.Parse(BeginDate);
            DateTime eDate = DateTime.Parse(EndDate).AddDays(1);
            #endregion

            #region 2.执行查询 
            DataTable queryResult = statObj.GetPointCardSaleRankDataList(ShopCode, bDate, eDate);
            #endregion

            #region 3.数据导出Excel
            System.Data.DataTable exportTable = new DataTable();
            exportTable.TableName = "计次卡销售排行";

            // Template columns carry only a name and a caption. Their DataType is never set, so
            // each copied column gets DataColumn's default type.
            List<DataColumn> exportColumns = new List<DataColumn>();
            exportColumns.Add(new DataColumn() { ColumnName = "PointCard_ID", Caption = "计次卡ID" });
            exportColumns.Add(new DataColumn() { ColumnName = "PointCard_Name", Caption = "计次卡名称" });
            exportColumns.Add(new DataColumn() { ColumnName = "TotalCharges", Caption = "销售金额" });

            foreach (DataColumn exportColumn in exportColumns)
            {
                DataColumn dataTableColumn = new DataColumn();
                dataTableColumn.ColumnName = exportColumn.ColumnName;
                dataTableColumn.DataType = exportColumn.DataType;
                dataTableColumn.Caption = exportColumn.Caption;
                exportTable.Columns.Add(dataTableColumn);
            }

            // Copies each row by column name, keeping the query's row order. The query result must
            // contain PointCard_ID, PointCard_Name and TotalCharges, or the indexer throws.
            foreach (DataRow dr in queryResult.Rows)
            {
                DataRow row = exportTable.NewRow();
                foreach (DataColumn dataTableColumn in exportTable.Columns)
                {
                    row[dataTableColumn.ColumnName] = dr[dataTableColumn.ColumnName];
                }
                exportTable.Rows.Add(row);
            }

            List<System.Data.DataTable> dataTables = new List<System.Data.DataTable>();
            dataTables.Add(exportTable);

            VA.Utils.ExcelHelper.ExportToExcel_AspNet(exportTable.TableName, dataTables, "");
            #endregion
        }

        public void btnSearch_Click(object sender, EventArgs e)
        {
            // Search works by redirecting to this same page with the values in the query string,
            // so the first-request path of Page_Load reads them again. Passing true ends the
            // current request.
            string daterule = this.ddlDateRule.SelectedValue;
            string begindatestr = this.txtBeginDate.Text.Trim();
            string enddatestr = this.txtEndDate.Text.Trim();

            string query = "begindate=" + begindatestr + "&enddate=" + enddatestr
                     + "&daterule=" + daterule + "&issearch=1";
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + query, true);
        }

        /// <summary>
        /// 获取数据展现控件
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
        #endregion
    }
}
