/*
 * Lets a tablet add dishes to an existing order. The first load validates orderno and stores the
 * order number, table number and data version in hidden fields. It also lists the order's current
 * items and loads the enabled food and product categories. It then builds the charge-item filter
 * from shop, status, category and an optional first letter, and binds that list. A later
 * act=addnew request posts parallel per-item form fields. AddNew rebuilds them into OrderItemInfo
 * objects, recomputes the total on the server, compares it with the client's total, and calls
 * AppendItems with the data version from the first load. LoadChargeItemCategories must run before
 * the filter is built, because the default category comes from its first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.FX.WebBase;

namespace PRINENOR.Modules.BrideDorPad.mainbiz
{
    public partial class order_edit_addfood : BasePage_EditList_NoFresh
    {
        protected OrderInfo orderInfo = null;
        private ChargeItemDict chargeItem = new ChargeItemDict();
        private Order order = new Order();
        /// <summary>
        /// Filled by LoadChargeItemCategories. Page_Load reads its first row for the default
        /// category and type, so the load must happen before the filter is built.
        /// </summary>
        private DataTable dtbFoodCategoris;

        #region {Property}

        protected string ItemType
        {
            // Reading this before any value has been set throws, because the ViewState lookup
            // yields null. Page_Load assigns "" on the first load before any read.
            get { return ViewState["ItemType"].ToString(); }
            set { ViewState["ItemType"] = value; }
        }

        #endregion

        #region {Page_Load}

        private void Page_Load(object sender, EventArgs e)
        {
            #region {获取参数的值}

            // 【加菜】
            string act = Request.QueryString["act"];
            // A request with act is a command call. The result is written directly and the
            // page-building code below is skipped.
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool flag = false;
                string strErrorInfo = null;

                switch (act)
                {
                    case "addnew":
                        flag = AddNew(out strErrorInfo);
                        break;
                }

                if (flag)
                    this.ResponseOk();
                else
                {
                    if (string.IsNullOrEmpty(strErrorInfo))
                    {
                        // An unmatched act leaves strErrorInfo null, so the reply names the
                        // unknown value.
                        strErrorInfo = "未知的参数值：act=" + act;
                    }
                    this.ResponseError(strErrorInfo);
                }

                return;
            }

            #endregion

            if (!Page.IsPostBack)
            {
                string orderNo = Request.QueryString["orderno"];

                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                    return;
                }

                // 记录不存在
                orderInfo = order.GetEntity(orderNo, true);
                // An entity whose Order_No is empty counts as missing, the same as null.
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                    return;
                }

                #region {加载隐藏数据}

                hfKey.Value = orderInfo.Order_No;
                hfTableNo.Value = orderInfo.Table_No;
                // The version read here goes back to AddNew in the hidden field and is passed to
                // AppendItems.
                this.hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();

                // The order's existing items are bound to their own repeater, separate from the
                // charge-item list.
                rpOldOrderItems.DataSource = orderInfo.OrderItems;
                rpOldOrderItems.DataBind();

                #endregion

                // This must run before the category logic below, which reads dtbFoodCategoris.
                LoadChargeItemCategories();

                IfSearch = false;
                // The base filter excludes two fixed item codes, keeps items belonging to the
                // current shop or to shop "000", and keeps only enabled items.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + this.ShopCode + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";
                this.ItemType = "";

                // 根据分类加载加载
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(this.context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category))
                {
                    // The category from the query string has already passed through
                    // SecurityHelper; its single quotes are also doubled here. ItemType then comes
                    // from the itemtype query parameter.
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    IfSearch = true;
                    this.ItemType = Request.QueryString["itemtype"];
                }
                else
                {
                    // With no category given, the first category row becomes the default, and its
                    // Item_Type becomes ItemType. The rows are sorted by Item_Type DESC and then
                    // Category_Code ASC. If no categories load, no category clause is added and
                    // category stays empty.
                    if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)
                    {
                        string flist = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                        SqlCondition += " AND Category_Code='" + flist + "'";

                        category = flist;
                        this.ItemType = dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                    }
                }

                // 根据字母索引加载
                string letter = SecurityHelper.FiltrateSqlInjectionCharacters(this.context.GetStringFromQueryString("letter"));
                if (!string.IsNullOrEmpty(letter))
                {
                    // This is a prefix match on Input_Code. For example, letter "b" adds
                    // Input_Code LIKE 'b%'.
                    SqlCondition += " AND Input_Code LIKE '" + letter.Replace("'", "''") + "%'";
                    IfSearch = true;
                }

                #region {处理原来记录的itemType}

                // The hidden fields carry the chosen type and category to the client page.
                hfItemType.Value = this.ItemType;
                hfItemCategory.Value = category;

                if (!string.IsNullOrEmpty(category))
                {
                    ChargeItemCategoryDict bizChargeItemCategory = new ChargeItemCategoryDict();
                    ChargeItemCategoryDictInfo chargeItemCategory = bizChargeItemCategory.GetEntity(category);

                    // The category name is shown only when GetEntity finds the category; otherwise
                    // the anchor keeps its markup content.
                    if (chargeItemCategory != null) this.categoryName.InnerHtml = chargeItemCategory.Category_Name;
                }

                #endregion

                LoadMainData();
            }
        }

        #endregion

        #region {业务操作}

        #region {LoadMainData}

        private bool LoadMainData()
        {
            try
            {
                //绑定主页面数据
                string orderBy = "Input_Code ASC";

                // Sorting by Input_Code ascending keeps the list in the same order as the letter
                // index.
                DataTable dtb = chargeItem.GetDataList(SqlCondition, orderBy);
                // BindData is called even when the table is empty; this page has no separate
                // empty-state label.
                this.BindData(dtb);
                return true;
            }
            catch (Exception e)
            {
                this.result = "绑定数据时发生异常：" + e.Message;
                return false;
            }
        }

        #endregion LoadMainData

        #endregion

        #region {主操作区: Act}

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // Paging actions reload with the current SqlCondition and return the repeater's
                // rendered markup through result.
                if (!LoadMainData()) return;
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
                return;
            }

            string ids = customArg.Split('$')[1];
            string prerequisite = customArg.Split('$')[0];
            if (prerequisite.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] spids = prerequisite.Split(','); //用逗号分割
        }

        #endregion

        #region {加载}

        #region {加载项目分类}

        public void LoadChargeItemCategories()
        {
            ChargeItemCategoryDict bizChargeItemCategory = new ChargeItemCategoryDict();

            // Only enabled categories whose item type is Food or Product are kept. The sort order
            // decides which category Page_Load picks as the default.
            this.dtbFoodCategoris = bizChargeItemCategory.GetDataList("Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "' AND ("
                + "Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' OR "
                + "Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "') ", "Item_Type DESC, Category_Code ASC");

            rpFoodCategories.DataSource = dtbFoodCategoris;
            rpFoodCategories.DataBind();
        }

        #endregion
        
        #region {ShowLetterIndex，ShowItemImage，ShowStars}

        protected String ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode))
            {
                // Returns the first character in upper case, so "gbrs" gives "G". A null or empty
                // code gives "".
                return inputCode.Substring(0, 1).ToUpper();
            }

            return "";
        }

        protected String ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            if (!string.IsNullOrEmpty(itemImage))
            {
                // The width and height strings are inserted exactly as given. A missing image name
                // falls back to the placeholder image below.
                return "<img src=\"/resources/pics/chargeitem/m/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }

            return "<img src=\"/admin/images/itemimage/noImage-l.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
        }

        protected String ShowStars(int stars)
        {
            StringBuilder str = new StringBuilder();
            // Emits one star icon per unit. A zero or negative count gives an empty string.
            for (int i = 0; i < stars; i++)
            {
                str.Append("<img src=\"/app_themes/icons/icon_star.png\" />");
            }

            return str.ToString();
        }

        #endregion 

        #endregion

        #region {新增}

        private bool AddNew(out string errorInfo)
        {
            errorInfo = string.Empty;

            // 源数据
            string orderNo = Request.Form["hfKey"];
            // This is the version stored on the first load; it is parsed to int when AppendItems
            // is called.
            string strDataVersionNum = Request.Form["hfDataVersionNum"];

            #region {取数据}

            OrderInfo orderInfo = new OrderInfo();

            // 取数据
            try
            {
                // The order is read again with false, whereas the first load passes true. Here it
                // is only checked for existence.
                orderInfo = order.GetEntity(orderNo, false);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    errorInfo = "该单子不存在或已经删除！";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();
            try
            {
                string itemTypes = Request.Form["hfItemType2"];
                string itemCategories = Request.Form["hfItemCategory2"];
                string itemCodes = Request.Form["hfItemCode2"];
                string unites = Request.Form["hfUnit2"];
                string prices = Request.Form["hfPrice2"];
                string quantities = Request.Form["txtQuantity2"];
                string amounts = Request.Form["hfAmount2"];
                string donateFlags = Request.Form["hfDonate2"];

                // Most fields arrive as one comma-joined string, with the entries for item i at
                // index i in every array. Names and zuofa are read with GetValues instead, so a
                // comma inside those values does not shift the entries.
                string[] aItemTypes = itemTypes.Split(',');
                string[] aItemCategories = itemCategories.Split(',');
                string[] aItemNames = Request.Form.GetValues("hfItemName2");
                string[] aItemCodes = itemCodes.Split(',');
                string[] aUnites = unites.Split(',');
                string[] aPrices = prices.Split(',');
                string[] aQuantities = quantities.Split(',');
                string[] aAmounts = amounts.Split(',');
                string[] aZuofas = Request.Form.GetValues("txtZuofa2");
                string[] aDonateFlags = donateFlags.Split(',');

                // 赋值
                OrderItemInfo orderItem = null;
                // The client's total is the value being checked. A parse failure is caught below
                // and reported as an assignment error.
                decimal totalAmount = decimal.Parse(Request.Form["hfTotalAmount2"]);    // 新增的菜品清单总金额（由前端传来的值，即被校验值）
                decimal totalAmount2 = 0.00M;   // 新增的菜品清单总金额（由后台进行计算）
                // The loop count comes from aItemNames. Every other array must have at least as
                // many entries, or the index exception is caught below and the whole batch is
                // rejected.
                for (int i = 0; i < aItemNames.Length; i++)
                {
                    string itemType = aItemTypes[i];
                    string itemCategory = aItemCategories[i];
                    string itemName = aItemNames[i];
                    string itemCode = aItemCodes[i];
                    string unit = aUnites[i];
                    string price = aPrices[i];
                    string quantity = aQuantities[i];
                    string amount = aAmounts[i];

                    #region {激活风味}

                    string zuofa = aZuofas[i];

                    #endregion 

                    string donateFlag = aDonateFlags[i];

                    orderItem = new OrderItemInfo();
                    orderItem.Item_Type = itemType;
                    orderItem.Item_Category = itemCategory;
                    orderItem.Item_Name = itemName;
                    orderItem.Item_Code = itemCode;
                    orderItem.Unit = unit;
                    orderItem.Price = decimal.Parse(price);
                    orderItem.Quantity = decimal.Parse(quantity);
                    // Amount is recomputed from Price times Quantity and does not use hfAmount2.
                    // For example, 12.50 × 2 = 25.00.
                    orderItem.Amount = orderItem.Price * orderItem.Quantity;

                    #region {激活风味}

                    orderItem.Zuofa = zuofa;

                    #endregion 

                    orderItem.Donate_Flag = donateFlag;

                    #region {数据校验} 

                    // One negative price or quantity throws and rejects the whole batch through
                    // the catch below.
                    if (orderItem.Price < 0 || orderItem.Quantity < 0) throw new Exception("单价和数量均不能为负数！");
                    
                    // Only items that are not donated count toward the server total; donated items
                    // are still added to the list. For example, 20×1 not donated plus 8×2 donated
                    // gives totalAmount2 = 20, which the client must match.
                    if (donateFlag == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        totalAmount2 += orderItem.Amount;
                    }

                    #endregion

                    orderItems.Add(orderItem);
                }

                #region {检查总金额是否相等}

                // This is exact decimal equality. 25.00 equals 25 because decimal equality ignores
                // scale, but 24.99 does not.
                if (totalAmount != totalAmount2)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (totalAmount < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！"; ;
                    return false;
                }

                // With no items both totals are 0, so the checks above pass and this check catches
                // the empty list.
                if (orderItems.Count == 0)
                {
                    errorInfo = "加菜清单不能为空！"; ;
                    return false;
                }

                #endregion
            }
            catch(Exception e)
            {
                errorInfo = "数据赋值及校验失败：" + e.Message;
                return false;
            }

            #endregion

            // 调用业务操作方法
            try
            {
                string orderResult = null;
                // The Pad device type is sent as its integer value formatted as text.
                string ownerDevice = ((int)DeviceType.Pad).ToString("d");
                // AppendItems receives the version from the first load. A version parse failure is
                // caught below, and on a false return orderResult holds the error text.
                bool bIfSuccess = order.AppendItems(orderNo, this.EmployeeID, this.EmployeeName, int.Parse(strDataVersionNum), ownerDevice, orderItems, out orderResult);
                if (bIfSuccess)
                {
                    return true;
                }
                else
                {
                    errorInfo = orderResult;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行时发生异常：" + e.Message;
                return false;
            }
        }

        #endregion

        #region {绑定数据}

        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }

        #endregion
    }
}
