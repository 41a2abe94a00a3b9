/*
 * Saves a customer's dish order for the table held in the session cookie. A request with an act
 * query value is an action call. With act=add, the posted comma-joined item arrays are turned into
 * order items; these items and the posted total are checked, an OrderInfo is filled, and it is
 * saved through Order.Add. The reply is ok| followed by the serial number, or an error text. With
 * act=setsession, a table and its open order number are stored in the cookie and the browser is
 * redirected. Without act, the first load copies TableNo and CustomerQuantity from the cookie into
 * hidden fields, or redirects to the default page when the cookie is missing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;
using PRINENOR.Utils;

using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using static PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;


using Table = PRINENOR.Modules.BrideDor.Core.Business.Basic.Table;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class customer_order_create_takenfood : BasePage_EditList_NoFresh_Customer
    {
        #region Page Events

        /// <summary>
        /// Set only on first load, from the cookie.
        /// </summary>
        protected string tableNo;


        /// <summary>
        /// 页面载入
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any act value makes the request an action call. The return at the end of this block
            // skips the page-load path below.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();

                bool result = false;
                string bizSerialNo = null;
                string errorInfo = null;
                // Only "add" and "setsession" are handled. Any other value leaves result false and
                // reaches ResponseError with errorInfo still null.
                switch (act)
                {
                    case "add":
                        result = Add(out bizSerialNo, out errorInfo);
                        break;
                    case "setsession":
                        // Returns at once because SetSession ends with a redirect or an alert
                        // rather than an ok/error text.
                        SetSession();
                        return;
                }

                // A successful save answers with the text "ok|" plus the serial number returned by
                // Order.Add, then ends the response.
                if (result)
                {
                    Response.Write("ok|" + bizSerialNo);
                    Response.End();
                }
                else
                {
                    if (string.IsNullOrEmpty(act))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    // Error texts from Add keep their own prefixes, such as "01|", when passed on.
                    ResponseError(errorInfo);
                }

                return;
            }

            //页面首次加载
            if (!Page.IsPostBack)
            {
                //获取本地cookie中的餐台信息
                HttpCookie tableCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                // Same cookie check as the menu page. Without a TableNo the visitor goes back to
                // the default page.
                if (tableCookie == null
                    || string.IsNullOrEmpty(tableCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }
                this.tableNo = tableCookie["TableNo"];

                if (string.IsNullOrEmpty(tableNo))
                {
                    Response.Write("[TableNo]的值无效！");
                    Response.End();
                }
                hfTableNo.Value = tableNo;

                // The customer count comes from the same cookie. Add later reads a form value of
                // the same name.
                hfCustomerQuantity.Value = tableCookie["CustomerQuantity"];
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 添加新记录
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            // Both out values start empty, so every return path leaves them set. bizNo receives a
            // serial only from a successful Order.Add.
            bizNo = string.Empty;
            errorInfo = string.Empty;

            //声明对象
            OrderInfo orderInfo = new OrderInfo();

            //局部变量
            string hfTableNo = string.Empty;
            string hfCustomerQuantity = string.Empty;
            string hfWaiterCode = string.Empty;
            string hfWaiterName = string.Empty;
            string hfRemark = string.Empty;
            string hfTotalAmount = string.Empty;

            //存储消费清单
            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();

            #region 赋值局部变量
            try
            {
                // Table number, customer count and total are read from the posted form, not the
                // cookie. The cookie is read again only for the mobile number.
                hfTableNo = Request.Form["hfTableNo"];
                hfCustomerQuantity = Request.Form["hfCustomerQuantity"];
                hfTotalAmount = Request.Form["hfTotalAmount"];

                // Waiter and remark are fixed to empty here, so neither waiter check below fails
                // on this page.
                hfWaiterCode = "";
                hfWaiterName = "";
                hfRemark = "";

                // Each item field arrives as one comma-joined value, in the same order for every
                // field, so index i in all the arrays is one dish. Values therefore must not
                // contain commas. A missing field makes Split throw, and the outer catch below
                // reports it.
                string[] hfItemType = Request.Form["hfItemType"].Split(',');
                string[] hfItemCategory = Request.Form["hfItemCategory"].Split(',');
                string[] hfItemName = Request.Form["hfItemName"].Split(',');
                string[] hfItemCode = Request.Form["hfItemCode"].Split(',');
                string[] hfUnit = Request.Form["hfUnit"].Split(',');
                string[] hfPrice = Request.Form["hfPrice"].Split(',');
                string[] txtQuantity = Request.Form["txtQuantity"].Split(',');
                string[] hfAmount = Request.Form["hfAmount"].Split(',');
                // Cooking notes are read with GetValues instead of Split, so a note can contain
                // commas. There must still be one entry per dish.
                string[] txtZuofa = Request.Form.GetValues("txtZuofa");
                string[] hfDonate = Request.Form["hfDonate"].Split(',');

                OrderItemInfo orderItem = null;

                // A non-numeric posted total throws into the outer catch before any item is read.
                decimal totalAmount = decimal.Parse(hfTotalAmount);
                decimal calculateTotalAmount = 0;
                // The length of hfItemName drives the loop. Every other array needs at least that
                // many entries; otherwise the index throws into the outer catch.
                for (int i = 0; i < hfItemName.Length; i++)
                {
                    string itemType = hfItemType[i];
                    string itemCategory = hfItemCategory[i];
                    string itemName = hfItemName[i];
                    string itemCode = hfItemCode[i];
                    string unit = hfUnit[i];
                    string price = hfPrice[i];
                    string quantity = txtQuantity[i];
                    string amount = hfAmount[i];
                    string zuofa = txtZuofa[i];
                    string donateFlag = hfDonate[i];

                    orderItem = new OrderItemInfo();
                    orderItem.Item_Type = itemType;
                    orderItem.Item_Category = itemCategory;
                    orderItem.Item_Name = itemName;
                    orderItem.Item_Code = itemCode;
                    orderItem.Unit = unit;
                    orderItem.Price = decimal.Parse(price);
                    orderItem.Quantity = decimal.Parse(quantity);
                    // Amount is recomputed from price and quantity, e.g. 12.5 × 2 = 25.
                    orderItem.Amount = orderItem.Price * orderItem.Quantity;
                    orderItem.Zuofa = zuofa;
                    orderItem.Donate_Flag = donateFlag;

                    // A negative price or quantity throws, so the whole order fails with the
                    // catch's prefix added to this message.
                    if (orderItem.Price < 0
                        || orderItem.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    //赠送的项目不计入总金额
                    if (donateFlag == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString())
                    {
                        // Only items whose flag equals the No value are summed; any other flag
                        // value is left out. Example: dishes of 25 and 10, with the 10 donated,
                        // give 25.
                        calculateTotalAmount += orderItem.Amount;
                    }

                    orderItems.Add(orderItem);
                }

                #region 校验逻辑

                // These checks run after the loop, so a malformed item list reports its own error
                // first.
                if (string.IsNullOrEmpty(hfTableNo))
                {
                    errorInfo = "01|“餐台号”不能为空!";
                    return false;
                }

                if (string.IsNullOrEmpty(hfCustomerQuantity))
                {
                    errorInfo = "01|“就餐人数”不能为空!";
                    return false;
                }

                try
                {
                    // The count must parse as a positive int. Zero, a negative number or
                    // unparsable text all lead to the same message through the inner catch.
                    int tempInt = int.Parse(hfCustomerQuantity);
                    if (tempInt <= 0)
                    {
                        throw new Exception("算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|“就餐人数”填写无效!";
                    return false;
                }

                // Exact decimal comparison between the posted total and the computed sum. For
                // example, 35.00 and 35.000 are equal as decimals, but 34.99 against 35 fails.
                if (totalAmount != calculateTotalAmount)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (totalAmount < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                if (orderItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                if (!string.IsNullOrEmpty(hfWaiterName))
                {
                    if (string.IsNullOrEmpty(hfWaiterCode) || hfWaiterCode == "-9999")
                    {
                        errorInfo = "01|服务员必须从列表中选择，不能自由输入！";
                        return false;
                    }
                }

                //不能识别的服务员
                if (hfWaiterCode == "-9999")
                {
                    // The -9999 code is replaced by an empty string, so that value is never saved
                    // as Waiter_Code.
                    hfWaiterCode = "";
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Any parse, index or validation exception in this block ends here, with its
                // message prefixed.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }
            #endregion

            #region 赋值
            // Shop values come from the base page. Order type is fixed to Dianneixiaofei, customer
            // type to free customer, device to mobile, and the status to valid and new order.
            orderInfo.Shop_Code = ShopCode;
            orderInfo.Shop_Name = ShopName;
            orderInfo.Order_Type = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Dianneixiaofei).ToString();
            orderInfo.Table_No = hfTableNo;
            orderInfo.Sub_Table_Nos = "";
            orderInfo.CardNo = string.Empty;
            orderInfo.MemberID = string.Empty;
            orderInfo.Customer_Name = string.Empty;
            orderInfo.Customer_Sex = string.Empty;
            orderInfo.MobileNo = string.Empty;
            orderInfo.Customer_Type = ((int)CustomerType.FreeCustomer).ToString();
            // Parses the same text that passed the positive-count check above, so it does not
            // throw here.
            orderInfo.Customer_Quantity = int.Parse(hfCustomerQuantity);
            // The posted total is stored as the order cost. The check above ensured it equals the
            // sum of the non-donated amounts.
            orderInfo.Order_Costs = decimal.Parse(hfTotalAmount);
            // The helper's null date marks the order as having no appointment.
            orderInfo.Appointment_DateTime = DateHelper.NULL_DATE;
            orderInfo.Order_Date = DateTime.Now;
            orderInfo.OrderMan_Code = string.Empty;
            orderInfo.OrderMan_Name = string.Empty;
            orderInfo.OrderMan_Type = ((int)OrderManType.Employee).ToString();
            orderInfo.Zuofa = string.Empty;
            orderInfo.Waiter_Code = hfWaiterCode;
            orderInfo.Waiter_Name = hfWaiterName;
            orderInfo.Remark = hfRemark;
            orderInfo.Order_Status = ((int)OrderStatus.Valid).ToString();
            orderInfo.Order_Biz_Status = ((int)OrderBizStatus.NewOrder).ToString();
            orderInfo.Device_Type = ((int)DeviceType.Mobile).ToString();
            orderInfo.OrderItems = orderItems;
            #endregion

            //C#中如果引用的对象是方法的out出参，但在方法中没有将其实例化，
            //则应该在调用该方法前先将其初始化为string.Empty
            string errorMsg = null;

            //获取本地cookie中的手机号
            HttpCookie tableCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
            // The mobile number is taken from the cookie only when the cookie still holds a
            // TableNo; otherwise MobileNo stays empty.
            if (tableCookie != null && !string.IsNullOrEmpty(tableCookie["TableNo"]))
            {
                orderInfo.MobileNo = tableCookie["MobileNo"];
            }

            bizNo = string.Empty;
            try
            {
                // On success Order.Add returns the serial through bizNo; on failure it returns a
                // reason through errorMsg. Exceptions are turned into an error text instead of
                // propagating.
                if (new Order().Add(orderInfo, SystemConfig, out bizNo, out errorMsg))
                {
                    return true;
                }
                else
                {
                    errorInfo = errorMsg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Looks up the table named in the query string for the current shop. A missing table shows
        /// an alert. A table with no Order_No sends the browser to the empty-table page. Otherwise
        /// TableNo and OrderNo are written into the cookie and the browser goes to the order view.
        /// </summary>
        private void SetSession()
        {

            string tableNo = Request.QueryString["tableno"];

            TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);

            if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
            {
                JsHelper2013.Alert(ClientScript, this, tableNo + "号台不存在或已经删除！");
                return;
            }

            if (string.IsNullOrEmpty(tableInfo.Order_No))
            {
                Response.Redirect("customer_order_view_emptytable.aspx?tableno=" + tableNo, true);
                return;
            }

            // Reuses the request cookie when there is one, so other sub-values such as
            // CustomerQuantity and MobileNo are sent back with it.
            HttpCookie tableCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"] ?? new HttpCookie("CUSTOMER_CREATEORDER_SESSIONINFO");
            tableCookie["TableNo"] = tableNo;
            tableCookie["OrderNo"] = tableInfo.Order_No;

            Response.Cookies.Add(tableCookie);

            Response.Redirect("customer_order_edit_view.aspx", true);
        }

        #endregion
    }
}
