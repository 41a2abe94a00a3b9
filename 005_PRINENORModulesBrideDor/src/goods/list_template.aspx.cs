/*
 * Code-behind for a list page of charge-item dictionary records that filters, pages, exports and
 * changes items. On the first GET, Page_Load picks the shop scope from the range parameter and
 * fills the filter dropdowns. It then turns query-string parameters into the SqlCondition WHERE
 * fragment and counts the matching rows into RdCnt. Later Act calls reuse SqlCondition either to
 * render one page of myRepeater or to delete, enable, disable or globalize the selected ids,
 * reporting back through result. Search controls never filter directly: they encode their values
 * into a query string and redirect, so Page_Load rebuilds the condition, and the Excel export
 * reads the same SqlCondition without paging.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using Evvilio.CN.SysMembership.API;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class list_template : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_Pager_NoFresh
    {
        /// <summary>
        /// Single data-access object shared by Page_Load, LoadMainData, Act and the export handler;
        /// every query they run passes the current SqlCondition to it.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();
        /// <summary>
        /// 列表页面（收银台、PAD前台、PC后台通用）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Only range=1 (compared lowercased) scopes the list to the current shop. Any other
            // value, or none, selects the global dictionary stored under shop code 000, which
            // needs the global-data privilege.
            string range = Request.QueryString["range"];
            if (!string.IsNullOrEmpty(range) && range.ToLower() == "1")
            {
                hfShopCode.Value = this.ShopCode;
            }
            else
            {
                //全局商品/项目
                hfShopCode.Value = "000";
                //检测当前操作人是否拥有管理全局商品/项目字典资料的权限
                if(!Privilege.HasGlobalDataPrivs(this.UserID))
                {
                    // Without the privilege the page writes a plain message and Response.End stops
                    // the request, so nothing below runs.
                    Response.Write("您没有管理全局商品/项目字典的权限！");
                    Response.End();
                }
            }
            // The dropdowns are filled first because the filter blocks below reselect items in
            // them; later Act calls read SqlCondition as it is set here.
            if (!Page.IsPostBack)
            {
                //项目分类
                this.LoadChargeItemCategories();
                //项目类型，分为酒水饮料、小吃水果、菜肴单品、套餐项目、退菜原因等
                this.LoadChargeItemTypeItems();
                //项目状态
                this.LoadChargeItemStatusItems();
                //保存当前页码
                this.SaveCurrentPageIndex(hfCurrPage);
                this.IfSearch = false;
                // Base filter: excludes item codes 00000 and 00001 and limits rows to the shop
                // code chosen above (the current shop or 000). Every later filter is appended with
                // AND.
                this.SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND Shop_Code='" + hfShopCode.Value +"'";
                // Both values pass through SecurityHelper, and the keyword clause is added only
                // when both are non-empty.
                string searchKw = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                if (!string.IsNullOrEmpty(searchKw) && !string.IsNullOrEmpty(searchField))
                {
                    this.SqlCondition += " AND";
                    this.txtKeyWords.Text = searchKw;
                    string fieldStr="";
                    if(!string.IsNullOrEmpty(searchField))
                    {
                        // searchfield 1 searches Item_Name and 2 searches Item_Code; any other
                        // value throws, which aborts the page load.
                        if(searchField=="1")
                        {
                            fieldStr = "Item_Name";
                        }
                        else if (searchField == "2")
                        {
                            fieldStr = "Item_Code";
                        }
                        else
                        {
                            throw new Exception("未知的searchField:" + fieldStr);
                        }
                    }
                    // Example: searchfield=2, searchtype=2, keywords=A01 appends " AND Item_Code
                    // ='A01'", while searchtype 1 or no searchtype gives " AND Item_Code LIKE
                    // '%A01%'"; single quotes in the keyword are doubled.
                    this.SqlCondition += " " + fieldStr;
                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    if (!string.IsNullOrEmpty(searchType))
                    {
                        if (searchType == "1")
                        {
                            this.SqlCondition += " LIKE '%" + searchKw.Replace("'", "''") + "%'";
                        }
                        else if(searchType == "2")
                        {
                            this.SqlCondition += " ='" + searchKw.Replace("'", "''") + "'";
                        }
                    }
                    else
                    {
                        this.SqlCondition += " LIKE '%" + searchKw.Replace("'", "''") + "%'";
                    }
                    // FindByValue returns null when no item has that value, so setting Selected
                    // then throws; the empty catch leaves the dropdown unselected while the filter
                    // still applies.
                    try
                    {
                        this.ddlSearchField.ClearSelection();
                        this.ddlSearchField.Items.FindByValue(searchField).Selected = true;
                    }
                    catch
                    { }
                    this.IfSearch = true;
                }
                //状态
                int Status = this.context.GetIntFromQueryString("status");
                // The code treats -1 as "no status parameter"; any other integer becomes an exact
                // Status filter and marks the list as a search.
                if (Status != -1)
                {
                    this.SqlCondition += " AND Status=" + Status.ToString();
                    this.IfSearch = true;
                    try
                    {
                        this.ddlChargeItemStatus.ClearSelection();
                        this.ddlChargeItemStatus.Items.FindByValue(Status.ToString()).Selected = true;
                    }
                    catch
                    { }
                }
                //商品类型
                int itemType = this.context.GetIntFromQueryString("itemtype");
                // Item type uses the same -1 convention as status.
                if (itemType != -1)
                {
                    this.SqlCondition += " AND Item_Type=" + itemType.ToString();
                    this.IfSearch = true;
                    //保持搜索控件状态
                    try
                    {
                        this.ddlItemType.ClearSelection();
                        this.ddlItemType.Items.FindByValue(itemType.ToString()).Selected = true;
                    }
                    catch
                    { }
                }
                //分类
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category))
                {
                    // Category is compared as a quoted string against Category_Code, with single
                    // quotes doubled; the category dropdown's values are those codes.
                    this.SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    this.IfSearch = true;
                    //保持搜索控件状态
                    try
                    {
                        this.ddlCategory.ClearSelection();
                        this.ddlCategory.Items.FindByValue(category.ToString()).Selected = true;
                    }
                    catch
                    { }
                }
                // Total matching rows for the pager, counted once here; Act recounts only on
                // CompletePageTo.
                this.RdCnt = chargeItem.GetDataListCnt(this.SqlCondition);
            }
        }

        /// <summary>
        /// 加载商品/项目主数据
        /// </summary>
        /// <param name="currPage"></param>
        /// <returns></returns>
        private bool LoadMainData(int currPage)
        {
            try
            {
                // On SQL2000, RID is sorted through a cast to int; otherwise it is sorted as
                // stored. The export handler uses the same expression, so both list rows in the
                // same order.
                string sortExpression =
                    (PRINENOR.FX.Core.Config.DBConfig.DBVersion ==
                    PRINENOR.FX.Core.Config.DBVersion.SQL2000) ? "cast(RID as int) ASC" : "RID ASC";
                // Fetches only page currPage of PageSize rows under SqlCondition, then hands the
                // rows to BindDataAndPager.
                DataTable dtMainData = chargeItem.GetDataList(currPage, this.PageSize, this.SqlCondition, sortExpression);
                this.BindDataAndPager(currPage, dtMainData);
                return true;
            }
            catch (Exception ex)
            {
                // On failure the message goes into result, and false tells Act to stop before
                // rendering the repeater.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Dispatches by actName. Paging actions render the repeater into result, and Del, Enable,
        /// Disable and ConvertToGlobal work on ids taken from customArg.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // CompletePageTo recounts RdCnt first, so the pager reflects rows added or
                    // removed since Page_Load.
                    this.RdCnt = chargeItem.GetDataListCnt(this.SqlCondition);
                }

                // pageIndex must be an integer string; Int32.Parse throws otherwise.
                if (!LoadMainData(Int32.Parse(pageIndex)))
                    return;

                // The bound repeater is rendered to an HTML string and returned through result.
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                //后台选中传入的编号值，其值类似 '1,3,4,5,8'，转到对应编辑页面进行操作
                string customArgTmp = customArg;
                // Only the part before the first '$' is the id list, e.g. '1,3,4$x' gives '1,3,4'.
                customArgTmp = customArgTmp.Split('$')[0];
                if (customArgTmp.Length == 0)
                {
                    // An empty id list writes an ERROR line, and Response.End stops the request
                    // before any action runs.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] idArr = customArgTmp.Split(',');
                //逐个操作
                string SQLStr = string.Empty;
                if (actName == "Del")
                {
                    // Delete accepts exactly one id. The whole argument is parsed as that integer
                    // inside the try, so a non-numeric value is reported as a failed delete.
                    if (idArr.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string retMsg = null;
                        if (!chargeItem.Delete(Int32.Parse(customArgTmp), out retMsg))
                        {
                            result = "删除失败：" + retMsg;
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
                else if (actName == "Enable")
                {
                    // Each id is updated on its own, and a false return and an exception both
                    // count as failures, so one bad id doesn't stop the rest. Example: ids '1,3,4'
                    // with 3 failing reports 3 selected, 2 succeeded, 1 failed.
                    int success = 0, unsuccess = 0;
                    foreach (string id in idArr)
                    {
                        try
                        {
                            // ToString("d") writes the enum's integer value as plain decimal
                            // digits.
                            if (!chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Enabled).ToString("d")))
                            {
                                unsuccess += 1;
                            }
                            else
                            {
                                success += 1;
                            }
                        }
                        catch (System.Exception)
                        {
                            unsuccess += 1;
                        }
                    }
                    result = "操作完毕！共选中 " + idArr.Length.ToString() + " 条记录，更新成功 " + success.ToString() + " 条，失败 " + unsuccess.ToString() + " 条！";
                    return;
                }
                else if (actName == "Disable")
                {
                    // Same per-id counting as Enable, using the Disabled status value.
                    int success = 0, unsuccess = 0;
                    foreach (string id in idArr)
                    {
                        try
                        {
                            if (!chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Disabled).ToString("d")))
                            {
                                unsuccess += 1;
                            }
                            else
                            {
                                success += 1;
                            }
                        }
                        catch (System.Exception)
                        {
                            unsuccess += 1;
                        }
                    }
                    result = "操作完毕！共选中 " + idArr.Length.ToString() + " 条记录，更新成功 " + success.ToString() + " 条，失败 " + unsuccess.ToString() + " 条！";
                    return;
                }
                else if (actName == "ConvertToGlobal")
                {
                    // Converts each id against the current ShopCode, counting successes and
                    // failures as Enable does.
                    int success = 0, unsuccess = 0;
                    string retMsg = null;
                    foreach (string id in idArr)
                    {
                        try
                        {
                            if (!chargeItem.ConvertToGlobal(id, this.ShopCode, out retMsg))
                            {
                                unsuccess += 1;
                            }
                            else
                            {
                                success += 1;
                            }
                        }
                        catch (System.Exception)
                        {
                            unsuccess += 1;
                        }
                    }
                    result = "操作完毕！共选中 " + idArr.Length.ToString() + " 条记录，转换成功 " + success.ToString() + " 条，失败 " + unsuccess.ToString() + " 条！";
                }
            }
        }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbnExportToExcel_Click(object sender, System.EventArgs e)
        {
            string sortExpression =
                    (PRINENOR.FX.Core.Config.DBConfig.DBVersion ==
                    PRINENOR.FX.Core.Config.DBVersion.SQL2000) ? "cast(RID as int) ASC" : "RID ASC";
            // This overload takes no page arguments, so every row matching the current
            // SqlCondition is exported.
            DataTable dtMainData = chargeItem.GetDataList(this.SqlCondition, sortExpression);
            DataTable dt = new DataTable();
            dt.TableName = "商品字典";
            //准备标题行
            List<DataColumn> exportColumns = new List<DataColumn>{
                new DataColumn{ColumnName="Item_Type",Caption="类型"}, 
                new DataColumn{
                    ColumnName="Item_Code",Caption="代码"},
                new DataColumn{ColumnName="Item_Name",Caption="名称"},
                new DataColumn{ColumnName="Unit",Caption="单位"}, 
                new DataColumn{ColumnName="Price",Caption="单价"},
                new DataColumn{ColumnName="Commision_Type",Caption="提成类型"}, 
                new DataColumn{ColumnName="Commision_XS",Caption="提成系数"},
                new DataColumn{ColumnName="Member_Discount",Caption="会员折扣"}, 
                new DataColumn{ColumnName="Create_Date",Caption="创建日期"},
                new DataColumn{ColumnName="Status",Caption="状态"},
            };
            foreach (DataColumn col in exportColumns)
            {
                DataColumn column = new DataColumn();
                column.ColumnName = col.ColumnName;
                column.DataType = col.DataType;
                column.Caption = col.Caption;
                dt.Columns.Add(column);
            }
            //导入记录
            foreach (DataRow row in dtMainData.Rows)
            {
                DataRow newRow = dt.NewRow();
                foreach (DataColumn col in dt.Columns)
                {
                    // Each of these column names must exist in the source rows, or the indexer
                    // throws. The raw value is copied first and, for the three coded columns,
                    // replaced by the converter's display text.
                    newRow[col.ColumnName] = row[col.ColumnName];
                    if (col.ColumnName == "Item_Type")
                    {
                        newRow[col.ColumnName] = ChargeItemTypeConverter.Convert_Value_ToText(row[col.ColumnName].ToString());
                    }
                    else if (col.ColumnName == "Commision_Type")
                    {
                        newRow[col.ColumnName] = ChargeItemCommisionTypeConverter.Convert_Value_ToText(row[col.ColumnName].ToString());
                    }
                    else if (col.ColumnName == "Status")
                    {
                        newRow[col.ColumnName] = ChargeItemStatusConverter.Convert_Value_ToText(row[col.ColumnName].ToString());
                    }
                }
                dt.Rows.Add(newRow);
            }
            List<DataTable> dataTables = new List<DataTable>();
            dataTables.Add(dt);
            // Passes the table name and a one-table list to ExcelHelper.
            ExcelHelper.ExportToExcel_AspNet(dt.TableName, dataTables, "");
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            // A keyword equal to the watermark tooltip text counts as empty.
            string keywords_WaterMark = this.keywords_ToolTip;
            #region 设置URL
            //项目类型
            string pItemType = this.ddlItemType.SelectedValue;
            //分类
            string pCategory = this.ddlCategory.SelectedValue;
            //关键词
            string pKeyWords = this.txtKeyWords.Text.Trim() == keywords_WaterMark ? "" : this.txtKeyWords.Text.Trim();
            //字段搜索类型
            string pSearchField = this.ddlSearchField.SelectedValue;
            //搜索类型
            string pSearchType = "1";
            //状态
            string pStatus = this.ddlChargeItemStatus.SelectedValue;
            // searchtype is always 1, so searches from this form use LIKE. Only keywords (and
            // range below) are URL-encoded; the other values come straight from the dropdowns.
            string parameters = "itemtype=" + pItemType + "&category=" + pCategory + "&keywords=" + Server.UrlEncode(pKeyWords) + "&searchfield=" + pSearchField + "&searchtype=" + pSearchType + "&status=" + pStatus;
            //pagesize
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // pagesize and range are carried over from the current URL, so the redirect keeps
                // the page size and shop scope.
                parameters += "&pagesize=" + Request.QueryString["pagesize"];
            }
            if (!string.IsNullOrEmpty(Request.QueryString["range"]))
            {
                parameters += "&range=" + Server.UrlEncode(Request.QueryString["range"]);
            }
            #endregion

            // Redirecting to the same page turns the search into a fresh GET, where Page_Load
            // rebuilds SqlCondition from these parameters; true ends the current response.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + parameters,true);
        }

        /// <summary>
        /// 加载商品/项目状态
        /// </summary>
        public void LoadChargeItemStatusItems()
        {
            // The leading item has an empty value and is the "no filter" choice. The item values
            // after it are the enum's integers as strings, matching what Page_Load passes to
            // FindByValue.
            ddlChargeItemStatus.Items.Add(new ListItem("项目状态", ""));
            Array itemValues = Enum.GetValues(typeof(ChargeItemStatus));
            foreach (int item in itemValues)
            {
                ListItem li = new ListItem();
                li.Text = ChargeItemStatusConverter.Convert_Value_ToText(item.ToString());
                li.Value = item.ToString();
                ddlChargeItemStatus.Items.Add(li);
            }
        }

        /// <summary>
        /// 加载项目类型
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            // Same layout as the status list: an empty placeholder, then one item per
            // ChargeItemType integer.
            ddlItemType.Items.Add(new ListItem("项目类型", ""));
            Array itemValues = Enum.GetValues(typeof(ChargeItemType));
            foreach (int item in itemValues)
            {
                ListItem li = new ListItem();
                li.Text = ChargeItemTypeConverter.Convert_Value_ToText(item.ToString());
                li.Value = item.ToString();
                ddlItemType.Items.Add(li);
            }
        }

        /// <summary>
        /// 加载商品分类
        /// </summary>
        public void LoadChargeItemCategories()
        {
            ddlCategory.Items.Add(new ListItem("项目分类", ""));
            DataTable dt = new ChargeItemCategoryDict().GetDataList("", "Category_Code ASC");
            foreach (DataRow row in dt.Rows)
            {
                string text = row["Category_Code"].ToString();
                string val = row["Category_Name"].ToString();
                // The ListItem constructor takes display text then value, so this shows
                // Category_Name and stores Category_Code, the value Page_Load matches against
                // Category_Code.
                ddlCategory.Items.Add(new ListItem(val, text));
            }
        }


        /// <summary>
        /// Each filter dropdown change reruns the search redirect with all current control values.
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlChargeItemStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// Gives the base page class myRepeater as its main data repeater.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
}
}
