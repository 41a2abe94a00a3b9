/*
 * Paged list of food items for one shop scope, with filtering, bulk actions and export. Page_Load
 * runs on every request and picks the scope from range: "1" uses the current shop code, and
 * anything else uses "000" and requires the global-data privilege. On the first load it fills the
 * filter dropdowns and builds SqlCondition from the query string. btnSearch_Click and the dropdown
 * handlers write that query string and redirect, so filter state always travels through the URL.
 * Act serves paging callbacks through LoadMainData and applies delete, enable, disable or
 * convert-to-global actions to the selected ids. lbnExportToExcel_Click turns every matching row
 * into a display-text table for export.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.Charge;
using PRINENOR.Modules.BrideDor.Core.Enums;

using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Model;

using Evvilio.CN.SysMembership.API;
using PRINENOR.FX.Core.Config;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_editlist : BasePage_EditList_Pager_NoFresh
    {
        #region Page_Load


        /// <summary>
        /// The scope and privilege check sits outside the IsPostBack test, so it runs on postbacks
        /// and callbacks as well.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            string range = Request.QueryString["range"];
            // Only the value "1", compared case-insensitively, widens the scope to the current
            // shop.
            if (!string.IsNullOrEmpty(range) && range.ToLower()=="1")//同时管理自定义+全局数据
            {
                // hfShopCode holds the scope; the SqlCondition built below reads it.
                this.hfShopCode.Value = this.ShopCode;
            }
            else//管理全局数据（此时当前店铺的编码必须为000）
            {
                // "000" is the scope that requires Privilege.HasGlobalDataPrivs.
                this.hfShopCode.Value = "000";
                
                //需要相应权限（全局数据管理权限）
                if (!Privilege.HasGlobalDataPrivs(UserID))
                {
                    // Without the privilege the request ends with a message, before any data is
                    // loaded.
                    Response.Write("您没有管理全局商品/服务项目字典的权限！");
                    Response.End();
                    return;
                }
            }


            //首次加载，加载项目类型、项目状态、项目分类等数据条件
            if (!Page.IsPostBack)
            {
                // The dropdowns are filled only on the first request, before the query-string
                // values are selected in them.
                LoadChargeItemCategories();
                LoadChargeItemTypeItems();
                LoadChargeItemStatusItems();

                //保存当前页码
                base.SaveCurrentPageIndex(hfCurrPage);

                //【1】载入检索条件
                this.IfSearch = false;
                // The base condition excludes item codes 00000 and 00001 and restricts rows to the
                // scope's Shop_Code and the food item type; every filter below is ANDed onto it.
                this.SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND Shop_Code='" + this.hfShopCode.Value + "' AND Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "'";

                // Both values pass through SecurityHelper before any concatenation into
                // SqlCondition.
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                 
                // A keyword filter needs both a keyword and a field; if either is missing, the
                // keyword is ignored.
                if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(searchField))
                {
                    // The clause is built in three steps: " AND" here, the column name at the
                    // field step, then the operator and the value.
                    base.SqlCondition += " AND";
                    this.txtKeyWords.Text = keywords;

                    string searchFieldName = "";

                    if (!string.IsNullOrEmpty(searchField))
                    {
                        // "1" maps to Item_Name and "2" to Item_Code. Any other value throws, and
                        // nothing in Page_Load catches that exception.
                        if (searchField == "1") searchFieldName = "Item_Name";     //Item_Name:项目名称
                        else if (searchField == "2") searchFieldName = "Item_Code";//Item_Code:项目编码
                        else throw new Exception("未知的searchField:" + searchField);
                    }

                    base.SqlCondition += " " + searchFieldName;

                    //默认是模糊匹配
                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    // For example, keywords=rice with searchfield=1 and searchtype=1 gives " AND
                    // Item_Name LIKE '%rice%'", while searchtype=2 gives " AND Item_Name ='rice'".
                    // An empty searchtype falls back to LIKE.
                    if (!string.IsNullOrEmpty(searchType))
                    {
                        if (searchType == "1") base.SqlCondition += " LIKE '%" + keywords + "%'";
                        else if (searchType == "2") base.SqlCondition += " ='" + keywords + "'";
                    }
                    else
                        base.SqlCondition += " LIKE '%" + keywords + "%'";

                    // FindByValue returns null for a value not in the list; the empty catch
                    // swallows the resulting exception, so the dropdown simply stays unselected.
                    try
                    {
                        this.ddlSearchField.ClearSelection();
                        this.ddlSearchField.Items.FindByValue(searchField).Selected = true;
                    }
                    catch { }

                    base.IfSearch = true;
                }

                //状态
                int itemStatus = context.GetIntFromQueryString("status");
                // -1 is treated as "no status filter"; any other number is appended unquoted.
                if (itemStatus != -1)
                {
                    base.SqlCondition += " AND Status=" + itemStatus;
                    base.IfSearch = true;
                    try
                    {
                        this.ddlChargeItemStatus.ClearSelection();
                        this.ddlChargeItemStatus.Items.FindByValue(itemStatus.ToString()).Selected = true;
                    }
                    catch { }
                }

                //项目类型
                int itemType = context.GetIntFromQueryString("itemtype");
                // This type filter is ANDed with the fixed food-type condition, not substituted
                // for it.
                if (itemType != -1)
                {
                    base.SqlCondition += " AND Item_Type=" + itemType;
                    base.IfSearch = true;
                    try
                    {
                        this.ddlItemType.ClearSelection();
                        this.ddlItemType.Items.FindByValue(itemType.ToString()).Selected = true;
                    }
                    catch { }
                }

                //项目分类
                string categoryCode = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // The category code is filtered and then has its single quotes doubled before
                // being placed inside quotes.
                if (!string.IsNullOrEmpty(categoryCode))
                {
                    base.SqlCondition += " AND Category_Code='" + categoryCode.Replace("'", "''") + "'";
                    base.IfSearch = true;
                    try
                    {
                        this.ddlCategory.ClearSelection();
                        this.ddlCategory.Items.FindByValue(categoryCode.ToString()).Selected = true;
                    }
                    catch { }
                }

                //【2】获取总记录数
                base.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition);
            }
        }
        #endregion

        #region Act方法
        /// <summary>
        /// 
        /// </summary>
        /// <param name="actName">当前操作的类型（由js函数transfer的参数以及后台的处理情况而定）</param>
        /// <param name="customArg">选中记录的id（以逗号分隔）与页大小，二者以$分隔</param>
        /// <param name="pageIndex">操作成功后要跳转的页码，它由客户端的hfNewPageIndex提供，当操作成功后（要处理客户端的回调），pageindex不为0，为0表示操作不成功</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Same paging contract as the category list. pageIndex must parse as an int, or
            // int.Parse throws.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo") base.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition);

                // A false return means result already holds the error text, so rendering is
                // skipped.
                if (LoadMainData(int.Parse(pageIndex)) == false)
                    return;

                result = new PRINENOR.Utils.Control().RenderControl(this.myRepeater);
            }
            else
            {
                // customArg is "ids$pageSize", as on the category list; a missing '$' throws.
                string pageSize = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] arrids = ids.Split(',');

                // Only one id may be deleted at a time.
                if (actName == "Del")
                {
                    if (arrids.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string feedback = null;
                        // The id is converted with Convert.ToInt32, so a non-numeric id throws and
                        // is reported through the catch below as a failed deletion.
                        if (chargeItem.Delete(Convert.ToInt32(ids), out feedback) == false)
                        {
                            result = "删除失败：" + feedback;
                        }
                        else                        
                        {
                            result = "删除成功！";
                        }
                    }
                    catch (Exception ex)
                    {
                        result = "删除失败：" + ex.Message;
                    }
                }
                // Ids are enabled one at a time; an exception counts as a failure and the loop
                // continues.
                if (actName == "Enable")
                {
                    int successfulCnt = 0;
                    int failCnt = 0;
                    foreach (string id in arrids)
                    {
                        try
                        {
                            if (chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Enabled).ToString("d")) == false)
                            {
                                failCnt += 1;
                            }
                            else
                            {
                                successfulCnt += 1;
                            }
                        }
                        catch (Exception) { failCnt += 1; }
                    }
                    result = "操作完毕！共选中 " + arrids.Length + " 条记录，更新成功 " + successfulCnt + " 条，失败 " + failCnt + " 条！";
                }
                // Same counting as Enable, but the status is set to Disabled.
                if (actName == "Disable")
                {
                    int successfulCnt = 0;
                    int failCnt = 0;
                    foreach (string id in arrids)
                    {
                        try
                        {
                            if (chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Disabled).ToString("d")) == false)
                            {
                                failCnt += 1;
                            }
                            else
                            {
                                successfulCnt += 1;
                            }
                        }
                        catch (Exception) { failCnt += 1; }
                    }
                    result = "操作完毕！共选中 " + arrids.Length + " 条记录，更新成功 " + successfulCnt + " 条，失败 " + failCnt + " 条！";
                }
                // Each id is converted using the current ShopCode. feedback is overwritten on each
                // pass and is not added to result; only the counts are reported.
                if (actName == "ConvertToGlobal")
                {
                    int successfulCnt = 0;
                    int failCnt = 0;
                    string feedback = null;
                    foreach (string id in arrids)
                    {
                        try
                        {
                            if (chargeItem.ConvertToGlobal(id, this.ShopCode, out feedback) == false)
                            {
                                failCnt += 1;
                            }
                            else
                            {
                                successfulCnt += 1;
                            }
                        }
                        catch (Exception) { failCnt += 1; }
                    }
                    result = "操作完毕！共选中 " + arrids.Length + " 条记录，转换成功 " + successfulCnt + " 条，失败 " + failCnt + " 条！";
                }
            }
        }
        #endregion

        #region LoadMainData
        /// <summary>
        /// Loads one page of rows for currPage, using the page size provided by the base class, and
        /// binds it together with the pager. An exception becomes result text and a false return.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                //按分类与顺序升序排列（分类相同时，则按照创建时间排序）
                string orderSql = DBConfig.DBVersion == DBVersion.SQL2000 ? "Category_Code ASC,cast(RID as int) ASC" : "Category_Code ASC,RID ASC";
                // The sort is by category, then RID. On SQL Server 2000, RID is cast to int so
                // that it sorts numerically, with 9 before 10.
                DataTable dt = chargeItem.GetDataList(currPage, PageSize, base.SqlCondition, orderSql);
                // Binds the rows and updates the pager for the same page index.
                base.BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion


        /// <summary>
        /// The single item business object used for counts, lists, deletes, status changes and
        /// conversions.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();

        #region lbnExport_Click
        /// <summary>
        /// Exports every row that matches the current SqlCondition, not only the visible page,
        /// ordered by RID.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //按创建顺序升序排列
            string orderSql = DBConfig.DBVersion == DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
            // The same condition the list uses, so the export follows the active filters.
            DataTable dt = chargeItem.GetDataList(base.SqlCondition, orderSql);

            // The export is built in a separate table so that coded columns can hold display text.
            DataTable tableNew = new DataTable();//创建并插入的新的表
            tableNew.TableName = "菜品字典";

            //① 构造列
            List<DataColumn> columnList = new List<DataColumn> 
            {
                new DataColumn{ ColumnName = "Item_Type"  ,Caption = "类型"},
                new DataColumn{ ColumnName = "Item_Code",Caption = "代码"},
                new DataColumn{ ColumnName = "Item_Name" ,Caption = "名称"},
                new DataColumn{ ColumnName = "Unit" ,Caption = "单位"},
                new DataColumn{ ColumnName = "Price" ,Caption = "单价"},
                new DataColumn{ ColumnName = "Commision_Type" ,Caption = "提成类型"},
                new DataColumn{ ColumnName = "Commision_XS" ,Caption = "提成系数"},
                new DataColumn{ ColumnName = "Member_Discount" ,Caption = "会员折扣"},
                new DataColumn{ ColumnName = "Create_Date" ,Caption = "创建日期"},
                new DataColumn{ ColumnName = "Status" ,Caption = "状态"}
            };

            // The template columns never set DataType, so each copy carries the default string
            // type and every exported value is stored as text.
            foreach (DataColumn columnItem in columnList)
            {
                //列
                DataColumn column = new DataColumn();
                column.ColumnName = columnItem.ColumnName;
                column.DataType = columnItem.DataType;
                column.Caption = columnItem.Caption;

                //新增列
                tableNew.Columns.Add(column);
            }

            //② 构造行数据
            foreach (DataRow rOld in dt.Rows)
            {
                // Each column first copies the raw value, then the three coded columns are
                // overwritten with display text.
                DataRow rNew = tableNew.NewRow();
                foreach (DataColumn column in tableNew.Columns)
                {
                    // Every listed column name must exist in the source rows; indexing a missing
                    // name throws.
                    rNew[column.ColumnName] = rOld[column.ColumnName];

                    //项目类型
                    if (column.ColumnName == "Item_Type")
                    {
                        // The stored type code is replaced by its display label.
                        rNew[column.ColumnName] = ChargeItemTypeConverter.Convert_Value_ToText(rOld[column.ColumnName].ToString());
                    }
                    //提成单位
                    else if (column.ColumnName == "Commision_Type")
                    {
                        // The commission-type code is replaced by its display label.
                        rNew[column.ColumnName] = ChargeItemCommisionTypeConverter.Convert_Value_ToText(rOld[column.ColumnName].ToString());
                    }
                    //状态
                    else if (column.ColumnName == "Status")
                    {
                        // The status code is replaced by its display label.
                        rNew[column.ColumnName] = ChargeItemStatusConverter.Convert_Value_ToText(rOld[column.ColumnName].ToString());
                    }
                }

                tableNew.Rows.Add(rNew);
            }

            //③ 导出
            List<DataTable> tables = new List<DataTable>();
            // The helper receives a list of tables; only one table is exported, and its TableName
            // is also passed as the first argument.
            tables.Add(tableNew);
            ExcelHelper.ExportToExcel_AspNet(tableNew.TableName, tables, "");
        }
        #endregion


        #region btnSearch_Click 查询按钮事件
        /// <summary>
        /// Collects the filter controls into a query string and redirects to the same page, so
        /// Page_Load rebuilds SqlCondition on a fresh request. A keyword equal to the tooltip text
        /// counts as empty, and searchtype is always "1", which means a LIKE match.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //项目类型
            string itemType = ddlItemType.SelectedValue;

            //项目分类
            string itemCategory = ddlCategory.SelectedValue;

            //关键字
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();

            //检索字段（目前支持：项目名称，项目编码）
            string searchField = ddlSearchField.SelectedValue;

            //1=》模糊匹配    2=》精确匹配
            string searchType = "1";
            string itemStatus = ddlChargeItemStatus.SelectedValue;

            // An example result is
            // "itemtype=&category=C01&keywords=rice&searchfield=1&searchtype=1&status=". Empty
            // values here are skipped by Page_Load's checks.
            string qs = "itemtype=" + itemType + "&category=" + itemCategory + "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField + "&searchtype=" + searchType + "&status=" + itemStatus;
            // pagesize and range are carried over so that the page size and the data scope survive
            // the redirect.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"])) qs+="&pagesize="+Request.QueryString["pagesize"];
            if (!string.IsNullOrEmpty(Request.QueryString["range"])) qs += "&range=" + Server.UrlEncode(Request.QueryString["range"]);
            // Passing true ends the current request after the redirect.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + qs,true);
        }
        #endregion


        #region ddlItemType_SelectedIndexChanged
        /// <summary>
        /// 项目类型[初始化时不触发该事件]
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A type change reruns the search immediately.
            btnSearch_Click(sender, e);
        }
        #endregion

        #region  ddlCategory_SelectedIndexChanged
        /// <summary>
        /// 项目分类[初始化时不触发该事件]
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A category change reruns the search immediately.
            btnSearch_Click(sender, e);
        }
        #endregion

        #region ddlChargeItemStatus_SelectedIndexChanged
        /// <summary>
        /// 项目状态[初始化时不触发该事件]
        /// </summary>
        protected void ddlChargeItemStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A status change reruns the search immediately.
            btnSearch_Click(sender, e);
        }
        #endregion


        #region LoadChargeItemStatusItems
        /// <summary>
        /// 项目状态
        /// </summary>
        public void LoadChargeItemStatusItems()
        {
            //初始值
            this.ddlChargeItemStatus.Items.Add(new ListItem("状态", ""));

            //菜品服务状态 chargeItemStatus
            Array arrChargeItemStatus = Enum.GetValues(typeof(ChargeItemStatus));
            // Every ChargeItemStatus value becomes an option, with the converter's label as text
            // and the numeric value as the option value. That value is what Page_Load later
            // matches with FindByValue.
            ListItem litChargeItemStatus;
            foreach (int itemStatus in arrChargeItemStatus)
            {
                litChargeItemStatus = new ListItem(ChargeItemStatusConverter.Convert_Value_ToText(itemStatus.ToString()), itemStatus.ToString());
                this.ddlChargeItemStatus.Items.Add(litChargeItemStatus);
            }
        }
        #endregion

        #region LoadChargeItemTypeItems
        /// <summary>
        /// 初始化项目类型
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            //初始值
            this.ddlItemType.Items.Add(new ListItem("项目类型", ""));
            
            //项目类型 chargeItemType
            Array arrChargeItemType = Enum.GetValues(typeof(ChargeItemType));
            
            ListItem litChargeItemType;
            // The same pattern for ChargeItemType: the label comes from the converter and the
            // value is the numeric code as text.
            foreach (int itemType in arrChargeItemType)
            {
                litChargeItemType = new ListItem(ChargeItemTypeConverter.Convert_Value_ToText(itemType.ToString()), itemType.ToString());
                this.ddlItemType.Items.Add(litChargeItemType);
            }
        }
        #endregion

        #region LoadChargeItemCategories
        /// <summary>
        /// 初始化项目分类
        /// </summary>
        public void LoadChargeItemCategories()
        {
            // Only categories of the food item type are offered, ordered by code, after an empty
            // "all" option.
            ChargeItemCategoryDict category = new ChargeItemCategoryDict();

            //初始值
            this.ddlCategory.Items.Add(new ListItem("分类", ""));

            //菜品分类
            DataTable dt = category.GetDataList("Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' "
                                                            + " ", 
                                                            "Category_Code ASC");

            string value = null;
            string text = null;

            // The option value is Category_Code, which the category query-string filter matches.
            foreach (DataRow dr in dt.Rows)
            {
                value = dr["Category_Code"].ToString();
                text = dr["Category_Name"].ToString();

                this.ddlCategory.Items.Add(new ListItem(text, value));
            }
        }
        #endregion

        /// <summary>
        /// 显示商品图片
        /// </summary>
        /// <param name="itemImage"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <returns></returns>
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            //未上传图片时显示默认图片
            if (!string.IsNullOrEmpty(itemImage)) return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            else return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
        }

        /// <summary>
        /// Emits one star image per unit, so 3 gives three images and zero or a negative count
        /// gives an empty string.
        /// </summary>
        protected string ShowStars(int stars)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < stars; i++)
            {
                sb.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }

            return sb.ToString();
        }

        #region  重写虚属性
        /// <summary>
        /// Gives the base class the repeater to bind and render.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
        #endregion
    }
}
