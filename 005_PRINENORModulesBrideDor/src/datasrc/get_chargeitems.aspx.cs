/*
 * Serves a paged, filterable list of charge items for the current shop, and also answers
 * plain-text requests selected by the act query parameter. When act is present, Page_Load runs Add
 * (turns posted item codes into sell-out records) or GetAll (returns the matching item codes
 * joined by commas), writes a short text reply and ends the response. Without act, the first GET
 * fills the drop-downs, builds SqlCondition from the query-string filters and stores the record
 * count. Paging and batch actions come through the overridden Act, which reloads one page via
 * LoadMainData or deletes, enables or disables the selected ids. The search controls never filter
 * in place: they redirect with the filters in the query string, so Page_Load is where filters
 * become SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq.Expressions;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;


namespace PRINENOR.Modules.BrideDor.datasrc
{
    public partial class get_chargeitems : BasePage_EditList_Pager_NoFresh
    {
        #region 临时C.P.#############
        /// <summary>
        /// Shared data-access object for the charge item dictionary; Page_Load, LoadMainData, Act,
        /// the export and GetAll all query through it.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();
        #endregion
        #region 页面载入
        /// <summary>
        /// A request with an act parameter is answered as plain text and ends here; only requests
        /// without it go on to build the list page.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            string str_act = Request.QueryString["act"];
            // act is lowered before matching, so "Add" and "ADD" both reach the add case.
            if (!string.IsNullOrEmpty(str_act)) {
                str_act = str_act.ToLower();
                bool ifDone = false;
                string errorInfo = null;
                switch (str_act) {
                    case "add":
                        ifDone = Add(out errorInfo);
                        break;
                    case "get":
                        string data = null;
                        ifDone = GetAll(out data, out errorInfo);
                        if (ifDone) {
                            // On success the get case writes the code list instead of "ok", so it
                            // returns before the shared ok/error reply below.
                            Response.Write(data);
                            Response.End();
                            return;
                        }
                        break;
                }
                if (ifDone) {
                    ResponseOk(); return;
                }
                else {
                    // Reaching here with no errorInfo means act matched no case, e.g. act=foo
                    // produces the unknown-parameter message.
                    if (string.IsNullOrEmpty(errorInfo))              //未知的操作类型
                    {
                        errorInfo = "未知的参数值：act=" + str_act;
                    }
                    ResponseError(errorInfo); return;
                }
            }

            // Filters are rebuilt only on the first GET; postbacks skip this block.
            if (!Page.IsPostBack) {
                //#####################################################
                //加载查询条件
                LoadChargeItemCategories();
                // The drop-downs are filled before the filters are read, so the FindByValue calls
                // below can select the entry that matches the query string.
                LoadChargeItemTypeItems();
                //#####################################################
                this.SaveCurrentPageIndex(hfCurrPage);
                this.IfSearch = false;
                // Base condition: codes 00000 and 00001 are excluded, and only rows of shop 000
                // plus the current shop are listed; every filter below is appended with AND.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='000' OR Shop_Code='" + ShopCode + "')";
                //S: 查询
                //处理未通过查询按钮的查询文本框
                string keyString = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                // A keyword clause needs both keywords and searchfield; if either is missing, no
                // keyword clause is added.
                if (!string.IsNullOrEmpty(keyString) && !string.IsNullOrEmpty(searchField)) {
                    SqlCondition += " AND";
                    txtKeyWords.Text = keyString;
                    string searchDbField = ""; //数据库字段
                    if (!string.IsNullOrEmpty(searchField)) {
                        // searchfield 1 searches Item_Name and 2 searches Item_Code; any other
                        // value throws and fails the page load.
                        if (searchField == "1") { searchDbField = "Item_Name"; }       //名称
                        else if (searchField == "2") { searchDbField = "Item_Code"; }  //代码
                        else { throw new Exception("未知的searchField:" + searchField); }
                    }
                    SqlCondition += " " + searchDbField;
                    string ssearchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    if (!string.IsNullOrEmpty(ssearchType)) {
                        // searchtype 1 gives LIKE '%key%' and 2 an exact match; single quotes are
                        // doubled, so a keyword such as O'Neil stays inside the literal.
                        if (ssearchType == "1") { SqlCondition += " LIKE '%" + keyString.Replace("'", "''") + "%'"; }      //模糊匹配
                        else if (ssearchType == "2") { SqlCondition += " ='" + keyString.Replace("'", "''") + "'"; }       //精确匹配
                    }
                    else   //默认为模糊匹配
                    {
                        // With no searchtype the match defaults to LIKE, the same as the 1 that
                        // btnSearch_Click always sends.
                        SqlCondition += " LIKE '%" + keyString.Replace("'", "''") + "%'";
                    }
                    //设置DropDownList选中项
                    try {
                        ddlSearchField.ClearSelection();
                        // FindByValue returns null when the value is absent; the empty catch then
                        // leaves the list with nothing selected instead of failing the page.
                        ddlSearchField.Items.FindByValue(searchField).Selected = true;
                    }
                    catch { }
                    this.IfSearch = true;
                }

                // The code treats -1 as no item type filter; any other integer filters on
                // Item_Type.
                int itemtype = context.GetIntFromQueryString("itemtype");
                if (itemtype != -1) {
                    SqlCondition += " AND Item_Type=" + itemtype.ToString();
                    this.IfSearch = true;
                    try {
                        ddlItemType.ClearSelection();
                        ddlItemType.Items.FindByValue(itemtype.ToString()).Selected = true;
                    }
                    catch { }
                }

                // The category code is compared as a quoted string, with single quotes doubled
                // like the keyword.
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category)) {
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    this.IfSearch = true;
                    try {
                        ddlCategory.ClearSelection();
                        ddlCategory.Items.FindByValue(category.ToString()).Selected = true;
                    }
                    catch { }
                }
                //E: 查询
                //绑定总条数
                this.RdCnt = chargeItem.GetDataListCnt(this.SqlCondition);
            }
        }

        #endregion
        #region 内部函数
        /// <summary>
        /// 根据指定的页码载入列表数据
        /// </summary>
        /// <param name="currPage"></param>
        /// <returns></returns>
        bool LoadMainData(int currPage)
        {
            try {
                // Under SQL2000, RID is cast to int so it sorts numerically, e.g. 2 before 10;
                // other versions order by RID directly.
                string orderString = PRINENOR.FX.Core.Config.DBConfig.DBVersion == PRINENOR.FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
                // Fetches only the rows of currPage, using the page size and the current
                // condition.
                DataTable dbData = chargeItem.GetDataList(currPage, this.PageSize, this.SqlCondition, orderString);
                this.BindDataAndPager(currPage, dbData);
                return true;
            }
            catch (Exception ex) { result = "绑定数据时发生异常：" + ex.Message; return false; }
        }
        /// <summary>
        /// PageTo and CompletePageTo reload a page; every other action expects customArg in the
        /// form ids$arg, with the ids separated by commas.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo") {
                if (actName == "CompletePageTo") {
                    // CompletePageTo recounts first, so the pager reflects rows added or removed
                    // since the last count.
                    this.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition);
                }
                bool ifDone = LoadMainData(int.Parse(pageIndex));
                // On failure LoadMainData has already put its message in result, so returning
                // keeps that message.
                if (!ifDone) return;
                var control = new PRINENOR.Utils.Control();
                // result is set to the rendered HTML of the repeater for the requested page.
                result = control.RenderControl(myRepeater);
            }
            else {
                // The text after '$' goes to arg and the text before it is the id list; a
                // customArg without '$' makes the [1] index throw.
                var arg = customArg.Split('$')[1];
                var batchedVAlue = customArg.Split('$')[0];
                // An empty id list ends the response with an ERROR| message; Response.End stops
                // the request, so the code below does not run.
                if (batchedVAlue.Length == 0) {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] arrkeyString = batchedVAlue.Split(',');
                string errorInfo = string.Empty;
                if (actName == "Del") {
                    #region "删除"
                    // Delete takes exactly one id; a list such as "3,7" is refused with a message.
                    if (arrkeyString.Length > 1) {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try {
                        string detailedInfo = null;
                        // The id must parse as an int; a non-numeric id throws and is reported by
                        // the catch below.
                        if (!chargeItem.Delete(int.Parse(batchedVAlue), out detailedInfo)) result = "删除失败：" + detailedInfo;
                        else {
                            result = "删除成功！";
                            // Recounts after a successful delete so the pager total matches the
                            // remaining rows.
                            this.RdCnt = chargeItem.GetDataListCnt(this.SqlCondition);
                        }
                    }
                    catch (Exception ex) { result = "删除失败：" + ex.Message; }
                    #endregion
                }
                else if (actName == "Enable") {
                    int succeedCnt = 0; int failedCnt = 0;
                    // Each id is updated on its own; a false return or an exception counts as one
                    // failure and the loop goes on, so one bad id does not stop the rest.
                    foreach (string id in arrkeyString) {
                        try {
                            if (!chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Enabled).ToString("d")))
                                failedCnt++;
                            else succeedCnt++;
                        }
                        catch (Exception) { failedCnt++; }
                    }
                    // Example: ids "1,2,3" where 2 fails give 3 selected, 2 succeeded, 1 failed.
                    result = "操作完毕！共选中 " + arrkeyString.Length + " 条记录，更新成功 " + succeedCnt + " 条，失败 " + failedCnt + " 条！";
                }
                else if (actName == "Disable") {
                    int succeedCnt = 0; int failedCnt = 0;
                    foreach (string id in arrkeyString) {
                        try {
                            // Same loop as Enable, but writes the Disabled status value.
                            if (!chargeItem.UpdateStatus(id, ((int)ChargeItemStatus.Disabled).ToString("d")))
                                failedCnt++;
                            else succeedCnt++;
                        }
                        catch (Exception) { failedCnt++; }
                    }
                    result = "操作完毕！共选中 " + arrkeyString.Length + " 条记录，更新成功 " + succeedCnt + " 条，失败 " + failedCnt + " 条！";
                }
            }

        }
        #endregion
        #region 导出Excel
        /// <summary>
        /// Exports every row that matches SqlCondition, not just the current page, to Excel through
        /// the response.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string spareOrdField = PRINENOR.FX.Core.Config.DBConfig.DBVersion == PRINENOR.FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
            DataTable dbData = chargeItem.GetDataList(this.SqlCondition, spareOrdField);
            // The fixed column list decides which columns are exported and in what order; each
            // Caption is the column header.
            DataTable tempTable = new DataTable();
            tempTable.TableName = "商品字典";
            foreach (var newCol in new List<DataColumn> {
                new DataColumn{ColumnName="Item_Type",Caption="类型"},
                new DataColumn{ColumnName="Item_Code",Caption="代码"},
                new DataColumn{ColumnName="Item_Name",Caption="名称"},
                new DataColumn{ColumnName="Unit",Caption="单位"},
                new DataColumn{ColumnName="Price",Caption="单价"},
                new DataColumn{ColumnName="Commision_Type",Caption="提成类型"},
                new DataColumn{ColumnName="Commision_XS",Caption="提成系数"},
                new DataColumn{ColumnName="Member_Discount",Caption="会员折扣"},
                new DataColumn{ColumnName="Create_Date",Caption="创建日期"},
                new DataColumn{ColumnName="Status",Caption="状态"}
            }) {
                DataColumn col = new DataColumn();
                col.ColumnName = newCol.ColumnName;
                // newCol was built without a DataType, so it carries DataColumn's default string
                // type; every export column is a string and can hold the converted text.
                col.DataType = newCol.DataType;
                col.Caption = newCol.Caption;
                tempTable.Columns.Add(col);
            }
            foreach (DataRow dr in dbData.Rows) {
                DataRow newRow = tempTable.NewRow();
                foreach (DataColumn dc in tempTable.Columns) {
                    // Values are copied by column name, so each listed column must exist in the
                    // query result; Item_Type, Commision_Type and Status are then replaced by
                    // their display text.
                    newRow[dc.ColumnName] = dr[dc.ColumnName];
                    if (dc.ColumnName == "Item_Type") {
                        newRow[dc.ColumnName] = ChargeItemTypeConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Commision_Type") {
                        newRow[dc.ColumnName] = ChargeItemCommisionTypeConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Status") {
                        newRow[dc.ColumnName] = ChargeItemStatusConverter.Convert_Value_ToText(dr[dc.ColumnName].ToString());
                    }
                }
                tempTable.Rows.Add(newRow);
            }
            List<DataTable> dataTables = new List<DataTable>();
            dataTables.Add(tempTable);
            ExcelHelper.ExportToExcel_AspNet(tempTable.TableName, dataTables, "");//当页输出Excel
        }
        #endregion
        /// <summary>
        /// Turns the current control values into query-string filters and redirects, so the next
        /// GET rebuilds SqlCondition in Page_Load.
        /// </summary>
        public void btnSearch_Click(Object sender, EventArgs e)
        {
            string itemtype = this.ddlItemType.SelectedValue;
            string category = this.ddlCategory.SelectedValue;
            // Text equal to keywords_ToolTip is treated as empty, so the hint text is never
            // searched for.
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchfield = this.ddlSearchField.SelectedValue;   //是查编码？名称？
            // The button always asks for a fuzzy (LIKE) match.
            string searchtype = "1";  //是模糊？还是精确？
            string sqlPara = "itemtype=" + itemtype + "&category=" + category +
                "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchfield +
                "&searchtype=" + searchtype;
            // pagesize is carried over, so the redirect keeps the chosen page size.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"])) sqlPara += "&pagesize=" + Request.QueryString["pagesize"];
            // Passing true ends the current response after the redirect.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + sqlPara, true);
        }
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the drop-down runs the search right away through the same redirect.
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
        public void LoadChargeItemStatusItems()
        {
        }
        /// <summary>
        /// 加载项目类型下拉列表
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            // The first entry has an empty value and stands for no type filter.
            ddlItemType.Items.Add(new ListItem("项目类型", ""));//S: 加载项目类型下拉列表
            var arrItemTypeValue = Enum.GetValues(typeof(ChargeItemType));
            ListItem itemTypeItem;
            // Each ChargeItemType value becomes an entry, with the integer as its value and the
            // converter text as its label.
            foreach (int item in arrItemTypeValue) {
                itemTypeItem = new ListItem(ChargeItemTypeConverter.Convert_Value_ToText(item.ToString()), item.ToString());
                ddlItemType.Items.Add(itemTypeItem);
            }//E: 
        }
        /// <summary>
        /// 加载项目分类下拉列表
        /// </summary>
        public void LoadChargeItemCategories()
        {
            ddlCategory.Items.Add(new ListItem("项目分类", ""));//S: 加载项目分类下拉列表
            // Loads all categories, with no status filter, ordered by code.
            DataTable dbTable = new ChargeItemCategoryDict().GetDataList("", "Category_Code ASC");
            //绑定到DropDownList控件上
            string dataValueField, dataTextField;
            foreach (DataRow dataRow in dbTable.Rows) {
                dataValueField = dataRow["Category_Code"].ToString();
                dataTextField = dataRow["Category_Name"].ToString();
                ddlCategory.Items.Add(new ListItem(dataTextField, dataValueField));
            }//E: 
        }
        /// <summary>
        /// 函数：编辑页面加载完成后，主体部分CPage_EditList页面的myRepeater实例。
        /// </summary>
        protected override Repeater RpMainData
        {
            // Returns the same myRepeater that Act renders after paging.
            get { return myRepeater; }
        }

        #region 营业收银需要
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private bool Add(out string errorInfo)
        {
            // keyString is a comma-separated list of item codes posted in the form; each code is
            // looked up and stored as a sell-out item for the current shop.
            errorInfo = string.Empty;
            #region 数据校验及赋值
            string strKeyString = "";
            try {
                strKeyString = Request.Form["keyString"];
                if (string.IsNullOrEmpty(strKeyString)) {
                    // An empty selection is refused with a message prefixed 01|.
                    errorInfo = "01|请选择要添加的项目!";
                    return false;
                }
            }
            catch (Exception ex) { errorInfo = "数据赋值及校验失败：" + ex.Message; return false; }
            #endregion
            try {
                int succeedCnt = 0;
                ChargeItemDict itemDict = new ChargeItemDict();
                SellOutItem sellOutItem = new SellOutItem();
                string errorReason = null;
                // Example: keyString "A01,B02" gives two lookups and up to two SellOutItem.Add
                // calls.
                string[] arrStrKeyString = strKeyString.Split(',');
                foreach (string strKeyStringTemp in arrStrKeyString) {
                    try {
                        //根据逗号分隔并依次循环读取项目字典信息，然后添加为售出项目
                        var itemDictInfo = itemDict.GetEntityByItemCode(strKeyStringTemp);
                        var newObj = new SellOutItemInfo();
                        newObj.Shop_Code = base.ShopCode;
                        newObj.Item_Type = itemDictInfo.Item_Type; //类型
                        newObj.Item_Category = itemDictInfo.Category_Code;//项目类别
                        newObj.Item_Code = itemDictInfo.Item_Code; //项目编码
                        newObj.Item_Name = itemDictInfo.Item_Name; //项目名称
                        newObj.Unit = itemDictInfo.Unit; //单位
                        newObj.Price = itemDictInfo.Price; //单价
                        // Each record is stamped with the current time and the operator taken from
                        // the base page.
                        newObj.Operate_Date = DateTime.Now; //操作日期
                        newObj.Operator_Code = base.EmployeeID; //操作人编码
                        newObj.Operator_Name = base.EmployeeName;  //操作人姓名
                        // A record is added only when the lookup returned an item with a code; any
                        // other case is skipped without setting errorInfo.
                        if (itemDictInfo != null && !string.IsNullOrEmpty(itemDictInfo.Item_Code) && sellOutItem.Add(newObj, out errorReason))
                            succeedCnt++;
                    }
                    catch (Exception ex) {
                        // Only the last exception message is kept, and the loop goes on with the
                        // next code.
                        errorReason = ex.Message;
                        errorInfo = ex.Message;
                    }
                }
                // The result depends only on errorInfo, which only a caught exception sets, so Add
                // reports success whenever no code threw, whatever succeedCnt is.
                return string.IsNullOrEmpty(errorInfo);
            }
            catch (Exception ex) { errorInfo = "执行添加时发生异常：" + ex.Message; return false; }
        }

        protected void ResponseOk()
        {
            // "ok" is the reply Page_Load sends for a handled act.
            Response.Write("ok");
            Response.End();
        }
        protected void ResponseError(string errorInfo)
        {
            // errorInfo is written unchanged, so prefixes such as 01| reach the client as they
            // are.
            Response.Write(errorInfo);
            Response.End();
        }

        private bool GetAll(out string data, out string errorInfo)
        {
            // Collects the Item_Code of every row that matches SqlCondition into one string, e.g.
            // rows A01 and B02 give "A01,B02"; no rows give an empty string.
            errorInfo = string.Empty;
            data = string.Empty;
            try {
                string orderString = "RID ASC";
                DataTable dbTable = chargeItem.GetDataList(SqlCondition, orderString);
                foreach (DataRow dataRow in dbTable.Rows) {
                    string Item_Code = dataRow["Item_Code"].ToString();
                    data += "," + Item_Code;
                }
                // Each code was added with a leading comma, so the first comma is removed here.
                if (data.StartsWith(",")) data = data.Remove(0, 1);
                return true;
            }
            catch (Exception ex) {
                // Errors carry the 01| prefix, like the empty-selection reply in Add.
                errorInfo = "01|" + ex.Message;
                return false;
            }
        }
        #endregion
    }
}
