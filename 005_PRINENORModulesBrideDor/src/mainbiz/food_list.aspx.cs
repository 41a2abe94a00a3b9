/*
 * Lists the current shop's enabled food-type charge items in a paged repeater, with filters taken
 * from the query string. On the first request Page_Load fills the type and category drop-downs,
 * builds SqlCondition from the query parameters and stores the total row count in RdCnt. Later Act
 * calls with "PageTo" or "CompletePageTo" run LoadMainData, which fetches one page with that
 * condition and renders the repeater HTML into result. The search button and both drop-downs do
 * not filter directly: they redirect to this page with the filters in the query string, so every
 * search goes through the first-request path. The Excel export reuses SqlCondition without paging.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.FX.Core;
using VA.FX.Core.Config;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_list : BasePage_EditList_Pager_NoFresh
    {
        /// <summary>
        /// One data-access object shared by the count, page and export queries, so they all run
        /// against the same SqlCondition.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();

        #region Form_Load(Page_Load)
        private void Page_Load(object sender, EventArgs e)
        {
            // Filters are built only on the first request; postbacks and Act calls reuse the
            // SqlCondition set here.
            if (!Page.IsPostBack)
            {
                // The lists must be filled before the query handling below, because those blocks
                // select items in them by value.
                LoadChargeItemCategories();
                LoadChargeItemTypeItems();
                //记录本次访问的URL
                SaveCurrentPageIndex(hfCurrPage);
                IfSearch = false;
                // Base filter: leaves out item codes '00000' and '00001', keeps rows for this shop
                // or for shop code '000', and keeps only the food item type with enabled status,
                // both written as plain decimal digits.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' AND Status='" + ((int)ChargeItemStatus.Enabled).ToString("d") + "'";
                #region Query //处理查询条件
                string keywords_q = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                // Keywords only apply when searchfield is also given; for example
                // keywords=fish&searchfield=1&searchtype=1 appends " AND Item_Name LIKE '%fish%'".
                if (!string.IsNullOrEmpty(keywords_q) && !string.IsNullOrEmpty(searchField))
                {
                    SqlCondition += " AND";
                    this.txtKeyWords.Text = keywords_q;
                    string searchField_ = "";
                    if (!string.IsNullOrEmpty(searchField))
                    {
                        // searchfield "1" searches Item_Name and "2" searches Item_Code; any other
                        // non-empty value throws.
                        if (searchField == "1") { searchField_ = "Item_Name"; }
                        else if (searchField == "2") { searchField_ = "Item_Code"; }
                        else
                        { throw new Exception("未知的searchField:" + searchField_); }
                    }
                    SqlCondition += (" " + searchField_);

                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    // searchtype "1" gives a LIKE match and "2" an exact match; a missing
                    // searchtype falls back to LIKE.
                    if (!string.IsNullOrEmpty(searchType)) 
                    {
                        if (searchType == "1")
                        { SqlCondition += " LIKE '%" + keywords_q + "%'"; }
                        else if (searchType == "2") 
                        { SqlCondition += " ='" + keywords_q + "'"; }
                    }
                    else 
                    { 
                        SqlCondition += " LIKE '%" + keywords_q + "%'"; 
                    }

					//把查询信息恢复到搜索框
					try
					{
						// FindByValue returns null when no item has that value, so the assignment
						// throws and the empty catch leaves the list with nothing selected.
						ddlSearchField.ClearSelection(); 
						ddlSearchField.Items.FindByValue(searchField).Selected = true;
					}
					catch 
					{}

                    IfSearch = true;
                }
                int itemType = context.GetIntFromQueryString("itemtype");
                // -1 is treated as "no item type given", so only other values add a filter.
                if (itemType != -1)
                {
                    // This is ANDed onto the base filter, which already fixes Item_Type to the
                    // food type.
                    SqlCondition += " AND Item_Type=" + itemType;
                    IfSearch = true;
					try
					{
						ddlItemType.ClearSelection(); 
						ddlItemType.Items.FindByValue(itemType.ToString()).Selected = true;
					}
					catch 
					{}
                }
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category))
                {
                    // Single quotes are doubled so the value stays inside the SQL string literal.
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    IfSearch = true;
					try
					{
						ddlCategory.ClearSelection(); 
						ddlCategory.Items.FindByValue(category.ToString()).Selected = true;
					}
					catch 
					{}
                }
                #endregion
                //数据总条数
                RdCnt = chargeItem.GetDataListCnt(SqlCondition);

            }
        }

        #endregion

        #region GetMainData
        /// <summary>
        /// Returns false with the error text in result, so Act stops before rendering the repeater.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                //sqlite数据库无法按数据类型排序，所以常规的[cast(RID as int) ASC]无法跑在SQLite数据库中，只有用分类编码+菜单序号俩排序
                string OrderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "Category_Code ASC,cast(RID as int) ASC" : "Category_Code ASC,RID ASC";
                DataTable dt = chargeItem.GetDataList(currPage, PageSize, SqlCondition, OrderBy);
                BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        #region 本地动作Act

        /// <summary>
        /// Dispatches asynchronous actions from the base page; pageIndex must parse as an int or
        /// int.Parse throws.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            switch (actName)
            {
                case "PageTo":
                case "CompletePageTo":
                    // "CompletePageTo" refreshes RdCnt first, so the pager reflects rows added or
                    // removed since the first request; "PageTo" keeps the old count.
                    if (actName == "CompletePageTo")
                    {
                        RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                    }
                    if (!LoadMainData(int.Parse(pageIndex))) { return; }

                    // result carries the rendered repeater HTML back to the caller.
                    result = new VA.Utils.Control().RenderControl(myRepeater);
                    break;

                default:
                    #region
                    // customArg is expected as "ids$flag"; without a '$' the index [1] throws.
                    string flag = customArg.Split('$')[1];
                    string ids = customArg.Split('$')[0];

                    // 解析ids，判断操作是否允许
                    if (ids.Length == 0)
                    {
                        // An empty id list ends the response with an "ERROR|" line instead of
                        // returning a result.
                        Response.Write("ERROR|参数[ids]的长度为0!");
                        Response.End();
                    }
                    string[] idArray = ids.Split(',');
                    #endregion

                    break;
            }

        }
        #endregion

        #region 导出Excel

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //sqlite数据库无法按数据类型排序，所以常规的[cast(RID as int) ASC]无法跑在SQLite数据库中，只有用分类编码+菜单序号俩排序
            string OrderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
            // Uses the overload without page number and size, with the same SqlCondition as the
            // screen.
            DataTable dtResult = chargeItem.GetDataList( SqlCondition, OrderBy);

            DataTable dtResult2 = new DataTable();
            dtResult2.TableName = "菜谱";
            #region 结果集数据列
            // Selects which source columns go into the sheet and their captions; every name must
            // exist in dtResult or the copy below throws.
            List<DataColumn> columns = new List<DataColumn>()
				{
                new DataColumn(){ColumnName="Item_Code",Caption="代码"}
				,	new DataColumn(){ColumnName="Item_Name",Caption="名称"}
				,	new DataColumn(){ColumnName="Unit",Caption="单位"}
				,	new DataColumn(){ColumnName="Price",Caption="单价"}
				};
            #endregion

            foreach (DataColumn dc in columns)
            {
                DataColumn dcNew = new DataColumn();
                dcNew.ColumnName = dc.ColumnName;
                // These template columns were created without a type, so DataType is the default
                // string and every exported value is stored as text.
                dcNew.DataType = dc.DataType;
                dcNew.Caption = dc.Caption;
                dtResult2.Columns.Add(dcNew);

            }

            foreach (DataRow dr in dtResult.Rows)
            {
                DataRow dataRow = dtResult2.NewRow();
                // Copies only the four chosen columns, by name, from each source row.
                foreach (DataColumn dataColumn in dtResult2.Columns)
                {
                    dataRow[dataColumn.ColumnName] = dr[dataColumn.ColumnName];
                }
                dtResult2.Rows.Add(dataRow);

            }
            List<DataTable> tables = new List<DataTable>();
            tables.Add(dtResult2);
            ExcelHelper.ExportToExcel_AspNet(dtResult2.TableName, tables, "");
        }
        #endregion

        #region 控件事件(btnSearch_Click, ddlItemType_SelectedIndexChanged, ddlCategory_SelectedIndexChanged)

        /// <summary>
        /// Turns the current control values into a query string and redirects with endResponse
        /// true, so the new filters are applied by the first-request path of the next load.
        /// searchType is always "1", so searches from the page are always LIKE matches, and
        /// keywords equal to the tooltip text count as empty.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string itemType = this.ddlItemType.SelectedValue;
            string category = this.ddlCategory.SelectedValue;
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;
            string searchType = "1";
            string qs = "itemtype=" + itemType + "&category=" + category + "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField + "&searchtype=" + searchType;
            // Carries over a page size given on the current URL so it survives the search.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                qs += ("&pagesize=" + Request.QueryString["pagesize"]);
            }
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + qs, true);
        }
        /// <summary>
        /// Changing the item type runs the same redirect as the search button.
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
        /// <summary>
        /// Changing the category runs the same redirect as the search button.
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        #endregion

        #region 定制页面显示

        /// <summary>
        /// The first item has an empty value and stands for "any type"; the others are the
        /// ChargeItemType values with their text.
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            this.ddlItemType.Items.Add(new ListItem("项目类型", ""));

            Array itemtypes = Enum.GetValues(typeof(ChargeItemType));
            ListItem lt;
            // Iterating the enum's values as int relies on its underlying values being ints.
            foreach (int itemtype in itemtypes)
            {
                lt = new ListItem(ChargeItemTypeConverter.Convert_Value_ToText(itemtype.ToString()), itemtype.ToString());
                ddlItemType.Items.Add(lt);
            }
        }
        public void LoadChargeItemCategories()
        {
            this.ddlCategory.Items.Add(new ListItem("分类", ""));
            // Only food-type categories are offered, sorted by category code; the empty first item
            // means no category filter.
            DataTable dt = new ChargeItemCategoryDict().GetDataList("Item_Type='"+((int)ChargeItemType.Food).ToString("d")+"' ", "Category_Code ASC");
            string categoryCode;
            string categoryName;
            foreach (DataRow dr in dt.Rows)
            {
                categoryCode = dr["Category_Code"].ToString();
                categoryName = dr["Category_Name"].ToString();
                this.ddlCategory.Items.Add(new ListItem(categoryName, categoryCode));
            }
        }

        //显示菜品图片
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            // An empty image name falls back to the placeholder image at the same width and
            // height.
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
        }

        //显示星级
        protected string ShowStars(int stars)
        {
            StringBuilder sb = new StringBuilder();
            // One star icon per unit: 3 gives three img tags, and 0 or a negative value gives an
            // empty string.
            for (int i = 0; i < stars; i++)
            {
                sb.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Hands the base page the repeater it pages and renders.
        /// </summary>
        protected override Repeater RpMainData { get { return myRepeater; } }
    }
}
