/*
 * Shows a pad menu of chargeable items for one table and accepts the order placed from it. A
 * request with act=add builds an order from parallel posted field arrays, checks it, saves it
 * through Order.Add and answers "ok|" with the new order number. On first load the category list
 * is bound. A filter is then built into the inherited SqlCondition from the category and letter
 * query values, falling back to the first listed category, and LoadMainData binds the matching
 * items to the repeater. Paging requests come back through Act, which rebinds with the same
 * condition and renders the repeater as text into the inherited result.
 */
using System;
using System.Text;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

using PRINENOR.Utils;

using PRINENOR.Controls.Pager;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;

namespace PRINENOR.Modules.BrideDorPad.mainbiz
{
    public partial class diancai : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Item data access used by LoadMainData with the current SqlCondition.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// Filled by LoadChargeItemCategories; the first-load default category is read from its
        /// first row, so that call must come before the filter is built.
        /// </summary>
        private DataTable dtbFoodCategoris = null;

        protected string tableNo;

        protected string ItemType
        {
            get
            {
                // ViewState returns null for a missing key, so reading this before any assignment
                // throws; first load therefore sets it to an empty string.
                return ViewState["ItemType"].ToString();
            }

            set
            {
                ViewState["ItemType"] = value;
            }
        }

        /// <summary>
        /// 页面载入事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
                action = action.ToLower();

                //默认操作结果
                bool actionResult = false;

                // Receives the number of the saved order from Add.
                string bizNo = null;

                //错误提示
                string result = null;

                switch(action)
                {
                    case "add":
                        //新增
                        actionResult = Add(out bizNo, out result);
                        break;
                }

                //判断操作结果
                if (actionResult)
                {
                    // Success is answered as plain text "ok|" plus the order number, and
                    // Response.End stops the page; failures go through ResponseError with Add's
                    // message.
                    Response.Write("ok|" + bizNo);
                    Response.End();
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                    {
                        result = "未知的参数值：act=" + action;
                    }

                    ResponseError(result);
                }

                // Returning keeps an action request from binding the menu.
                return;
            }

            //首次打开页面
            if (!Page.IsPostBack)
            {
                //要点菜的餐台号
                tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    // Response.End stops the request when no table number is given.
                    Response.End();
                }
                // Stored in the hidden field so the add post can read the table number from the
                // form.
                hfTableNo.Value = tableNo;

                //菜式分类
                LoadChargeItemCategories();

                //界面上用于绑定的数据的筛选条件默认为空
                IfSearch = false;

                // Base filter: excludes item codes 00000 and 00001, takes items of this shop plus
                // those under shop code 000, and keeps only enabled ones; the category and letter
                // parts below are appended with AND.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";

                //收费项目类型
                ItemType = "";

                //食物分类
                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category))
                {
                    // A category from the query string takes precedence; its quotes are doubled
                    // after filtering, and the item type is then taken from the itemtype query
                    // value.
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    IfSearch = true;

                    //查询收费项目类别
                    ItemType = Request.QueryString["itemtype"];
                }
                //不传递任何传出条件时，显示第一个食物类别的内容
                else if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)
                {
                    // Without a category, the first row of the category table, ordered by
                    // Item_Type descending and then Category_Code, supplies both the default
                    // category and its item type; with no categories at all, neither is set and
                    // the filter has no category part.
                    string foodCategory = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                    SqlCondition += " AND Category_Code='" + foodCategory + "'";

                    // The category is assigned so the hidden field and title below reflect the
                    // default as well.
                    category = foodCategory;

                    //查询收费项目类别
                    ItemType = dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                }

                //字母索引
                string Letter = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("letter"));
                if (!string.IsNullOrEmpty(Letter))
                {
                    // The letter keeps only items whose input code starts with it; for example,
                    // letter G keeps codes beginning with G.
                    SqlCondition += " AND Input_Code LIKE '" + Letter + "%'";
                    IfSearch = true;
                }

                //为页面元素赋值
                hfItemType.Value = ItemType;
                // The hidden fields record the type and category in effect, whether they came from
                // the query or the default.
                hfItemCategory.Value = category;
                if (!string.IsNullOrEmpty(category))
                {
                    //标题中的收费项目类别名称
                    ChargeItemCategoryDict chargeItemCategory = new ChargeItemCategoryDict();
                    PRINENOR.Modules.BrideDor.Core.Model.Goods.ChargeItemCategoryDictInfo chargeItemCategoryInfo = chargeItemCategory.GetEntity(category);
                    if (chargeItemCategoryInfo != null)
                    {
                        // The title shows the category's name only when the category is found;
                        // otherwise it keeps its markup value.
                        categoryName.InnerHtml = chargeItemCategoryInfo.Category_Name;
                    }
                }

                //绑定数据
                LoadMainData();
            }

        }

        /// <summary>
        /// 绑定数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                // Sorting by Input_Code ascending keeps items grouped by the leading letter that
                // ShowLetterIndex turns into anchors.
                string sortField = "Input_Code";
                string sortOrder = "ASC";

                string strSql = SqlCondition;

                //排序字段和排序方式
                string sortExpression = sortField + " " +sortOrder;

                //查询数据并绑定
                DataTable dtbResult = chargeItem.GetDataList(strSql, sortExpression);
                this.BindData(dtbResult);

                return true;
            }
            catch (Exception ex)
            {
                // On failure the message goes into the inherited result field, and false tells Act
                // to stop before rendering.
                result = "绑定数据时发生异常：" + ex.Message;

                return false;
            }
        }

        /// <summary>
        /// 执行某项请求类型（必须重写，详细的方法说明参见基类）
        /// </summary>
        /// <param name="actName"></param>
        /// <param name="customArg"></param>
        /// <param name="pageIndex"></param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging requests rebind with the SqlCondition kept from first load and render the
            // repeater's markup into result.
            if (actName == "PageTo" ||
                actName == "CompletePageTo")
            {
                //绑定数据
                bool result = LoadMainData();
                if (!result)
                {
                    return;
                }

                //重新绑定数据
                this.result = new PRINENOR.Utils.Control().RenderControl(this.RpMainData);
            }
            else
            {
                // Other requests carry customArg as ids$arg, with ids before the first $ and arg
                // after it; only an empty ids part is answered here, with an ERROR| message.
                string arg = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
            }
        }

        public void LoadChargeItemCategories()
        {
            ChargeItemCategoryDict chargeItemCategoryDict = new ChargeItemCategoryDict();
            // Loads enabled categories of the Food and Product item types; the sort puts higher
            // Item_Type values first and orders codes within each type, which decides the row
            // Page_Load takes as default.
            dtbFoodCategoris = chargeItemCategoryDict.GetDataList(
                                    "Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "' AND (" + 
                                    "Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "'" +
                                    " OR " + 
                                    "Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "'" +
                                    ") ",
                                    "Item_Type DESC, Category_Code ASC");

            //为类型为菜式的数据绑定数据源
            rpFoodCategories.DataSource = dtbFoodCategoris;
            rpFoodCategories.DataBind();
        }

        #region 导航左侧的搜索区
        protected string ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode))
            {
                // Returns the upper-cased first character, so gbjd gives G; an empty code gives an
                // empty string, and DisplayItem uses the result as an anchor name for letter
                // jumps.
                return inputCode.Substring(0, 1).ToUpper();
            }
            else
            {
                return "";
            }
        }
        #endregion

        #region 项目x展示区
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            // Items with an image use that file name under the chargeitem m folder, and items
            // without one get the noImage picture, both at the given width and height.
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/m/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" alt=\"点击图片查看详情\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage-l.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" alt=\"点击图片查看详情\" />";
            }
        }

        protected string ShowStars(int stars)
        {
            StringBuilder sb = new StringBuilder();
            // Appends one star icon per point, so a count of zero or less yields an empty string.
            for (int i = 0; i < stars; i++)
            {
                sb.Append("<img src=\"/app_themes/icons/icon_star.png\" />");
            }

            return sb.ToString();
        }

        protected string DisplayItem(string RID, string itemType, string itemCode, string itemName, string inputCode, string itemImage, string price, string imageWidth, string imageHeight, string stars)
        {
            // Builds one item's markup: a clickable image that calls viewDetail with the item
            // code, a letter anchor, the name, the stars and the price to two decimals (12.5 shows
            // as 12.50). Stars must parse as an integer and price as a decimal, or this throws.
            StringBuilder sbItemInfo = new StringBuilder();

            sbItemInfo.AppendLine("<div class=\"item\">");
            sbItemInfo.AppendLine("<div class=\"itemPic\">");
            sbItemInfo.AppendLine("<a onclick=\"viewDetail('" + itemCode + "');\">" + ShowItemImage(itemImage, imageWidth, imageHeight) + "</a>");
            sbItemInfo.AppendLine("<a name=\"" + ShowLetterIndex(inputCode) + "\"></a>");
            sbItemInfo.AppendLine("</div>");
            sbItemInfo.AppendLine("<div class=\"itemDesc\">");
            sbItemInfo.AppendLine("<h1>" + itemName + "</h1>");
            sbItemInfo.AppendLine("<p>" + ShowStars(int.Parse(stars)) + "</p>");
            sbItemInfo.AppendLine("<p>" + Convert.ToDecimal(price).ToString("F2") + "</p>");
            sbItemInfo.AppendLine("</div>");
            sbItemInfo.AppendLine("</div>");

            return sbItemInfo.ToString();
        }

        #endregion

        #region 后台操作
        /// <summary>
        /// 新增
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            // Both outputs start empty, so an early false return leaves bizNo empty and errorInfo
            // holding the reason.
            bizNo = string.Empty;
            errorInfo = string.Empty;
            OrderInfo orderInfo = new OrderInfo();

            //订单主表数据------------------------------------------------
            //餐台号
            string tableNo = string.Empty;
            //就餐人数
            string customerQuantity = string.Empty;
            //备注
            string remark = string.Empty;
            //订单消费总金额
            string totalAmount = string.Empty;
            //服务员名称
            string waiterName = string.Empty;
            //服务员
            string waiterCode = string.Empty;

            //订单详情副表数据------------------------------------------------
            //消费记录详情集合
            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();

            #region 数据赋值及校验

            //收费项目类型
            string itemType = string.Empty;
            //收费项目类别
            string itemCategory = string.Empty;
            //收费项目名称
            string itemName = string.Empty;
            //收费项目代码
            string itemCode = string.Empty;
            //项目单位
            string unit = string.Empty;
            //单价
            string price = string.Empty;
            //数量
            string quantity = string.Empty;
            //金额
            string amount = string.Empty;
            //做法
            string zuofa = string.Empty;
            //是否让点
            string donateFlag = string.Empty;

            try
            {
                //获取订单主表传入的数据
                tableNo = Request.Form["hfTableNo"];
                customerQuantity = Request.Form["hfCustomerQuantity"];
                customerQuantity = "1";
                totalAmount = Request.Form["hfTotalAmount2"];

                waiterName = EmployeeName;
                waiterCode = EmployeeID;

                //获取订单详情表传入的数据
                totalAmount = Request.Form["hfTotalAmount2"];

                // Each of these names is posted once per ordered line, so the arrays correspond by
                // index; a missing name makes GetValues return null, and a short array fails on
                // indexing, both ending in the catch below.
                string[] itemType2 = Request.Form.GetValues("hfItemType2");
                string[] itemCategory2 = Request.Form.GetValues("hfItemCategory2");
                string[] itemName2 = Request.Form.GetValues("hfItemName2");
                string[] itemCode2 = Request.Form.GetValues("hfItemCode2");
                string[] unit2 = Request.Form.GetValues("hfUnit2");
                string[] price2 = Request.Form.GetValues("hfPrice2");
                string[] quantity2 = Request.Form.GetValues("txtQuantity2");
                string[] amount2 = Request.Form.GetValues("hfAmount2");
                string[] zuofa2 = Request.Form.GetValues("txtZuofa2");
                string[] donateFlag2 = Request.Form.GetValues("hfDonate2");

                OrderItemInfo orderItemInfo = null;

                // totalAmount3 is the client's total; totalAmount4 accumulates the server's own
                // sum for comparison.
                decimal totalAmount3 = decimal.Parse(totalAmount);
                decimal totalAmount4 = 0;
                // The line count is taken from the item name array, and every other array is read
                // at the same index.
                for (int i = 0; i < itemName2.Length; i++)
                {
                    itemType = itemType2[i];
                    itemCategory = itemCategory2[i];
                    itemName = itemName2[i];
                    itemCode = itemCode2[i];
                    unit = unit2[i];
                    price = price2[i];
                    quantity = quantity2[i];
                    amount = amount2[i];
                    zuofa = zuofa2[i];
                    donateFlag = donateFlag2[i];

                    //将数据赋值到数据实体对象里
                    orderItemInfo = new OrderItemInfo();
                    orderItemInfo.Item_Type = itemType;
                    orderItemInfo.Item_Category = itemCategory;
                    orderItemInfo.Item_Name = itemName;
                    orderItemInfo.Item_Code = itemCode;
                    orderItemInfo.Unit = unit;
                    orderItemInfo.Price = decimal.Parse(price);
                    orderItemInfo.Quantity = decimal.Parse(quantity);
                    // Amount is recomputed on the server as Price times Quantity.
                    orderItemInfo.Amount = orderItemInfo.Price * orderItemInfo.Quantity;
                    orderItemInfo.Zuofa = zuofa;
                    orderItemInfo.Donate_Flag = donateFlag;

                    //数据校验(单价和数量均不能为负数)

                    if(orderItemInfo.Price < 0 || orderItemInfo.Quantity < 0)
                    {
                        // A negative price or quantity throws here and is reported by the outer
                        // catch with its prefix.
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    // Only lines flagged as not donated count toward the total; for example, 2 ×
                    // 12.50 not donated plus 1 × 10 donated gives 25.00.
                    if(donateFlag == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        totalAmount4 += orderItemInfo.Amount;
                    }

                    //加入到列表中
                    orderItems.Add(orderItemInfo);
                }

                //对订单进行字段数据校验-----------------------------------------------------------

                if (string.IsNullOrEmpty(tableNo))
                {
                    // Messages prefixed 01| are field-validation errors; this check runs only
                    // after every line has parsed, so a bad line is reported first.
                    errorInfo = "01|“餐台号”不能为空!";
                    return false;
                }

                if (string.IsNullOrEmpty(customerQuantity))
                {
                    errorInfo = "01|“就餐人数”不能为空!";
                    return false;
                }
                else
                {
                    try
                    {
                        // A count that fails to parse, or is zero or less, lands in the inner
                        // catch and gets the same invalid-count message.
                        int customerQuantity2 = int.Parse(customerQuantity);
                        if(customerQuantity2 <= 0)
                        {
                            throw new Exception("算数溢出！");
                        }
                    }
                    catch
                    {
                        errorInfo = "01|“就餐人数”填写无效!";
                        return false;
                    }
                }

                // Decimal comparison is exact but ignores trailing zeros, so a client total of
                // 25.0 matches a server sum of 25.00, while 24.99 is rejected.
                if (totalAmount3 != totalAmount4)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (totalAmount3 < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                if (orderItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                if (!string.IsNullOrEmpty(waiterName))
                {
                    // A waiter name with an empty code or the -9999 code is refused; -9999 with no
                    // name counts as no waiter and is cleared below.
                    if(string.IsNullOrEmpty(waiterCode) || waiterCode == "-9999")
                    {
                        errorInfo = "01|服务员必须从列表中选择，不能自由输入！";
                        return false;
                    }
                }

                //对于未选中服务员的情况
                if (waiterCode == "-9999")
                {
                    waiterCode = "";
                }

            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;

                return false;
            }
            #endregion

            //生成订单
            orderInfo.Shop_Code = ShopCode;
            // The order is stored as a Dianneixiaofei order from a Pad device, with customer type
            // FreeCustomer and no card, member or booking; NULL_DATE marks the absent booking
            // time, and the logged-in employee is recorded as the order man.
            orderInfo.Shop_Name = ShopName;
            orderInfo.Order_Type = ((int)OrderType.Dianneixiaofei).ToString("d");
            //订单主表
            orderInfo.Table_No = tableNo;
            orderInfo.Sub_Table_Nos = "";
            orderInfo.CardNo = string.Empty;
            orderInfo.MemberID = string.Empty;
            orderInfo.Customer_Name = string.Empty;
            orderInfo.Customer_Sex = string.Empty;
            orderInfo.MobileNo = string.Empty;
            orderInfo.Customer_Type = ((int)ConsumeCharge.CustomerType.FreeCustomer).ToString("d");
            orderInfo.Customer_Quantity = int.Parse(customerQuantity);
            // Order_Costs takes the client total, which the check above has shown equal to the
            // server sum.
            orderInfo.Order_Costs = decimal.Parse(totalAmount);
            orderInfo.Appointment_DateTime = DateHelper.NULL_DATE;
            orderInfo.Order_Date = DateTime.Now;
            orderInfo.OrderMan_Code = EmployeeID;
            orderInfo.OrderMan_Name = EmployeeName;
            orderInfo.OrderMan_Type = ((int)OrderManType.Employee).ToString("d");
            orderInfo.Zuofa = string.Empty;
            orderInfo.Waiter_Code = waiterCode;
            orderInfo.Waiter_Name = waiterName;
            orderInfo.Remark = remark;
            orderInfo.Order_Status = ((int)OrderStatus.Valid).ToString("d");
            orderInfo.Order_Biz_Status = ((int)OrderBizStatus.NewOrder).ToString("d");
            orderInfo.Device_Type = ((int)DeviceType.Pad).ToString("d");

            //订单详情副表
            orderInfo.OrderItems = orderItems;

            //新增
            try
            {
                string result = null;
                // Order.Add receives the system configuration and returns the new order number in
                // bizNo; on a false result its message is passed on unchanged.
                bool actionResult = new Order().Add(orderInfo, SystemConfig, out bizNo, out result);
                if (actionResult)
                {
                    return true;
                }
                else
                {
                    errorInfo = result;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions while saving become a message instead of escaping Page_Load.
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        /// <summary>
        ///添加该事件是为了找到绑定数据的关键控件(必须重写，详细的方法说明参见基类)
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get
            {
                // Returns the repeater that item rows are bound to, for the base class's data
                // binding.
                return myRepeater;
            }
        }
    }
}
