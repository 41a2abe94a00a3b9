/*
 * Lists enabled Food and Product charge items for the current shop or shop '000', and lets staff
 * filter, page and export them. On the first request, Page_Load either redirects to the text-mode
 * list or builds SqlCondition from query-string filters and binds the category repeater. Later Act
 * calls reuse that SqlCondition. They can recount rows, fill myRepeater through LoadMainData and
 * return its rendered HTML in result. The export handler runs the same condition with a RID sort.
 * The search handlers turn the keyword box into a new query string and redirect, so each search
 * starts a fresh first request.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;
using PRINENOR.FX.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core;

namespace PRINENOR.Modules.BrideDor.kc
{
    public partial class chargeitem_list : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Act, LoadMainData and the Excel export all query charge items through this one instance.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();

        private void Page_Load(object sender, EventArgs e)
        {
            // The display-mode check and all filter building run only on the first request;
            // postbacks skip this block and do not rebuild SqlCondition.
            if (!this.Page.IsPostBack)
            {
                // When the configured display mode is "1", the text-mode list page is shown
                // instead. Redirect with true ends the response, so nothing below runs for that
                // request.
                if (this.SystemConfig.BizConfigInfo.ChargeItem_Display_Mode == "1")
                {
                    this.Response.Redirect("chargeitem_text_list.aspx", true);
                    return;
                }
                
                LoadChargeItemCategories();
                LoadChargeItemTypeItems();

                // IfSearch starts false, and each filter below that applies sets it to true.
                this.IfSearch = false;

                // 基本的查询条件
                this.SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND " +
                    "(Shop_Code='" + this.ShopCode + "' OR Shop_Code='000') AND " +
                    "(Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' OR Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "') AND " +
                    "Status='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemStatus.Enabled).ToString("d") + "'";

                // 通过菜谱、名称或者是快捷查询码模糊查询
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                // Keywords are matched anywhere in three columns. For example, keywords=ab adds "
                // AND (Item_Name LIKE '%ab%' OR Input_Code LIKE '%ab%' OR Item_Code LIKE '%ab%')".
                if (!string.IsNullOrEmpty(keywords))
                {
                    string keywordsLiteral = EscapeSqlString(keywords);
                    this.SqlCondition += " AND (Item_Name LIKE '%" + keywordsLiteral + "%' OR " +
                        "Input_Code LIKE '%" + keywordsLiteral + "%' OR " +
                        "Item_Code LIKE '%" + keywordsLiteral + "%')";
                    // The box shows the filtered text, not the quote-doubled literal used in the
                    // SQL.
                    txtKeyWords.Text = keywords;
                    this.IfSearch = true;
                }

                // 通过字母快捷查询
                string letter = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["letter"]);
                // The letter is a prefix match on Input_Code only. For example, letter=c adds "
                // AND Input_Code LIKE 'c%'".
                if (!string.IsNullOrEmpty(letter))
                {
                    this.SqlCondition += " AND Input_Code LIKE '" + EscapeSqlString(letter) + "%'";
                    this.IfSearch = true;
                }

                // 通过类型筛选
                int itemType = context.GetIntFromQueryString("itemtype");
                // -1 is treated as no itemtype given. The value is an int, so it is appended
                // unquoted: itemtype=2 adds " AND Item_Type=2". Because the base condition already
                // limits rows to Food or Product, any other type returns no rows.
                if (itemType != -1)
                {
                    this.SqlCondition += " AND Item_Type=" + itemType;
                    this.IfSearch = true;
                }

                // 通过分类筛选
                string categoryCode = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // The category is an exact match, unlike the LIKE filters above.
                if (!string.IsNullOrEmpty(categoryCode))
                {
                    this.SqlCondition += " AND Category_Code='" + EscapeSqlString(categoryCode) + "'";
                    this.IfSearch = true;
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its SQL string literal, turning
        /// O'Neil into O''Neil. A null input is returned as null.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #region 绑定数据
        /// <summary>
        /// Loads rows for the current SqlCondition, ordered by category and then input code, and
        /// binds them through the base BindData. On any exception, it stores the message in result
        /// and returns false, so Act sends that text instead of rendered HTML.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                string sortDirection = "Category_Code ASC,Input_Code ASC";
                DataTable dataList = this.chargeItem.GetDataList(this.SqlCondition, sortDirection);
                this.BindData(dataList);//绑定数据至控件
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region Act事件
        /// <summary>
        /// Act事件
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Only CompletePageTo recomputes the total row count RdCnt before loading; PageTo
            // skips the count query.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    this.RdCnt = this.chargeItem.GetDataListCnt(this.SqlCondition);
                }
                //加载列表数据
                if (!LoadMainData())
                    return;

                //渲染数据集成的Html
                result = new PRINENOR.Utils.Control().RenderControl(this.myRepeater);
                return;
            }

            // Any other act expects customArg in the form "ids$itemCode", so "3,5$A01" gives ids
            // "3,5" and itemCode "A01". Without a '$', the [1] index throws
            // IndexOutOfRangeException.
            string itemCode = customArg.Split(new char[] { '$' })[1];
            string ids = customArg.Split(new char[] { '$' })[0];

            // An empty ids part writes an "ERROR|" message and ends the response.
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }
        }
        #endregion

        #region 导出至Excel
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            // On SQL2000, RID is cast to int so rows sort numerically, putting 9 before 10.
            string sortDirection = PRINENOR.FX.Core.Config.DBConfig.DBVersion == PRINENOR.FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
            var dt = this.chargeItem.GetDataList(this.SqlCondition, sortDirection);

            // Only code, name, unit and price are exported. The table name is also passed to
            // ExcelHelper as the export name.
            DataTable dtForExport = new DataTable();
            dtForExport.TableName = "菜谱";
            List<DataColumn> columns = new List<DataColumn>();
            columns.Add(new DataColumn() { ColumnName = "Item_Code", Caption = "代码" });
            columns.Add(new DataColumn() { ColumnName = "Item_Name", Caption = "名称" });
            columns.Add(new DataColumn() { ColumnName = "Unit", Caption = "单位" });
            columns.Add(new DataColumn() { ColumnName = "Price", Caption = "单价" });
            // Each copy takes DataType from its template column, and the templates never set one,
            // so it stays the DataColumn default of string. As a result, all four export columns,
            // Price included, hold text.
            foreach (DataColumn dataTableColumn in columns)
            {
                DataColumn column = new DataColumn();
                column.ColumnName = dataTableColumn.ColumnName;
                column.DataType = dataTableColumn.DataType;
                column.Caption = dataTableColumn.Caption;
                dtForExport.Columns.Add(column);
            }
            // Every source row must have all four column names, or the indexer throws
            // ArgumentException.
            foreach (DataRow row in dt.Rows)
            {
                DataRow tableRow = dtForExport.NewRow();
                foreach (DataColumn dtColumn in dtForExport.Columns)
                {
                    tableRow[dtColumn.ColumnName] = row[dtColumn.ColumnName];
                }

                dtForExport.Rows.Add(tableRow);
            }

            List<DataTable> list = new List<DataTable>();
            list.Add(dtForExport);
            PRINENOR.Utils.ExcelHelper.ExportToExcel_AspNet(dtForExport.TableName, list, "");
        }
        #endregion
        #region 查询相关
        /// <summary>
        /// Text equal to the keyword tooltip counts as empty. Only keywords and pagesize go into
        /// the new URL, so letter, itemtype and category values in the current query string are not
        /// carried over. The redirect re-enters Page_Load as a first request, which rebuilds
        /// SqlCondition.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string keywords = txtKeyWords.Text.Trim() == this.keywords_ToolTip ? "" : txtKeyWords.Text.Trim();
            string urlParams = "keywords=" + Server.UrlEncode(keywords);
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                urlParams += "&pagesize=" + Request.QueryString["pagesize"];
            }

            Response.Redirect(Request.CurrentExecutionFilePath + "?" + urlParams, true);
        }

        /// <summary>
        /// Repeats the keyword search redirect; the URL built there carries no item type.
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// Repeats the keyword search redirect; the URL built there carries no category code.
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
        #endregion

        #region 加载零售商品的类型
        public void LoadChargeItemTypeItems()
        {
        }
        #endregion

        #region 加载菜谱的分类
        /// <summary>
        /// Binds every category whose Item_Type is Food or Product to rpFoodCategories in
        /// Category_Code order. The query has no shop or status condition.
        /// </summary>
        public void LoadChargeItemCategories()
        {
            DataTable dt = new ChargeItemCategoryDict().GetDataList(
                "Item_Type='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemType.Food).ToString("d") + "' OR Item_Type='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemType.Product).ToString("d") + "' ", "Category_Code ASC");

            this.rpFoodCategories.DataSource = dt;
            this.rpFoodCategories.DataBind();
        }
        #endregion

        #region 前台页面展示帮助方法

        /// <summary>
        /// Returns an img tag for the named item image, or the placeholder image when the name is
        /// null or empty. Width and height are inserted exactly as given.
        /// </summary>
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
            return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
        }

        /// <summary>
        /// Emits one star icon per point, so 3 gives three img tags, while 0 or a negative value
        /// gives an empty string.
        /// </summary>
        protected string ShowStars(int stars)
        {
            StringBuilder html = new StringBuilder();
            for (int i = 0; i < stars; i++)
            {
                html.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }
            return html.ToString();
        }
        #endregion

        /// <summary>
        /// Hands myRepeater to the base page as the list's main repeater.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
    }
}
