/*
 * Lists consumption quantity and amount per item for the current shop over a Cost_Date range, in a
 * chosen sort order, and exports the same list to Excel. The first Page_Load builds the inherited
 * SqlCondition and stores the sort in OrderBy (ViewState). The date range defaults to the current
 * month up to today, and the sort to Item_Code ascending, unless query values replace them. Act
 * calls LoadMainData on PageTo or CompletePageTo to fetch, sum and render the rows. The export
 * reruns the query with the same condition and order. The search button and both drop-down
 * handlers redirect back with new parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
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
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class material_cost_list : BasePage_EditList_NoFresh
    {
        private Stat statObj = new Stat();

        #region 属性
        /// <summary>
        /// BeginDate, EndDate and ItemCategory read their ViewState entry with ToString, so a
        /// getter throws if that entry was never set.
        /// </summary>
        protected string BeginDate
        {
            get
            {
                return ViewState["BeginDate"].ToString();
            }
            set
            {
                ViewState["BeginDate"] = value;
            }
        }
        protected string EndDate
        {
            get
            {
                return ViewState["EndDate"].ToString();
            }
            set
            {
                ViewState["EndDate"] = value;
            }
        }
        protected string ItemCategory
        {
            get
            {
                return ViewState["ItemCategory"].ToString();
            }
            set
            {
                ViewState["ItemCategory"] = value;
            }
        }
        /// <summary>
        /// Kept in ViewState so LoadMainData and the export on later postbacks sort the same way as
        /// the first load.
        /// </summary>
        protected string OrderBy
        {
            get
            {
                return ViewState["OrderBy"].ToString();
            }
            set
            {
                ViewState["OrderBy"] = value;
            }
        }
        /// <summary>
        /// Stored in ViewState. Convert.ToDecimal gives 0 when the entry is missing.
        /// </summary>
        public decimal TotalAmount
        {
            get
            {
                return Convert.ToDecimal(ViewState["TotalAmount"]);
            }
            set
            {
                ViewState["TotalAmount"] = value;
            }
        }
        #endregion

        #region 页面事件
        private void Page_Load(object sender, EventArgs e)
        {
            //默认的 DDL 控件索引值
            if (!Page.IsPostBack)
            {
                //初始化 下拉列表
                LoadChargeItemCategories();

                //初始化查询条件 默认显示“本月”
                SqlCondition = "Shop_Code='" + ShopCode + "'";
                this.IfSearch = true;
                ItemCategory = string.Empty;
                // Default sort, used when no valid orderby query value replaces it.
                OrderBy = "Item_Code ASC";

                TotalAmount = 0;

                if (Request.QueryString["issearch"] == null)
                {
                    // Default range: the first of the current month to today. For example, on the
                    // 15th the boxes show the 1st and the 15th.
                    DateTime begindate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    DateTime enddate = DateTime.Today;
                    txtBeginDate.Text = begindate.ToString("yyyy-MM-dd");
                    txtEndDate.Text = enddate.ToString("yyyy-MM-dd");

                    string s_begindate = begindate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    string s_enddate = enddate.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // The start uses '>=' so rows at exactly midnight on the first day count. The
                    // end is tomorrow with '<', so all of today is included.
                    SqlCondition += " AND Cost_Date>='" + s_begindate + "' AND Cost_Date<'" + s_enddate + "'";
                }
                else
                {
                    //开始日期
                    string s_begindate = Request.QueryString["begindate"];
                    // Each bound applies only if present and a valid date. Otherwise that side of
                    // the range stays open.
                    if (!string.IsNullOrEmpty(s_begindate) && DataValidator.IsDateTime(s_begindate))
                    {
                        this.IfSearch = true;
                        SqlCondition += " AND Cost_Date>='" + s_begindate + "'";
                        txtBeginDate.Text = s_begindate;
                    }
                    //结束日期
                    string s_enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(s_enddate) && DataValidator.IsDateTime(s_enddate))
                    {
                        DateTime dt_end = DateTime.Parse(s_enddate);
                        // The end day is made inclusive by adding one day and comparing with '<'.
                        // For example, enddate on the 20th becomes Cost_Date < the 21st.
                        string end = dt_end.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        this.IfSearch = true;
                        SqlCondition += " AND Cost_Date<'" + end + "'";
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
                            // An unknown daterule makes FindByValue return null. The exception is
                            // ignored, and the list is left with no selection.
                            this.ddlDateRule.Items.FindByValue(searchRule).Selected = true;
                        }
                        catch { }
                    }
                    //分类
                    string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                    // Only an all-digit category is added, and it goes in unquoted as a number.
                    // Any other value leaves the filter out.
                    if (!string.IsNullOrEmpty(category) && category.All(char.IsDigit))
                    {
                        SqlCondition += " AND Item_Category=" + category.ToString();
                        this.IfSearch = true;
                    }
                    //排序
                    string orderby = context.GetStringFromQueryString("orderby");
                    orderby = SecurityHelper.FiltrateSqlInjectionCharacters(orderby);
                    // The value must equal an existing ddlOrderBy item, so only the list's own
                    // values reach the sort. A '|' is turned into a space; for example, a value
                    // Item_Code|DESC would give Item_Code DESC.
                    if (!string.IsNullOrEmpty(orderby) && this.ddlOrderBy.Items.FindByValue(orderby) != null)
                    {
                        OrderBy = orderby.Replace("|", " ");
                        //下拉列表框
                        try
                        {
                            this.ddlOrderBy.ClearSelection();
                            this.ddlOrderBy.Items.FindByValue(orderby).Selected = true;
                        }
                        catch { }
                    }
                }
				
				// Makes sure OrderBy holds a sort before LoadMainData or the export passes it to
				// the query.
				if(string.IsNullOrEmpty(OrderBy)){
					OrderBy = "Item_Code ASC";
				}
            }
        }

        //绑定数据
        private bool LoadMainData()
        {
            try
            {
                // Uses the condition and sort set on first load; the export uses the same pair.
                DataTable dtbData = statObj.GetMaterialCostDataList(SqlCondition, OrderBy);

                //统计消耗总额
                if (dtbData != null && dtbData.Rows.Count > 0)
                {
                    // Sums the TotalAmount column over every row. With no rows the property keeps
                    // its ViewState value, which is 0 after the first load.
                    TotalAmount = Convert.ToDecimal(dtbData.Compute("SUM(TotalAmount)", ""));
                }

                //进行数据绑定
                BindData(dtbData);

                return true;
            }
            catch (Exception ex)
            {
                // A failure in the query, the sum or the binding becomes a message in result and a
                // false return, so Act skips rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// For PageTo and CompletePageTo, binds the data and returns the rendered repeater HTML in
        /// result. Any other action name goes to the ids branch.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (!LoadMainData())
                {
                    return;
                }
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                // Expects customArg in the form ids$pageinfo. Without a '$' the [1] index throws.
                // An empty ids part writes an ERROR| line and ends the response.
                string pageinfo = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                //拆分实体编码
                string[] str_arr = ids.Split(',');

            }
        }

        #endregion

        #region 导出Excel
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //生成表格
            DataTable dt_main = statObj.GetMaterialCostDataList(SqlCondition, OrderBy);
            // The export table holds only the five listed columns, in this order, with Chinese
            // captions.
            var dt = new DataTable();
            //设置导出的Excel的名称
            dt.TableName = "配料消耗";

            //定义表格样式、字段、标题
            if (dt_main.Columns.Count > 0)
            {
                //列
                var cols = new List<DataColumn>
					{
						new DataColumn() { ColumnName = "Item_Code", Caption = "项目代码" },
						new DataColumn() { ColumnName = "Item_Name", Caption = "项目名称" },
						new DataColumn() { ColumnName = "Unit", Caption = "单位" },
						new DataColumn() { ColumnName = "TotalQuantity", Caption = "消耗数量" },
						new DataColumn() { ColumnName = "TotalAmount", Caption = "消耗金额" }
					};

                foreach (DataColumn dc in cols)
                {
                    // No DataType was set on the template columns, so every export column is
                    // created with the default string type.
                    DataColumn t_dc = new DataColumn();
                    t_dc.ColumnName = dc.ColumnName;
                    t_dc.DataType = dc.DataType;
                    t_dc.Caption = dc.Caption;

                    dt.Columns.Add(t_dc);
                }

                //生成数据行
                foreach (DataRow dr_i in dt_main.Rows)
                {
                    DataRow newrow = dt.NewRow();

                    foreach (DataColumn col in dt.Columns)
                    {
                        // Copies by column name. A listed column missing from the query result
                        // makes the indexer throw.
                        newrow[col.ColumnName] = dr_i[col.ColumnName];
                    }
                    dt.Rows.Add(newrow);
                }
            }

            //设置导出记录集
            List<DataTable> tables = new List<DataTable>();

            tables.Add(dt);

            // Passes the table name, the single-table list and an empty string to
            // ExcelHelper.ExportToExcel_AspNet.
            ExcelHelper.ExportToExcel_AspNet(dt.TableName, tables, "");
        }
        #endregion

        #region 编辑相关
        /// <summary>
        /// Puts the date rule, both dates, the selected sort value and issearch=1 into the URL and
        /// redirects. Page_Load on the next request rebuilds SqlCondition and OrderBy from them.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //操作类型
            string dd = this.ddlDateRule.SelectedValue;

            //获取筛选条件
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();

            //排序
            string orderby = ddlOrderBy.SelectedValue;

            //生成URL参数
            string urlParam = "begindate=" + begindate + "&enddate=" + enddate + "&daterule=" + dd + "&orderby=" + orderby + "&issearch=1";

            //跳转页面
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + urlParam, true);
        }

        #region 下拉菜单
        /// <summary>
        /// A category change reruns the search through the same redirect.
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            //进行数据绑定
            this.btnSearch_Click(sender, e);
        }
        /// <summary>
        /// A sort change redirects with the new orderby value, so the list is reloaded in that
        /// order.
        /// </summary>
        protected void ddlOrderBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            //进行数据绑定
            this.btnSearch_Click(sender, e);
        }
        #endregion

        #endregion

        #region 获取下拉框
        public void LoadChargeItemCategories()
        {
        }
        #endregion

        #region 属性
        /// <summary>
        /// Supplies the base page with the repeater that LoadMainData binds and Act renders.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }

        #endregion
    }
}
