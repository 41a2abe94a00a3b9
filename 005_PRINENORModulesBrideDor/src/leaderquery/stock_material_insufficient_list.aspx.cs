/*
 * Lists stock-warning rows of the current shop from Stat's GetChargeItemStockInsufficientDataList,
 * optionally narrowed to one item category, and exports the same rows to Excel. On the first
 * request, Page_Load fills the category drop-down and builds the inherited SqlCondition from the
 * shop code and an optional numeric category query value. Act loads and renders the repeater
 * through LoadMainData on PageTo or CompletePageTo. The export reruns the query with the same
 * condition and sort. Choosing a category or clicking search redirects back with only the category
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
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
    public partial class chargeitem_stockinsufficient_list : BasePage_EditList_NoFresh
    {
        private Stat statObj = new Stat();

        #region 页面事件
        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                //初始化 下拉列表
                LoadChargeItemCategories();

                //初始化查询条件
                IfSearch = true;
                //强制本店
                SqlCondition = "Stock_Shop_Code='" + ShopCode + "'";

                //项目类型
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // Only an all-digit value is used, because it is appended unquoted as a number. An
                // empty value, which is what the placeholder item sends, adds no category filter,
                // so all categories are listed.
                if (!string.IsNullOrEmpty(category) && category.All(char.IsDigit))
                {
                    SqlCondition += " AND Category_Code=" + category.ToString();
                    this.IfSearch = true;
                    //下拉列表框
                    try
                    {
                        this.ddlCategory.ClearSelection();
                        // The drop-down was filled by LoadChargeItemCategories at the top of this
                        // block. That must happen first, or FindByValue finds nothing, the
                        // exception is swallowed and no item is selected.
                        this.ddlCategory.Items.FindByValue(category.ToString()).Selected = true;
                    }
                    catch { }
                }
            }
        }

        //绑定数据
        private bool LoadMainData()
        {
            try
            {
                // The sort is fixed: by category code, then item name. The export uses the same
                // order.
                DataTable dtbData = statObj.GetChargeItemStockInsufficientDataList(SqlCondition, "Category_Code ASC, Item_Name ASC");

                //进行数据绑定
                BindData(dtbData);

                return true;
            }
            catch (Exception ex)
            {
                // Query or binding failures become a message in result and a false return, so Act
                // returns without rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// For PageTo and CompletePageTo, renders the freshly bound repeater into result. Any other
        /// action name goes to the ids branch.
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
            DataTable dt_main = statObj.GetChargeItemStockInsufficientDataList(SqlCondition, "Category_Code ASC, Item_Name ASC");

            // A new table receives only the five listed columns, with Chinese captions, in this
            // order.
            var dt = new DataTable();
            //设置导出的Excel的名称
            dt.TableName = "库存预警商品";

            //定义表格样式、字段、标题
            if (dt_main.Columns.Count > 0)
            {
                //列
                var cols = new List<DataColumn>
					{
                        new DataColumn() { ColumnName = "Category_Name", Caption = "所属分类" },
                        new DataColumn() { ColumnName = "Item_Code", Caption = "项目代码" },
                        new DataColumn() { ColumnName = "Item_Name", Caption = "项目名称" },
                        new DataColumn() { ColumnName = "Stock_Count", Caption = "当前库存" },
                        new DataColumn() { ColumnName = "Min_Level_Number", Caption = "低位警戒线" }
					};

                foreach (DataColumn dc in cols)
                {
                    // The template columns carry no DataType, so each export column keeps the
                    // default string type.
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
                        // Values are copied by column name. A listed column that is missing from
                        // the query result makes this indexer throw.
                        newrow[col.ColumnName] = dr_i[col.ColumnName];
                    }
                    dt.Rows.Add(newrow);
                }
            }

            //设置导出记录集
            List<DataTable> tables = new List<DataTable>();

            tables.Add(dt);

            // Passes the table name, a one-table list and an empty string to
            // ExcelHelper.ExportToExcel_AspNet.
            ExcelHelper.ExportToExcel_AspNet(dt.TableName, tables, "");
        }
        #endregion

        #region 编辑相关
        /// <summary>
        /// Sends only the category value. Page_Load on this page does not check issearch, so the
        /// filter is rebuilt from category alone. The placeholder's empty value lists every
        /// category.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //项目分类
            string category = ddlCategory.SelectedValue;

            //生成URL参数
            string urlParam = "category=" + category;

            //跳转页面
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + urlParam, true);
        }

        #region 下拉菜单
        /// <summary>
        /// A category change triggers the same redirect as the search button.
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            //进行数据绑定
            this.btnSearch_Click(sender, e);
        }
        #endregion

        #endregion

        #region 获取下拉框
        /// <summary>
        /// 绑定项目分类下拉菜单
        /// </summary>
        public void LoadChargeItemCategories()
        {	
 	        //添加"(请选择)"的显示项
            this.ddlCategory.Items.Add(new ListItem("项目分类", ""));

            // Loads categories whose Item_Type differs from ChargeItemType.Meterials. The enum is
            // cast to int and formatted with "d", so the comparison uses its decimal number.
            ChargeItemCategoryDict dictObj = new ChargeItemCategoryDict();
            DataTable dt_data = dictObj.GetDataList("Item_Type<>'" + ((int)ChargeItemType.Meterials).ToString("d") + "' ", "Category_Code ASC");
	        foreach (DataRow dr in dt_data.Rows)
	        {
                // Each row becomes an item with the name as text and the code as value. That value
                // is the number later sent as the category parameter.
                string code = dr["Category_Code"].ToString();
                string name = dr["Category_Name"].ToString();
                this.ddlCategory.Items.Add(new ListItem(name, code));
	        }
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
