/*
 * Creates a dine-in order for a table from item lists posted by the client. A request with act=add
 * runs Add and writes "ok|" followed by the new order number; a failure or an unknown act goes to
 * the base page's ResponseError. Without act, a first GET only needs a tableno query value, which
 * it stores in hfTableNo so the later add post sends it back. Add pairs comma-separated hidden
 * field values by index into order items and checks them against the posted total. It then fills
 * an OrderInfo with fixed dine-in, walk-in customer and mobile settings and passes it to the Order
 * business object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class neworder_edit : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Set only on a first GET, from the tableno query value.
        /// </summary>
        protected string tableNo;

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Command requests are answered here, and every path ends with Response.End or a
            // return, so the page setup below is skipped.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool success = false;
                string bizNo = null;
                string errorInfo = null;
                switch (act)
                {
                    case "add":
                        {
                            success = Add(out bizNo, out errorInfo);
                            if (success)
                            {
                                Response.Write("ok|" + bizNo);
                                // Response.End stops the request after writing, so the
                                // ResponseError call below only runs when Add fails or the act is
                                // unknown.
                                Response.End();
                            }
                            break;
                        }
                    default:
                        {
                            if (!string.IsNullOrEmpty(act))
                            {
                                errorInfo = "未知的参数值：act=" + act;
                            }
                            break;
                        }
                }
                ResponseError(errorInfo);
                return;
            }

            if (!Page.IsPostBack)
            {
                this.tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(this.tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    Response.End();
                }

                // Stored so the client can post it back as hfTableNo when it calls act=add.
                hfTableNo.Value = this.tableNo;
            }
        }

        /// <summary>
        /// Returns true with bizNo set by Order.Add, or false with errorInfo. The posted values are
        /// parallel lists in which position N of each list belongs to item N; for example,
        /// hfItemName "A,B" with hfPrice "10,8" gives two items priced 10 and 8. Any exception
        /// while reading and checking is caught and turned into a prefixed message with false.
        /// </summary>
        private bool Add(out string bizNo, out string errorInfo)
        {
            bizNo = string.Empty;
            errorInfo = string.Empty;

            OrderInfo orderInfo = new OrderInfo();
            string tableNo = string.Empty;
            string customerQuantity = string.Empty;
            string remark = string.Empty;
            string totalAmount = string.Empty;
            string waiterName = string.Empty;
            string waiterId = string.Empty;
            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();//菜品列表

            string hfItemType = string.Empty;
            string hfItemCategory = string.Empty;
            string hfItemName = string.Empty;
            string hfItemCode = string.Empty;
            string hfUnit = string.Empty;
            string hfPrice = string.Empty;
            string txtQuantity = string.Empty;
            string hfAmount = string.Empty;
            string hfDonate = string.Empty;
            string hfTotalAmount = string.Empty;
            try
            {
                //餐台号
                tableNo = Request.Form["hfTableNo"];
                //就餐人数
                customerQuantity = "1";

                //订单金额
                totalAmount = Request.Form["hfTotalAmount"];
                // The logged-in employee becomes the waiter, so the waiter check below tests
                // EmployeeName and EmployeeID.
                waiterName = EmployeeName;
                waiterId = EmployeeID;

                hfItemType = Request.Form["hfItemType"];
                hfItemCategory = Request.Form["hfItemCategory"];
                hfItemName = Request.Form["hfItemName"];
                hfItemCode = Request.Form["hfItemCode"];
                hfUnit = Request.Form["hfUnit"];
                hfPrice = Request.Form["hfPrice"];
                txtQuantity = Request.Form["txtQuantity"];
                hfAmount = Request.Form["hfAmount"];
                hfDonate = Request.Form["hfDonate"];
                hfTotalAmount = Request.Form["hfTotalAmount"];

                // Each list is split on commas, so item values must not contain commas, and every
                // list must have at least as many entries as aryName or the indexing below throws
                // into the catch.
                string[] aryType = hfItemType.Split(',');
                string[] aryCategory = hfItemCategory.Split(',');
                string[] aryName = hfItemName.Split(',');
                string[] aryCode = hfItemCode.Split(',');
                string[] aryUnit = hfUnit.Split(',');
                string[] aryPrice = hfPrice.Split(',');
                string[] aryQuantity = txtQuantity.Split(',');
                string[] aryAmount = hfAmount.Split(',');
                // Zuofa values arrive as a repeated form field rather than one comma-separated
                // string, so commas inside them do not split entries. GetValues returns null when
                // the field is missing, and the indexing then throws into the catch.
                string[] aryZuofa = Request.Form.GetValues("txtZuofa");
                string[] aryDonate = hfDonate.Split(',');

                OrderItemInfo orderItem = null;
                // The client's total; a value that cannot be parsed throws into the catch.
                decimal itemTotalAmount = decimal.Parse(hfTotalAmount);
                decimal tempTotalAmount = 0;
                // aryName's length sets the number of items.
                for (int i = 0; i < aryName.Length; i++)
                {
                    string type = aryType[i];
                    string category = aryCategory[i];
                    string name = aryName[i];
                    string code = aryCode[i];
                    string unit = aryUnit[i];
                    string price = aryPrice[i];
                    string quantity = aryQuantity[i];
                    string amount = aryAmount[i];
                    string zuofa = aryZuofa[i];
                    string donate = aryDonate[i];

                    orderItem = new OrderItemInfo();
                    orderItem.Item_Type = type;
                    orderItem.Item_Category = category;
                    orderItem.Item_Name = name;
                    orderItem.Item_Code = code;
                    orderItem.Unit = unit;
                    orderItem.Price = decimal.Parse(price);
                    orderItem.Quantity = decimal.Parse(quantity);
                    // Amount is price times quantity; for example, price 12.50 and quantity 2 give
                    // 25.00.
                    orderItem.Amount = orderItem.Price * orderItem.Quantity;
                    orderItem.Zuofa = zuofa;
                    orderItem.Donate_Flag = donate;

                    // A negative price or quantity throws, and the outer catch turns that into a
                    // failure.
                    if (orderItem.Price < 0 || orderItem.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    // Only items whose donate flag equals the No value count toward the server
                    // total; donated items stay on the order but add nothing. For example, items
                    // of 25.00 (No) and 8.00 (donated) give 25.00.
                    if (donate == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        tempTotalAmount += orderItem.Amount;
                    }

                    orderItems.Add(orderItem);
                }

                //数据校验：餐台号
                if (string.IsNullOrEmpty(tableNo))
                {
                    errorInfo = "01|“餐台号”不能为空!";
                    return false;
                }
                //数据校验：就餐人数
                if (string.IsNullOrEmpty(customerQuantity))
                {
                    errorInfo = "01|“就餐人数”不能为空!";
                    return false;
                }
                try
                {
                    // Parses the guest count; a non-number, or a value of zero or below, falls
                    // into the catch and gives the invalid-count message.
                    int quantity = int.Parse(customerQuantity);
                    if (quantity <= 0)
                    {
                        throw new Exception("算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|“就餐人数”填写无效!";
                    return false;
                }

                //数据校验：服务端与客户端计算的总金额必须一致
                if (itemTotalAmount != tempTotalAmount)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                //数据校验：菜单金额必须大于或等于0
                if (itemTotalAmount < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                // The order must carry at least one item.
                if (orderItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                //数据校验：服务员
                if (!string.IsNullOrEmpty(waiterName))
                {
                    // A waiter name with an empty id or the id -9999 is rejected. With no waiter
                    // name, -9999 is just cleared below, so no waiter id is stored.
                    if (string.IsNullOrEmpty(waiterId) || waiterId == "-9999")
                    {
                        errorInfo = "01|服务员必须从列表中选择，不能自由输入！";
                        return false;
                    }
                }

                if (waiterId == "-9999")
                {
                    waiterId = "";
                }
            }
            catch (Exception e)
            {
                errorInfo = "数据赋值及校验失败：" + e.Message;
                return false;
            }

            // Fields that are not posted are fixed here: the Dianneixiaofei order type, the
            // FreeCustomer customer type, no card or member, the employee as order taker, valid
            // status, NewOrder business status and the Mobile device type.
            orderInfo.Shop_Code = ShopCode;
            orderInfo.Shop_Name = ShopName;
            orderInfo.Order_Type = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Dianneixiaofei).ToString("d");
            orderInfo.Table_No = tableNo;
            orderInfo.Sub_Table_Nos = "";
            orderInfo.CardNo = string.Empty;
            orderInfo.MemberID = string.Empty;
            orderInfo.Customer_Name = string.Empty;
            orderInfo.Customer_Sex = string.Empty;
            orderInfo.MobileNo = string.Empty;
            orderInfo.Customer_Type = ((int)ConsumeCharge.CustomerType.FreeCustomer).ToString("d");
            orderInfo.Customer_Quantity = int.Parse(customerQuantity);
            // Order_Costs comes from hfTotalAmount, which the checks above required to equal the
            // sum of the items.
            orderInfo.Order_Costs = decimal.Parse(totalAmount);
            orderInfo.Appointment_DateTime = DateHelper.NULL_DATE;
            orderInfo.Order_Date = DateTime.Now;
            orderInfo.OrderMan_Code = EmployeeID;
            orderInfo.OrderMan_Name = EmployeeName;
            orderInfo.OrderMan_Type = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderManType.Employee).ToString("d");
            orderInfo.Zuofa = string.Empty;
            orderInfo.Waiter_Code = waiterId;
            orderInfo.Waiter_Name = waiterName;
            orderInfo.Remark = remark;
            orderInfo.Order_Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderStatus.Valid).ToString("d");
            orderInfo.Order_Biz_Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.NewOrder).ToString("d");
            orderInfo.Device_Type = ((int)DeviceType.Mobile).ToString("d");
            orderInfo.OrderItems = orderItems;

            try
            {
                string strMsg = null;
                // Order.Add receives the order with its items and SystemConfig, and on success
                // bizNo holds the number it returns. A false result passes its message through as
                // errorInfo, and an exception becomes an error message.
                bool result = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order().Add(orderInfo, SystemConfig, out bizNo, out strMsg);
                if (result)
                {
                    return true;
                }
                else
                {
                    errorInfo = strMsg;
                    return false;
                }

            }
            catch (Exception e)
            {
                errorInfo = "执行时发生异常：" + e.Message;
                return false;
            }
        }
    }
}
