/*
 * Shows item rows for the current shop in myRepeater, sorted by AP and filtered by posting date
 * and item category, and can export the same rows to Excel. Page_Load fills the category list
 * first, then, on a first GET, sets the inherited SqlCondition from either a month-to-date default
 * or the query string; it loads no rows. Loading happens in Act, when the base page requests a
 * page: LoadMainData binds the rows and the rendered repeater goes into result. The search button
 * and category changes redirect back with the filters in the URL, so each search starts a new GET.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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


namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class comment_price_myd : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// The repeater the base list page binds and renders.
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                return myRepeater;
            }
        }

        Stat statObj = new Stat();

        /// <summary>
        /// AP descending, then item name ascending. The export reuses it, so the file matches the
        /// on-screen order.
        /// </summary>
        private string orderBy = "AP DESC,Item_Name ASC";

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //载入菜单类别
                LoadChargeItemCategories();

                IfSearch = true;
                // Reset on every first load; the shop clause is always first and date and category
                // clauses are ANDed after it.
                SqlCondition = "Shop_Code='" + ShopCode + "'";

                // issearch is missing on a plain visit, so the default month-to-date range
                // applies.
                if (Request.QueryString["issearch"] == null)
                {
                    DateTime startTime = DateTime.Today;
                    DateTime dateBegin = new DateTime(startTime.Year, startTime.Month, 1);
                    DateTime dateEnd = DateTime.Today;

                    txtBeginDate.Text = dateBegin.ToString("yyyy-MM-dd");
                    txtEndDate.Text = dateEnd.ToString("yyyy-MM-dd");

                    String beginDateStr = dateBegin.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    // The next day's midnight with a strict less-than includes every record of
                    // today.
                    String endDateStr = dateEnd.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

                    SqlCondition += " AND Post_Date>'" + beginDateStr + "' AND Post_Date<'" + endDateStr + "'";
                }
                else
                {
                    //接收查询字段
                    String beginDate = Request.QueryString["begindate"];
                    // If begindate is absent or not a date, no lower bound is added and the
                    // textbox is not filled.
                    if (!string.IsNullOrEmpty(beginDate) && DataValidator.IsDateTime(beginDate))
                    {
                        String beginDateStr = DateTime.Parse(beginDate).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                        IfSearch = true;
                        SqlCondition += " AND Post_Date>'" + beginDateStr + "'";
                        txtBeginDate.Text = beginDate;
                    }
                    String endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate) && DataValidator.IsDateTime(endDate))
                    {
                        DateTime dtEndDate = DateTime.Parse(endDate);
                        // The time part is lost: an end of the 20th at any hour becomes "before
                        // the 21st".
                        String endDateStr = dtEndDate.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                        IfSearch = true;
                        SqlCondition += " AND Post_Date<'" + endDateStr + "'";
                        txtEndDate.Text = endDate;
                    }
                    String dateRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(dateRule))
                    {
                        try
                        {
                            ddlDateRule.ClearSelection();
                            // FindByValue returns null for a value that is not listed; the catch
                            // swallows the exception and the dropdown keeps no selection. The date
                            // rule never reaches SqlCondition.
                            ddlDateRule.Items.FindByValue(dateRule).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                    String theCategory = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                    // The digit check limits the category to a number appended without quotes. An
                    // empty value, the first list item, adds no category clause.
                    if (!string.IsNullOrEmpty(theCategory) && theCategory.All(char.IsDigit))
                    {
                        SqlCondition += " AND Item_Category=" + theCategory;
                        IfSearch = true;
                        try
                        {
                            // The items exist only because LoadChargeItemCategories ran earlier in
                            // this method. An unlisted code still filters but selects nothing.
                            ddlCategory.ClearSelection();
                            ddlCategory.Items.FindByValue(theCategory.ToString()).Selected = true;
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// LoadMainData加载数据
        /// </summary>
        /// <returns></returns>
        private bool LoadMainData()
        {
            try
            {
                DataTable dtbData = statObj.Get_ChargeItem_Price_MYD_DataList(SqlCondition, orderBy);
                BindData(dtbData);
                return true;
            }
            catch (Exception e)
            {
                // The error text replaces result and false makes Act skip rendering, so the caller
                // gets the message instead of rows.
                result = "绑定数据时发生异常：" + e.Message;
                return false;
            }
        }

        protected override void Act(String actName, String customArg, String pageIndex)
        {
            switch (actName)
            {
                // Either paging action reloads and binds the whole filtered table and returns the
                // repeater's markup through result.
                case "PageTo":
                case "CompletePageTo":
                    if (!LoadMainData())
                    {
                        return;
                    }
                    result = new VA.Utils.Control().RenderControl(myRepeater);
                    break;
                default:

                    String ids = customArg.Split('$')[1];
                    String sortStr = customArg.Split('$')[0];
                    if (sortStr.Length == 0)
                    {
                        Response.Write("ERROR|参数[ids]的长度为0!");
                        Response.End();
                        return;
                    }
                    String[] arrs = sortStr.Split(',');

                    break;
            }
        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbnExportToExcel_Click(object sender, System.EventArgs e)
        {
            // SqlCondition is not rebuilt on postbacks, so this export depends on the value
            // SqlCondition holds at click time.
            DataTable dtbData = statObj.Get_ChargeItem_Price_MYD_DataList(SqlCondition, orderBy);

            DataTable exportDt = new DataTable();
            exportDt.TableName = "菜品价格满意度";

            // The eight listed columns fix the export's content, order and captions; other source
            // columns are left out.
            List<DataColumn> headers = new List<DataColumn>() {
                    new DataColumn() { ColumnName = "Item_Code", Caption = "项目代码" },
                    new DataColumn(){ColumnName="Item_Name",Caption="项目名称"},
                    new DataColumn(){ColumnName="A",Caption="满意人次"},
                    new DataColumn(){ColumnName="AP",Caption="满意比例"},
                    new DataColumn(){ColumnName="B",Caption="一般人次"},
                    new DataColumn(){ColumnName="BP",Caption="一般比例"},
                    new DataColumn(){ColumnName="C",Caption="不满意人次"},
                    new DataColumn(){ColumnName="CP",Caption="不满意比例"}
                };
            foreach (var dhc in headers)
            {
                var dc = new DataColumn();
                dc.ColumnName = dhc.ColumnName;
                // Every DataType here is the string default of a new DataColumn.
                dc.DataType = dhc.DataType;
                dc.Caption = dhc.Caption;
                exportDt.Columns.Add(dc);
            }
            foreach (DataRow dcData in dtbData.Rows)
            {
                DataRow newRow = exportDt.NewRow();
                foreach (DataColumn dc in exportDt.Columns)
                {
                    // Values are matched by column name; a listed column missing from the source
                    // makes the indexer throw before export.
                    newRow[dc.ColumnName] = dcData[dc.ColumnName];
                }
                exportDt.Rows.Add(newRow);
            }
            List<DataTable> dtBindExport = new List<DataTable>();
            dtBindExport.Add(exportDt);
            // exportDt goes in as the sole table, and its name is the first argument.
            VA.Utils.ExcelHelper.ExportToExcel_AspNet(exportDt.TableName, dtBindExport, "");
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            //菜品类别
            String theCategory = ddlCategory.SelectedValue;
            //日期类型
            String theDateRule = ddlDateRule.SelectedValue;
            //开始日期
            String dateBegin = txtBeginDate.Text.Trim();
            //结束日期
            String dateEnd = txtEndDate.Text.Trim();

            String querystring = "";

            // issearch=1 routes the next GET through the query-string branch; endResponse true
            // ends this request immediately.
            querystring = "category=" + theCategory + "&begindate=" + dateBegin + "&enddate=" + dateEnd + "&daterule=" + theDateRule + "&issearch=1";
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + querystring, true);
        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking a category triggers a search right away, keeping the current dates and date
            // rule.
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// 菜品类别
        /// </summary>
        public void LoadChargeItemCategories()
        {
            // Blank value, which Page_Load reads as no category filter.
            ddlCategory.Items.Add(new ListItem("项目分类", ""));
            ChargeItemCategoryDict dictObj = new ChargeItemCategoryDict();
            // ToString("d") gives each enum's numeric value, so two item types are excluded by
            // number and categories are sorted by Category_Code.
            DataTable dtbData = dictObj.GetDataList("Item_Type<>'" + ChargeItemType.Meterials.ToString("d") + "' AND Item_Type<>'" + ChargeItemType.Xiaohaopin.ToString("d") + "' ", "Category_Code ASC");

            foreach (DataRow row in dtbData.Rows)
            {
                string code = row["Category_Code"].ToString();
                string name = row["Category_Name"].ToString();
                // The category code becomes the item value; only all-digit codes pass the filter
                // check in Page_Load.
                ddlCategory.Items.Add(new ListItem(name, code));
            }

        }

    }
}
