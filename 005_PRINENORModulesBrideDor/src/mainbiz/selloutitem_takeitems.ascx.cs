/*
 * Lets a user pick food-type charge items from the item dictionary and add them to the current
 * shop's sold-out list, and also pages, deletes, enables, disables and exports those dictionary
 * items. Page_Load first handles the "act" query parameter. "add" copies the posted item codes
 * into sell-out records, "get" returns the matching codes, and both end the response with "ok",
 * the data or an error text. Without "act", the first GET request fills the type and category
 * drop-downs, builds SqlCondition from the query string and counts the rows. Act then works on
 * that condition, and the search controls redirect with new query parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;


using VA.Utils;
using VA.FX.Core;
using VA.FX.Core.Config;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class selloutitem_takeitems : BasePage_EditList_Pager_NoFresh
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected DropDownList ddlItemType;
        protected DropDownList ddlCategory;
        protected DropDownList ddlSearchField;
        protected TextBox txtKeyWords;
        protected Button btnSearch;
        protected Repeater myRepeater;
        protected HiddenField hfCurrPage;

        private Core.Business.Goods.ChargeItemDict chargeItem = new Core.Business.Goods.ChargeItemDict();


        private void Page_Load(object sender, System.EventArgs e)
        {
            // A request with an "act" value is answered and ended here, before the normal page
            // setup below runs.
            string act = Request.QueryString["act"];

            if (!String.IsNullOrEmpty(act))
            {
                // Lowercasing makes the action name case-insensitive, so "ADD" and "add" are
                // treated the same.
                act = act.ToLower();

                bool result = false;
                string errorInfo = null;

                // An act value not listed here leaves result false and errorInfo null, which
                // produces the "未知的参数值" message below.
                switch (act)
                {
                    case "add":
                        result = this.Add(out errorInfo);
                        break;
                    case "get":
                        string data = null;
                        result = this.GetAll(out data, out errorInfo);
                        // On success the comma-separated codes are the whole response body. On
                        // failure the code falls through to the shared error response.
                        if (result == true)
                        {
                            Response.Write(data);
                            Response.End();
                            return;
                        }
                        break;
                }

                if (result == true)
                {
                    // ResponseOk ends the request, so a successful "add" goes no further.
                    this.ResponseOk();
                }
                else
                {
                    if (String.IsNullOrEmpty(errorInfo))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }

                    this.ResponseError(errorInfo);
                    return;
                }
            }

            if (!Page.IsPostBack)
            {
                this.LoadChargeItemCategories();

                this.LoadChargeItemTypeItems();

                SaveCurrentPageIndex(hfCurrPage);

                IfSearch = false;

                // The base condition excludes codes 00000 and 00001, allows rows with Shop_Code
                // '000' as well as the current shop's rows, and keeps only the Food item type. The
                // "d" format writes that enum value as a decimal number.
                SqlCondition = "Item_Code<>'00000'"
                    + " AND Item_Code<>'00001'"
                    + " AND (Shop_Code='000' OR Shop_Code='" + ShopCode + "')"
                    + " AND (Item_Type='" + ((Int32)Core.Enums.ChargeItemType.Food).ToString("d") + "')";

                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                // Keyword filtering applies only when both "keywords" and "searchfield" are
                // present.
                if (!String.IsNullOrEmpty(keywords) && !String.IsNullOrEmpty(searchField))
                {
                    SqlCondition += " AND";

                    this.txtKeyWords.Text = keywords;

                    string searchFieldName = "";
                    if (!String.IsNullOrEmpty(searchField))
                    {
                        // searchfield 1 searches Item_Name, 2 searches Item_Code, and any other
                        // value throws.
                        if (searchField == "1")
                        {
                            searchFieldName = "Item_Name";
                        }
                        else if (searchField == "2")
                        {
                            searchFieldName = "Item_Code";
                        }
                        else
                        {
                            throw new Exception("未知的searchField:" + searchFieldName);
                        }
                    }

                    SqlCondition += " " + searchFieldName;

                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    // searchtype 1 or a missing value gives a substring match, and 2 gives an
                    // exact match. For example, searchfield=2, searchtype=2 and keywords=A1 add "
                    // AND Item_Code ='A1'".
                    if (!String.IsNullOrEmpty(searchType))
                    {
                        if (searchType == "1")
                        {
                            SqlCondition += " LIKE '%" + keywords + "%'";
                        }
                        else if (searchType == "2")
                        {
                            SqlCondition += " ='" + keywords + "'";
                        }
                    }
                    else
                    {
                        SqlCondition += " LIKE '%" + keywords + "%'";
                    }


                    // set the selected item of dropdownlist searchfield
                    try
                    {
                        this.ddlSearchField.ClearSelection();
                        // FindByValue returns null when no item has that value. The resulting
                        // exception is swallowed, which leaves the list with no selection.
                        this.ddlSearchField.Items.FindByValue(searchField).Selected = true;
                    }
                    catch { }
                    IfSearch = true;

                }

                int itemType = context.GetIntFromQueryString("itemtype");
                // A value of -1 from GetIntFromQueryString means no type filter. Any other value
                // is ANDed with the Food type test in the base condition.
                if (-1 != itemType)
                {
                    SqlCondition += " AND Item_Type=" + itemType.ToString();
                    IfSearch = true;

                    // set the exact selected item.                                            
                    try
                    {
                        this.ddlItemType.ClearSelection();
                        this.ddlItemType.Items.FindByValue(itemType.ToString()).Selected = true;
                    }
                    catch { }
                }

                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!String.IsNullOrEmpty(category))
                {
                    // Single quotes are doubled so the category code stays inside its SQL string
                    // literal.
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    IfSearch = true;
                    // set the exact selected item.                                            
                    try
                    {
                        this.ddlCategory.ClearSelection();
                        this.ddlCategory.Items.FindByValue(category.ToString()).Selected = true;
                    }
                    catch { }
                }

                // The total row count for the pager is computed once, after every filter has been
                // appended.
                RdCnt = chargeItem.GetDataListCnt(SqlCondition);
            }
        }


        #region

        /// <summary>
        /// Loads one page of matching rows in ascending RID order and binds it with the pager. On
        /// failure it stores the message in result and returns false.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                // 取表数据
                string strOrderBy = (DBConfig.DBVersion == DBVersion.SQL2000)
                    ? "cast(RID as int) ASC" : "RID ASC";
                DataTable dt = chargeItem.GetDataList(currPage, PageSize, this.SqlCondition, strOrderBy);

                BindDataAndPager(currPage, dt);

                return true;
            }
            catch (Exception exp)
            {
                this.result = "绑定数据时发生异常：" + exp.Message;
                return false;
            }
        }

        #endregion


        /// <summary>
        /// PageTo and CompletePageTo render a page of the list. Every other action reads customArg
        /// as "ids$keys", where the ids part is a comma-separated list that Del, Enable and Disable
        /// act on.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // 如果刷新数据, 则重新计算总页数
                    RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                }

                if (!this.LoadMainData(Int32.Parse(pageIndex)))
                {
                    return;
                }

                this.result = new VA.Utils.Control().RenderControl(this.myRepeater);
            }
            else
            {
                // customArg must contain a '$'; if it does not, reading index 1 throws.
                string idsAndKeys = customArg.Split('$')[1];
                string orderId = customArg.Split('$')[0];
                if (orderId.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] ids = orderId.Split(',');

                if (actName == "Del")
                {
                    // Deletion handles one record per request; selecting two or more records only
                    // returns a message.
                    if (ids.Length > 1)
                    {
                        this.result = "每次只能选中一项进行删除！";
                        return;
                    }

                    try
                    {
                        string errorInfo = null;
                        if (!chargeItem.Delete(Int32.Parse(orderId), out errorInfo))
                        {
                            this.result = "删除失败：" + errorInfo;
                            return;
                        }

                        this.result = "删除成功！";

                        // Rows are recounted after a delete so the pager total matches the
                        // remaining rows.
                        RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                    }
                    catch (Exception exp)
                    {
                        this.result = "删除失败：" + exp.Message;
                        return;
                    }
                }

                else if (actName == "Enable")
                {
                    // Each id is updated on its own, and both a false return and an exception
                    // count as a failure. For example, 3 ids with one failure give "共选中 3 条记录，更新成功
                    // 2 条，失败 1 条".
                    int successAmount = 0;
                    int failAmount = 0;
                    foreach (string id in ids)
                    {
                        try
                        {
                            if (!chargeItem.UpdateStatus(id, ((Int32)Core.Enums.ChargeItemStatus.Enabled).ToString("d")))
                            {
                                failAmount++;
                                continue;
                            }
                            successAmount++;
                        }
                        catch (Exception)
                        {
                            failAmount++;
                        }
                    }
                    this.result = "操作完毕！共选中 " + ids.Length + " 条记录，更新成功 " + successAmount + " 条，失败 " + failAmount + " 条！";
                }
                else if (actName == "Disable")
                {
                    // Works like Enable but sets the Disabled status, with the same success and
                    // failure counting per id.
                    int successAmount = 0;
                    int failAmount = 0;
                    foreach (string id in ids)
                    {
                        try
                        {
                            if (!chargeItem.UpdateStatus(id, ((Int32)Core.Enums.ChargeItemStatus.Disabled).ToString("d")))
                            {
                                failAmount++;
                                continue;
                            }
                            successAmount++;
                        }
                        catch (Exception)
                        {
                            failAmount++;
                        }
                    }
                    this.result = "操作完毕！共选中 " + ids.Length + " 条记录，更新成功 " + successAmount + " 条，失败 " + failAmount + " 条！";
                }
            }
        }

        /// <summary>
        /// Fetches every row matching SqlCondition, not just one page, and copies ten named columns
        /// into a new table named "商品字典". Coded values are turned into display text, and the table
        /// is passed to the Excel export helper under that name.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string strOrderBy = (DBConfig.DBVersion == DBVersion.SQL2000)
                ? "cast(RID as int) ASC" : "RID ASC";
            DataTable dtSource = chargeItem.GetDataList(this.SqlCondition, strOrderBy);

            //创建一个表结构
            DataTable dtExport = new DataTable();
            dtExport.TableName = "商品字典";
            //添加表的列信息
            List<DataColumn> columns = new List<DataColumn>() 
            {
                new DataColumn()       
                {
                    ColumnName="Item_Type",
                    Caption="类型"
                },
                new DataColumn()       
                {
                    ColumnName="Item_Code",
                    Caption="代码"
                },
                new DataColumn()       
                {
                    ColumnName="Item_Name",
                    Caption="名称"
                },
                new DataColumn()       
                {
                    ColumnName="Unit",
                    Caption="单位"
                },
                new DataColumn()       
                {
                    ColumnName="Price",
                    Caption="单价"
                },
                new DataColumn()       
                {
                    ColumnName="Commision_Type",
                    Caption="提成类型"
                },
                new DataColumn()       
                {
                    ColumnName="Commision_XS",
                    Caption="提成系数"
                },
                new DataColumn()       
                {
                    ColumnName="Member_Discount",
                    Caption="会员折扣"
                },
                new DataColumn()       
                {
                    ColumnName="Create_Date",
                    Caption="创建日期"
                },
                new DataColumn()       
                {
                    ColumnName="Status",
                    Caption="状态"
                }
            };
            // The template columns never set DataType, so each copied column keeps the default
            // string type.
            foreach (DataColumn dc in columns)
            {
                DataColumn dc1 = new DataColumn();
                dc1.ColumnName = dc.ColumnName;
                dc1.DataType = dc.DataType;
                dc1.Caption = dc.Caption;

                dtExport.Columns.Add(dc1);
            }

            //创建数据
            foreach (DataRow drSource in dtSource.Rows)
            {
                DataRow drExport = dtExport.NewRow();
                //加入数据数据        
                foreach (DataColumn dc in dtExport.Columns)
                {
                    // Every listed column must exist in the source table; if one is missing, the
                    // DataRow indexer throws.
                    drExport[dc.ColumnName] = drSource[dc.ColumnName];

                    // 对于类型的转换
                    if (dc.ColumnName == "Item_Type")
                    {
                        // 内容的转换
                        drExport[dc.ColumnName] = Core.Enums.ChargeItemTypeConverter.Convert_Value_ToText(drSource[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Commision_Type")
                    {
                        // 内容的转换
                        drExport[dc.ColumnName] = Core.Enums.ChargeItemCommisionTypeConverter.Convert_Value_ToText(drSource[dc.ColumnName].ToString());
                    }
                    else if (dc.ColumnName == "Status")
                    {
                        // 内容的转换
                        drExport[dc.ColumnName] = Core.Enums.ChargeItemStatusConverter.Convert_Value_ToText(drSource[dc.ColumnName].ToString());
                    }
                }
                dtExport.Rows.Add(drExport);
            }

            List<DataTable> dts = new List<DataTable>();
            dts.Add(dtExport);
            VA.Utils.ExcelHelper.ExportToExcel_AspNet(dtExport.TableName, dts, "");
        }


        /// <summary>
        /// Builds the query string from both drop-downs, the keyword box and the search field. The
        /// match type is fixed at "1" (substring). The redirect ends this request, so Page_Load
        /// rebuilds the filter on the next GET request.
        /// </summary>
        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            string itemType = ddlItemType.SelectedValue;
            string category = ddlCategory.SelectedValue;

            // Text equal to the tooltip placeholder counts as an empty keyword.
            string keywords = (txtKeyWords.Text.Trim() == keywords_ToolTip) ? "" : txtKeyWords.Text.Trim();
            string searchField = ddlSearchField.SelectedValue;
            string searchType = "1";

            string args = "itemtype=" + itemType + "&category=" + category + "&keywords=" + Server.UrlEncode(keywords) + "&searchfield=" + searchField + "&searchtype=" + searchType;
            if (!String.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                args += "&pagesize=" + Request.QueryString["pagesize"];
            }

            Response.Redirect(Request.CurrentExecutionFilePath + "?" + args, true);
        }

        /// <summary>
        /// Changing a drop-down runs the same redirect as the search button, so the new selection
        /// takes effect at once.
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        protected void ddlChargeItemStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        public void LoadChargeItemStatusItems()
        {
        }

        /// <summary>
        /// The first entry has an empty value and stands for any type. Then each ChargeItemType
        /// value is added, with its integer as the item value and the converter's text as its
        /// label.
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            this.ddlItemType.Items.Add(new ListItem("项目类型", string.Empty));

            Array items = Enum.GetValues(typeof(Core.Enums.ChargeItemType));
            foreach (int item in items)
            {
                ListItem li = new ListItem(Core.Enums.ChargeItemTypeConverter.Convert_Value_ToText(item.ToString()), item.ToString());
                this.ddlItemType.Items.Add(li);
            }
        }

        public void LoadChargeItemCategories()
        {
            // The first entry has an empty value, and an empty category skips the category filter
            // in Page_Load.
            this.ddlCategory.Items.Add(new ListItem("项目分类", string.Empty));

            Core.Business.Goods.ChargeItemCategoryDict chargeItemCategory = new Core.Business.Goods.ChargeItemCategoryDict();
            // An empty condition loads all categories, ordered by code.
            DataTable dtCategories = chargeItemCategory.GetDataList(string.Empty, "Category_Code ASC");

            foreach (DataRow dr in dtCategories.Rows)
            {
                string category_Code = dr["Category_Code"].ToString();
                string category_Name = dr["Category_Name"].ToString();
                this.ddlCategory.Items.Add(new ListItem(category_Name, category_Code));
            }
        }

        protected override Repeater RpMainData
        {
            get { return myRepeater;}
        }

        #region

        /// <summary>
        /// Callers rely on Response.End to stop all further processing after "ok" is written.
        /// </summary>
        protected void ResponseOk()
        {
            // 响应数据
            Response.Write("ok");
            // 结束请求
            Response.End();
        }

        protected void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        #endregion

        #region 添加数据

        /// <summary>
        /// Reads comma-separated item codes from the "keyString" form field. For each code it
        /// copies the dictionary item's type, category, code, name, unit and price into a new
        /// sell-out record, stamps it with the shop, the current time and the operator, then adds
        /// it. A dictionary record with an empty Item_Code is not added.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = String.Empty;
            string keyString = "";
            try
            {
                keyString = Request.Form["keyString"];
                if (string.IsNullOrEmpty(keyString))
                {
                    errorInfo = "01|请选择要添加的项目!";
                    return false;
                }
            }
            catch (Exception exp)
            {
                errorInfo = "数据赋值及校验失败：" + exp.Message;
                return false;
            }

            // 数据操作
            try
            {
                int amount = 0;

                PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemDict chargeItem = new Core.Business.Goods.ChargeItemDict();
                PRINENOR.Modules.BrideDor.Core.Business.MainBiz.SellOutItem sellOutItem = new Core.Business.MainBiz.SellOutItem();

                string resultOfOperate = null;
                string[] itemCodes = keyString.Split(',');
                foreach (string itemCode in itemCodes)
                {
                    try
                    {
                        Core.Model.Goods.ChargeItemDictInfo chargeItemInfo = chargeItem.GetEntityByItemCode(itemCode);
                        Core.Model.MainBiz.SellOutItemInfo sellOutItemInfo = new Core.Model.MainBiz.SellOutItemInfo();
                        sellOutItemInfo.Shop_Code = this.ShopCode;

                        sellOutItemInfo.Item_Type = chargeItemInfo.Item_Type;
                        sellOutItemInfo.Item_Category = chargeItemInfo.Category_Code;
                        sellOutItemInfo.Item_Code = chargeItemInfo.Item_Code;
                        sellOutItemInfo.Item_Name = chargeItemInfo.Item_Name;
                        sellOutItemInfo.Unit = chargeItemInfo.Unit;
                        sellOutItemInfo.Price = chargeItemInfo.Price;

                        sellOutItemInfo.Operate_Date = DateTime.Now;
                        sellOutItemInfo.Operator_Code = this.EmployeeID;
                        sellOutItemInfo.Operator_Name = this.EmployeeName;

                        // A record whose Item_Code is empty is neither added nor counted.
                        if (null != chargeItemInfo && !String.IsNullOrEmpty(chargeItemInfo.Item_Code))
                        {
                            if (sellOutItem.Add(sellOutItemInfo, out resultOfOperate))
                            {
                                amount++;
                            }
                        }
                        else
                        {
                            // 不存在的商品，不予添加，且不用统计
                        }

                    }
                    catch (Exception exp1)
                    {
                        // An exception for one code does not stop the loop. errorInfo keeps the
                        // last message, so the method returns false.
                        resultOfOperate = exp1.Message;
                        errorInfo = exp1.Message;
                    }
                }


                // Success means no item raised an exception. A false return from sellOutItem.Add
                // does not set errorInfo.
                return String.IsNullOrEmpty(errorInfo);
            }
            catch (Exception exp)
            {
                errorInfo = "执行添加时发生异常：" + exp.Message;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Joins the Item_Code of every row matching SqlCondition, in RID order, with commas. For
        /// example, rows A, B and C first build ",A,B,C", and removing the leading comma gives
        /// "A,B,C". No rows give an empty string.
        /// </summary>
        private bool GetAll(out string data, out string errorInfo)
        {
            errorInfo = string.Empty;
            data = string.Empty;
            try
            {
                string strOrderBy = "RID ASC";
                DataTable dtChargeItems = chargeItem.GetDataList(this.SqlCondition, strOrderBy);
                foreach (DataRow dr in dtChargeItems.Rows)
                {
                    string itemCode = dr["Item_Code"].ToString();
                    data = data + "," + itemCode;
                }
                if (data.StartsWith(","))
                {
                    data = data.Remove(0, 1);
                }
                return true;
            }
            catch (Exception exp)
            {
                errorInfo = "01|" + exp.Message;
                return false;
            }
        }

    }
}
