/*
 * Lists charge items of the food and product types for the current shop, with paging, enable,
 * disable and delete, Excel export, and adding chosen items as sell-out records. Page_Load has two
 * paths. When the query string has an act value, it answers with plain text and ends the response.
 * Otherwise, on first load, it builds base.SqlCondition from query-string filters and counts the
 * matching rows. Later paging and actions in Act, the export and GetAll all read that shared
 * SqlCondition and the single chargeItem business object. The search controls never filter
 * directly: they redirect with a new query string, so every filter change goes back through the
 * first-load path.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Utils;
using PRINENOR.FX.Core;


namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_edit_getchargeitems : BasePage_EditList_Pager_NoFresh
    {
        #region 变量
        /// <summary>
        /// The one business object shared by counting, paged and unpaged listing, delete, status
        /// updates and GetAll.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();
        #endregion

        #region 页面加载

        private void Page_Load(object sender, System.EventArgs e)
        {
            // A non-empty act marks a call that only wants a short text reply. The page markup is
            // never rendered for it.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                #region 按param传入的值执行操作，操作后不刷新页面

                // Lower-cased first, so "Add" and "ADD" both match the cases below.
                act = act.ToLower();
                bool res = false;
                string errorInfo = null;
                //注意：执行某项操作时如果出现异常，在方法体内捕捉异常，并将异常信息赋给errorInfo，然后返回false
                switch (act)
                {
                    case "add":
                        res = this.Add(out errorInfo);
                        break;
                    // On success, get writes the comma-joined item codes and ends the response
                    // here. On failure it falls through to the shared error reply below.
                    case "get":
                        string data = null;
                        res = this.GetAll(out data, out errorInfo);
                        if (res)
                        {
                            Response.Write(data);
                            Response.End();
                            return;
                        }
                        break;
                }

                // An act that matches no case leaves res false and errorInfo null. For example,
                // act=foo produces the reply "未知的参数值：act=foo".
                if (res) ResponseOk();
                else
                {
                    if (string.IsNullOrEmpty(errorInfo)) { errorInfo = "未知的参数值：act=" + act; }
                    ResponseError(errorInfo);
                }
                // Returns so that a text call never reaches the list-building code below.
                return;

                #endregion
            }

            //页面加载（非回发）
            if (!this.Page.IsPostBack)
            {
                //加载下拉项
                LoadChargeItemCategories();
                // Both dropdowns are filled before the query-string values are read, because those
                // values are then selected in the lists by FindByValue.
                LoadChargeItemTypeItems();



                //记录当前页数到hidden
                base.SaveCurrentPageIndex(hfCurrPage);

                #region 条件设置

                //查询条件
                base.IfSearch = false;
                // The base filter excludes the item codes '00000' and '00001' and keeps only rows
                // whose Shop_Code is '000' or the current shop's code.
                base.SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='000' OR Shop_Code='" + this.ShopCode + "')";

                //获取项目类型列表(只加载菜品相关类型)
                List<string> itemTypeList = new List<string>();
                // ToString("d") turns an enum member into its numeric value as a string, which is
                // what the Item_Type column is compared against.
                itemTypeList.Add(ChargeItemType.Food.ToString("d"));
                itemTypeList.Add(ChargeItemType.Product.ToString("d"));
                string[] itemTypeArray = itemTypeList.ToArray();
                // Each value is wrapped in single quotes and the list is joined with commas, so
                // the clause reads Item_Type IN('x','y') using the two enum values.
                for (int i = 0; i < itemTypeList.Count; i++)
                {
                    itemTypeList[i] = "'" + itemTypeList[i] + "'";
                }
                string itemTypes = string.Join(",", itemTypeList);
                base.SqlCondition += " AND Item_Type IN(" + itemTypes + ")";


                //模糊查询时获取关键字
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchfield = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);

                // A keyword search needs both keywords and searchfield. If either is missing, this
                // whole block is skipped and no keyword filter is added.
                if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(searchfield))
                {
                    //设置筛选条件
                    base.SqlCondition += " AND";

                    //设置关键词
                    this.txtKeyWords.Text = keywords;

                    //设置查询字段
                    string searchField = "";


                    if (!string.IsNullOrEmpty(searchfield))
                    {
                        // "1" searches Item_Name and "2" searches Item_Code. Any other non-empty
                        // value throws, which stops the page load.
                        if (searchfield == "1")
                        {
                            searchField = "Item_Name";
                        }
                        else if (searchfield == "2")
                        {
                            searchField = "Item_Code";
                        }
                        else
                        {
                            throw new Exception("未知的searchField:" + searchfield);
                        }
                    }

                    base.SqlCondition += " " + searchField;

                    //设置搜索类型，1：相似（模糊查询），2：相同（精确查询）,默认相似查询
                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);

                    // searchtype "1" appends a LIKE '%keywords%' match and "2" appends an exact
                    // equality. When searchtype is absent, the default is LIKE.
                    if (!string.IsNullOrEmpty(searchType))
                    {
                        if (searchType == "1")
                        {
                            //模糊查询
                            base.SqlCondition += " LIKE '%" + keywords + "%'";

                        }
                        else if (searchType == "2")
                        {
                            //精确查询
                            base.SqlCondition += " ='" + keywords + "'";

                        }
                    }
                    else
                    {
                        //默认模糊查询
                        base.SqlCondition += " LIKE '%" + keywords + "%'";
                    }

                    //试图设置下拉列表项
                    try
                    {
                        // FindByValue returns null when no item has that value, and the empty
                        // catch absorbs the resulting exception. An unknown value therefore just
                        // leaves the list unselected.
                        ddlSearchField.ClearSelection();
                        ddlSearchField.Items.FindByValue(searchfield).Selected = true;
                    }
                    catch { }

                    //记录是否执行搜索
                    base.IfSearch = true;
                }

                //类型下拉列表
                int search_itemtype = context.GetIntFromQueryString("itemtype");
                // The -1 result is treated as "no type filter". Any other number is appended to
                // the condition without quotes.
                if (search_itemtype != -1)
                {
                    //添加筛选条件
                    base.SqlCondition += " AND Item_Type=" + search_itemtype;

                    //记录是否执行搜索
                    base.IfSearch = true;

                    //试图设置下拉列表项
                    try
                    {
                        ddlItemType.ClearSelection();
                        ddlItemType.Items.FindByValue(search_itemtype.ToString()).Selected = true;
                    }
                    catch { }
                }

                //分类下拉列表
                string search_category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // Single quotes in the category are doubled before it is embedded in the condition
                // string.
                if (!string.IsNullOrEmpty(search_category))
                {
                    //添加筛选条件
                    base.SqlCondition += " AND Category_Code='" + search_category.Replace("'", "''") + "'";

                    //记录是否执行搜索
                    base.IfSearch = true;

                    //试图设置下拉列表项
                    try
                    {
                        ddlCategory.ClearSelection();
                        ddlCategory.Items.FindByValue(search_category.ToString()).Selected = true;
                    }
                    catch { }
                }

                #endregion

                //重新计算行数
                base.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition);
            }
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// Binds one page of rows to the repeater and pager. On an exception it stores the message
        /// in result and returns false, so Act stops before rendering.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            //先绑定数据
            try
            {
                // On SQL2000, RID is cast to int so rows sort numerically. Other database versions
                // order by RID directly.
                string orderBy = FX.Core.Config.DBConfig.DBVersion == FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";
                DataTable dt = chargeItem.GetDataList(currPage, PageSize, this.SqlCondition, orderBy);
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

        #region 页面上的行为
        #region 页面上的AJAX回发行为
        /// <summary>
        /// 页面的AJAX回发行为
        /// </summary>
        /// <param name="actName">操作名</param>
        /// <param name="customArg">自定义参数</param>
        /// <param name="pageIndex">页码</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {

            #region 分页

            // PageTo rebinds using the row count it already has. CompletePageTo first recounts
            // with the current SqlCondition, for example after rows were added or removed.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    //重新计算行数
                    base.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition);
                }
                //绑定数据
                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    // result already holds the binding error set by LoadMainData, and it is
                    // returned as is.
                    return;
                }

                //呈现绑定结果
                this.result = new PRINENOR.Utils.Control().RenderControl(this.myRepeater);

                return;
            }
            #endregion

            //获取操作数据
            string keyString = customArg.Split('$')[1];
            // customArg is expected as "ids$...": the part before the first '$' is a
            // comma-separated list of RIDs. The [1] index on the previous line throws if customArg
            // contains no '$'.
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                // Response.End stops the request here, so an empty id list never reaches the
                // actions below.
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }

            //构造操作数对象（本工程为通用工程目录，格式为“RID1,RID2,...”,所以要将此参数转成通用格式）
            string[] selArray = ids.Split(',');

            //执行操作
            if (actName == "Del")
            {
                #region 删除项目

                // Delete accepts exactly one id. Selecting two or more returns this message and
                // changes nothing.
                if (selArray.Length > 1)
                {
                    this.result = "每次只能选中一项进行删除！";
                    return;
                }

                try
                {
                    string extendErrorInfo = null;
                    // int.Parse throws on a non-numeric id, and the catch below turns that into a
                    // "删除失败" message.
                    if (!chargeItem.Delete(int.Parse(ids), out extendErrorInfo)) this.result = "删除失败：" + extendErrorInfo;
                    else
                    {
                        this.result = "删除成功！";
                        // The rows are recounted so the pager matches the table after the removed
                        // row is gone.
                        base.RdCnt = chargeItem.GetDataListCnt(base.SqlCondition); //重新计算行数
                    }
                }
                catch (Exception ex)
                {
                    result = "删除失败：" + ex.Message;
                }

                #endregion
            }
            else if (actName == "Enable")
            {
                #region 启用

                // Each selected id is updated on its own, and a false result or an exception only
                // counts as a failure without stopping the loop. For example, with 3 selected and
                // 1 throwing, the message reports 3 selected, 2 updated and 1 failed.
                int okCount = 0;
                int failCount = 0;

                foreach (string sel in selArray)
                {
                    try
                    {
                        //更新“是否启用”
                        if (!chargeItem.UpdateStatus(sel, ChargeItemStatus.Enabled.ToString("d"))) failCount++;
                        else okCount++;
                    }
                    catch (Exception)
                    {
                        failCount++;
                    }
                }
                result = "操作完毕！共选中 " + selArray.Length + " 条记录，更新成功 " + okCount + " 条，失败 " + failCount + " 条！";


                #endregion
            }
            else if (actName == "Disable")
            {
                #region 禁用

                // Same per-item counting as Enable, but the status is set to the Disabled value.
                int okCount = 0;
                int failCount = 0;
                foreach (string sel in selArray)
                {
                    try
                    {
                        //更新“是否启用”
                        if (!chargeItem.UpdateStatus(sel, ChargeItemStatus.Disabled.ToString("d"))) failCount++;
                        else okCount++;
                    }
                    catch (Exception)
                    {
                        failCount++;
                    }
                }
                result = "操作完毕！共选中 " + selArray.Length + " 条记录，更新成功 " + okCount + " 条，失败 " + failCount + " 条！";

                #endregion
            }

        }
        #endregion

        /// <summary>
        /// Exports every row matching the current SqlCondition, not just the visible page, using
        /// the unpaged GetDataList overload and the same RID ordering as the list view.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            
            string orderBy = FX.Core.Config.DBConfig.DBVersion == FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";

            DataTable dt = chargeItem.GetDataList( SqlCondition, orderBy);

            DataTable exportTable = new DataTable();
            exportTable.TableName = "商品字典";

            #region 添加列

            // The array below only carries names and captions. Each entry is copied into a fresh
            // DataColumn that is added to exportTable.
            DataColumn newColumn;
            //添加每一列
            foreach (DataColumn dc in new DataColumn[]{
                    new DataColumn{ ColumnName="Item_Type", Caption="类型"},
                    new DataColumn{ ColumnName="Item_Code", Caption="代码"},
                    new DataColumn{ ColumnName="Item_Name", Caption="名称"},
                    new DataColumn{ ColumnName="Unit", Caption="单位"},
                    new DataColumn{ ColumnName="Price", Caption="单价"},
                    new DataColumn{ ColumnName="Commision_Type", Caption="提成类型"},
                    new DataColumn{ ColumnName="Commision_XS", Caption="提成系数"},
                    new DataColumn{ ColumnName="Member_Discount", Caption="会员折扣"},
                    new DataColumn{ ColumnName="Create_Date", Caption="创建日期"},
                     new DataColumn{ ColumnName="Status", Caption = "状态"},

                    })
            {
                newColumn = new DataColumn();
                newColumn.ColumnName = dc.ColumnName;
                // None of the initializers set DataType, so it stays the DataColumn default of
                // string. That is why the coded columns can hold converted text later.
                newColumn.DataType = dc.DataType;
                newColumn.Caption = dc.Caption;

                exportTable.Columns.Add(newColumn);
            }
            #endregion

            #region 添加行，并给单元格赋值
            DataRow newRow;
            foreach (DataRow row in dt.Rows)
            {
                newRow = exportTable.NewRow();
                foreach (DataColumn dc in exportTable.Columns)
                {
                    // Each value is copied raw first. For Item_Type, Commision_Type and Status, it
                    // is then overwritten with display text from the matching converter.
                    newRow[dc.ColumnName] = row[dc.ColumnName];
                    if (dc.ColumnName == "Item_Type")
                    {
                        newRow[dc.ColumnName] = ChargeItemTypeConverter.Convert_Value_ToText(row[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Commision_Type")
                    {
                        newRow[dc.ColumnName] = ChargeItemCommisionTypeConverter.Convert_Value_ToText(row[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Status")
                    {
                        newRow[dc.ColumnName] = ChargeItemStatusConverter.Convert_Value_ToText(row[dc.ColumnName].ToString());
                    }
                }
                exportTable.Rows.Add(newRow);
            }
            #endregion


            //*** 具体导出文件的操作 ***//
            List<DataTable> tables = new List<DataTable>();
            tables.Add(exportTable);
            // The table's name, "商品字典", is passed as the first argument together with the
            // one-table list.
            ExcelHelper.ExportToExcel_AspNet(exportTable.TableName, tables, "");


        }
        #endregion

        #region 下拉列表

        /// <summary>
        /// Builds a query string from the dropdowns and keyword box and redirects to this same
        /// page. The first-load path of Page_Load then applies the filters. Text equal to
        /// keywords_ToolTip counts as an empty keyword, and searchtype is always sent as "1", a
        /// LIKE match.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string search_itemtype = this.ddlItemType.SelectedValue;
            string search_category = this.ddlCategory.SelectedValue;
            string search_keywords = txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : txtKeyWords.Text.Trim();
            string search_searchfield = this.ddlSearchField.SelectedValue;

            //构造ＵＲＬ
            string url = "itemtype=" + search_itemtype + "&category=" + search_category
                + "&keywords=" + Server.UrlEncode(search_keywords) + "&searchfield=" + search_searchfield 
                + "&searchtype=" + "1";

            // An existing pagesize value is carried into the new URL so the redirect keeps the
            // chosen page size.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                url += "&pagesize=" + Request.QueryString["pagesize"];
            }

            // Passing true to Redirect ends the current response, so nothing after this line runs.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + url, true);
        }

        /// <summary>
        /// A change in any of these dropdowns reruns the same redirect search, using the values of
        /// all controls.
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

        public void LoadChargeItemStatusItems()
        {
        }

        /// <summary>
        /// Adds a placeholder item with an empty value, then one item per ChargeItemType value,
        /// each labelled by the converter. Choosing the placeholder sends an empty itemtype, which
        /// the page then treats as no type filter.
        /// </summary>
        public void LoadChargeItemTypeItems()
        {

            ddlItemType.Items.Add(new ListItem("项目类型", ""));
            Array enum_ChargeItemType = Enum.GetValues(typeof(ChargeItemType));
            ListItem li;
            // Iterating with int works because the enum values are unboxed to their numeric value,
            // which is then used as both the item key and the converter input.
            foreach (int ev in enum_ChargeItemType)
            {
                li = new ListItem(ChargeItemTypeConverter.Convert_Value_ToText(ev.ToString()), ev.ToString());
                ddlItemType.Items.Add(li);
            }
        }

        public void LoadChargeItemCategories()
        {
            #region 装载分类的下拉选项
            //格式：分类名称|参数值
            ddlCategory.Items.Add(new ListItem("项目分类", ""));
            // Only categories whose Item_Type is Food or Product are loaded, ordered by
            // Category_Code, with the code as the value and the name as the text.
            DataTable dt = new PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemCategoryDict().GetDataList( "Item_Type='"
                + ChargeItemType.Food.ToString("d") + "' OR Item_Type='"+ ChargeItemType.Product .ToString("d")+ "'", "Category_Code ASC");
            foreach (DataRow dr in dt.Rows)
            {
                string value = dr["Category_Code"].ToString();
                string name = dr["Category_Name"].ToString();
                ddlCategory.Items.Add(new ListItem(name, value));
            }

            #endregion
        }

        #endregion
        #region

        //声明前台页面所使用的数据源的名称
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            // The base page reads its repeater through RpMainData, and here that is myRepeater.
            get { return myRepeater; }
        }

        #endregion

        #region 辅助方法
        /// <summary>
        /// 响应OK
        /// </summary>
        protected void ResponseOk()
        {
            // The client treats the exact text "ok" as success for an act call.
            Response.Write("ok");
            Response.End();
        }

        /// <summary>
        /// 响应错误（格式为：errPos|errInfo）
        /// </summary>
        /// <param name="errorInfo">错误信息</param>
        protected void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        #endregion

        #region 添加
        /// <summary>
        /// Reads a comma-separated list of item codes from the form field keyString and looks up
        /// each dictionary entry. For each one it adds a sell-out item stamped with the current
        /// shop, the operator and the current time. An exception for one code is recorded but does
        /// not stop the remaining codes. An itemBll.Add call that returns false without throwing
        /// only leaves addCount unchanged.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            //接收数据
            string keyString = "";
            try
            {
                keyString = Request.Form["keyString"];

                if (string.IsNullOrEmpty(keyString))
                {
                    // The "01|" prefix is part of the error text the client receives.
                    errorInfo = "01|请选择要添加的项目!";
                    return false;
                }

            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #region 执行添加

            try
            {
                int addCount = 0;
                ChargeItemDict chargeDictBll = new ChargeItemDict();
                SellOutItem itemBll = new SellOutItem();
                string addResultInfo = null;

                string[] codeArray = keyString.Split(',');
                foreach (string code in codeArray)
                {
                    try
                    {
                        ChargeItemDictInfo dict = chargeDictBll.GetEntityByItemCode(code);
                        SellOutItemInfo model = new SellOutItemInfo(); //销项单子项对象
                        model.Shop_Code = this.ShopCode;
                        model.Item_Type = dict.Item_Type;
                        model.Item_Category = dict.Category_Code;
                        model.Item_Code = dict.Item_Code;
                        model.Item_Name = dict.Item_Name;
                        model.Unit = dict.Unit;
                        model.Price = dict.Price;
                        model.Operate_Date = DateTime.Now;
                        model.Operator_Code = this.EmployeeID;
                        model.Operator_Name = this.EmployeeName;

                        if (dict != null && !string.IsNullOrEmpty(dict.Item_Code) && itemBll.Add(model, out addResultInfo))
                        {
                            addCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        addResultInfo = ex.Message;
                        errorInfo = ex.Message;
                    }
                }

                // Success means no code raised an exception. After several failures, errorInfo
                // holds only the last exception's message.
                return string.IsNullOrEmpty(errorInfo);
            }
            catch (Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }


            #endregion

        }

        #endregion

        /// <summary>
        /// Returns the Item_Code of every row matching the base page's SqlCondition as one
        /// comma-separated string. In an act request, Page_Load reaches this before the
        /// query-string filters are built, so only the condition the base already holds applies.
        /// </summary>
        private bool GetAll(out string data,out string errorInfo)
        {
            errorInfo = string.Empty;
            data = string.Empty;
            try { 
            string orderBy = "RID ASC";
            DataTable dt = chargeItem.GetDataList(this.SqlCondition, orderBy);

            foreach (DataRow row in dt.Rows)
            {
                string value = row["Item_Code"].ToString();
                // Each code is prefixed with a comma. For codes A1 and B2 this builds ",A1,B2",
                // and the leading comma is removed below to give "A1,B2".
                data += "," + value;
            }

            // With no rows, data stays empty and the method still returns true, so the caller
            // writes an empty reply.
            if (data.StartsWith(",")) data = data.Remove(0, 1);
            return true;
            }catch(Exception ex)
              {
                // Uses the same "01|" prefix as the error replies from Add.
                errorInfo = "01|" + ex.Message;
                return false;
            }
        }
    }
}
