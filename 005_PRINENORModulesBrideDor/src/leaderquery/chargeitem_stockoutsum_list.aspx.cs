/*
 * Shows one shop's charge-item stock-out totals for a date range and an optional item category,
 * and can export those rows to Excel. On the first GET, Page_Load loads the categories and turns
 * the query string into SqlCondition, or uses the current month when issearch is missing. It also
 * puts the chosen filters back into the controls. Act binds and renders the repeater when a paging
 * action arrives. Searching and changing the category redirect back here with new query-string
 * values, so every filter change goes through Page_Load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Utils;
using System.Data;
using System.Globalization;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public class chargeitem_stockoutsum_list : WebBase.BasePage_EditList_NoFresh
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.LinkButton lbnExportToExcel;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.DropDownList ddlCategory;
        protected System.Web.UI.WebControls.DropDownList ddlDateRule;
        protected PRINENOR.Controls.TextBox txtBeginDate;
        protected PRINENOR.Controls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.Repeater myRepeater;

        /// <summary>
        /// The same instance serves LoadMainData and the export, so both run the stock-out summary
        /// query with an identical SqlCondition.
        /// </summary>
        private Core.Business.Query.Stat statObj = new Core.Business.Query.Stat();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only the first request builds the filter. Postbacks, including the export click, do
            // not pass through this block.
            if (!Page.IsPostBack)
            {
                // The dropdown must be populated before the query string is parsed so that the
                // selected category can be found by value.
                LoadChargeItemCategories();

                IfSearch = true;
                // The shop restriction is always the first clause, and each later filter is
                // appended with AND.
                SqlCondition = "Shop_Code='" + ShopCode + "'";

                DateTime beginDate;
                DateTime endDate;
                string subtype;

                // A request without issearch did not come from the search redirect, so it falls
                // back to the current month and ignores begindate, enddate, category and daterule.
                if (Request.QueryString["issearch"] == null)
                {
                    //默认查询当月的数据
                    beginDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    endDate = DateTime.Today;

                    this.txtBeginDate.Text = beginDate.ToString("yyyy-MM-dd");
                    this.txtEndDate.Text = endDate.ToString("yyyy-MM-dd");
                    string selectBeginDate = beginDate.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    // Today plus one day gives an exclusive upper bound, so on the 20th the
                    // condition ends at Check_Date < the 21st and still includes all of today.
                    string selectEndDate = (endDate.AddDays(1D)).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    // The lower bound is inclusive, so records stamped exactly at 00:00 of the
                    // first day are kept.
                    SqlCondition += " AND Check_Date>='" + selectBeginDate + "' AND Check_Date<'" + selectEndDate + "'";

                    // Returning early skips the remaining parsing, so the default view is never
                    // limited to one category.
                    return;
                }
                //选择开始时间
                subtype = Request.QueryString["begindate"];
                // A begindate that is empty or fails IsDateTime leaves the range open at the start
                // instead of raising an error.
                if (!String.IsNullOrEmpty(subtype) && DataValidator.IsDateTime(subtype))
                {
                    IfSearch = true;
                    // The start date is reformatted to invariant yyyy-MM-dd once it passes
                    // IsDateTime, like the end date, and the bound is inclusive.
                    string beginDateText = DateTime.Parse(subtype).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    SqlCondition += " AND Check_Date>='" + beginDateText + "'";

                    //回传
                    this.txtBeginDate.Text = subtype;
                }
                //选择结束时间
                subtype = Request.QueryString["enddate"];
                if (!String.IsNullOrEmpty(subtype) && DataValidator.IsDateTime(subtype))
                {
                    DateTime dt = DateTime.Parse(subtype);
                    // One day is added so that the end date the user picked counts in full. For
                    // example, an end date of the 10th becomes Check_Date < the 11th.
                    string endDateText = dt.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    IfSearch = true;
                    SqlCondition += " AND Check_Date<'" + endDateText + "'";

                    //回传
                    this.txtEndDate.Text = subtype;
                }
                //时间规则
                subtype = context.GetStringFromQueryString("daterule");
                // daterule only changes which dropdown item is shown as selected, and it never
                // adds to SqlCondition.
                if (!String.IsNullOrEmpty(subtype))
                {
                    try
                    {
                        ddlDateRule.ClearSelection();
                        // An unknown value makes FindByValue return null, and the empty catch
                        // absorbs the exception, which leaves the dropdown with no selection.
                        ddlDateRule.Items.FindByValue(subtype).Selected = true;
                    }
                    catch
                    {
                    }
                }
                //项目分类
                string itemCategory = context.GetStringFromQueryString("category");
                string sitemCategory = PRINENOR.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(itemCategory);
                // The category is used only when it is all digits, because it is appended without
                // quotes. For example, category=7 adds AND Item_Category=7, while 7x or an empty
                // value drops the category filter.
                if (!String.IsNullOrEmpty(sitemCategory) && sitemCategory.All(char.IsDigit))
                {
                    SqlCondition += " AND Item_Category=" + sitemCategory.ToString();
                    IfSearch = true;

                    try
                    {
                        ddlCategory.ClearSelection();
                        // A numeric category that is not in the list also lands in the empty
                        // catch, which leaves nothing selected.
                        ddlCategory.Items.FindByValue(sitemCategory.ToString()).Selected = true;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 加载主数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                // Runs the stock-out summary query with the condition from Page_Load and binds the
                // table through the inherited BindData.
                DataTable dtMainData = statObj.GetChargeItemStockOutSumDataList(SqlCondition);

                BindData(dtMainData);

                return true;
            }
            catch (Exception ex)
            {
                // Errors are reported through result rather than thrown, and false stops Act from
                // rendering the repeater.
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Both paging actions run the whole query again and send back the repeater's rendered
            // HTML in result.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (!LoadMainData()) { return; }

                this.result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string flag = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] idList = ids.Split(',');
            }
        }

        protected void lbnExportToExcel_Click(object sender, System.EventArgs e)
        {
            // The export does not read the grid. It runs the query again with the stored
            // SqlCondition, so it matches the last search.
            DataTable dt = statObj.GetChargeItemStockOutSumDataList(SqlCondition);
            DataTable dtResult = new DataTable();


            dtResult.TableName = "商品出库汇总";

            //constructing columns
            List<DataColumn> columns = new List<DataColumn>()
            {
                new DataColumn{ColumnName="Item_Code",Caption="项目代码"},
                new DataColumn{ColumnName="Item_Name",Caption="项目名称"},
                new DataColumn{ColumnName="Unit",Caption="单位"},
                new DataColumn{ColumnName="TotalQuantity",Caption="出库数量"},
                new DataColumn{ColumnName="TotalAmount",Caption="出库金额"},
            };

            //adding columns
            foreach (DataColumn c in columns)
            {
                // The template columns only supply names and captions. Because DataType is never
                // set on them, each export column keeps DataColumn's default string type.
                DataColumn newColumn = new DataColumn();
                newColumn.ColumnName = c.ColumnName;
                newColumn.DataType = c.DataType;
                newColumn.Caption = c.Caption;
                dtResult.Columns.Add(newColumn);
            }

            //adding rows
            foreach (DataRow row in dt.Rows)
            {
                DataRow newRow = dtResult.NewRow();

                foreach (DataColumn c in dtResult.Columns)
                {
                    // Each source row must contain all five column names, or this indexer throws
                    // while the export is being built.
                    newRow[c.ColumnName] = row[c.ColumnName];
                }

                dtResult.Rows.Add(newRow);
            }

            List<DataTable> dataTables = new List<DataTable>();
            dataTables.Add(dtResult);

            ExcelHelper.ExportToExcel_AspNet(dtResult.TableName, dataTables, "");
        }

        public void btnSearch_Click(object sender, EventArgs e)
        {
            string strItemcategory = ddlCategory.SelectedValue;
            string strDateRule = ddlDateRule.SelectedValue;
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();

            // issearch=1 steers Page_Load onto the filtered path, where the textbox dates are
            // checked with IsDateTime.
            string args = "category=" + strItemcategory + "&begindate=" + begindate + "&enddate=" + enddate
                + "&daterule=" + strDateRule + "&issearch=1";

            // Redirecting with true ends this response, so the new filters take effect only in the
            // next GET.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + args, true);
        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a category performs the same redirect, so the grid refreshes at once with
            // the current date range.
            this.btnSearch_Click(sender, e);
        }

        public void LoadChargeItemCategories()
        {
            // The placeholder carries an empty value, which Page_Load rejects, so selecting it
            // removes the category filter.
            this.ddlCategory.Items.Add(new System.Web.UI.WebControls.ListItem("项目分类", ""));

            Core.Business.Goods.ChargeItemCategoryDict chargeItemCategoryObj
                = new Core.Business.Goods.ChargeItemCategoryDict();

            //除“规格”外的其他项目分类
            DataTable dt = chargeItemCategoryObj.GetDataList("Item_Type<>'"
                + ((int)Core.Enums.ChargeItemType.ServiceItem).ToString("d") + "' ", "Category_Code ASC");

            string categoryCode;
            string categoryName;

            foreach (DataRow dr in dt.Rows)
            {
                categoryCode = dr["Category_Code"].ToString();
                categoryName = dr["Category_Name"].ToString();
                this.ddlCategory.Items.Add(new System.Web.UI.WebControls.ListItem(categoryName, categoryCode));
            }
        }

        protected override Repeater RpMainData
        {
            // Overrides RpMainData so that it returns this page's repeater.
            get { return myRepeater; }
        }
    }
}
