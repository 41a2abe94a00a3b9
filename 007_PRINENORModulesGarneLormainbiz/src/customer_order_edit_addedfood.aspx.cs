/*
 * Lets a customer append dishes to an existing order from a mobile page. On the first GET,
 * Page_Load checks the CUSTOMER_CREATEORDER_SESSIONINFO cookie, loads the order, and stores its
 * order number, data version and table number in hidden fields. A later request with act=addnew
 * posts those fields together with comma-joined dish lists. AddNew then re-reads the order,
 * rebuilds each OrderItemInfo with an amount computed on the server, and compares their sum with
 * the posted total. Finally it passes the items, the posted data version and the mobile device
 * type to Order.AppendItemsByCustomerSelf.
 */
using System;
using System.Collections.Generic;
using System.Web;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 添加已点的菜品信息到订单
    /// </summary>
    public partial class customer_order_edit_addedfood : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh_Customer
    {
        private Order order = new Order();

        protected OrderInfo orderInfo;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Any non-empty act is handled as a submission and returns before the first-load code;
            // only "addnew" maps to work.
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
                action = action.ToLower();
                bool done = false;
                string errorInfo = null;

                switch (action)
                {
                    case "addnew":
                        done = AddNew(out errorInfo);
                        break;
                }

                if (done)
                {
                    ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                        errorInfo = "未知的参数值：act=" + action;
                    ResponseError(errorInfo);
                }
                return;
            }

            // First GET only; it uses the same cookie and order checks as the comment page, each
            // ending the request on failure.
            if (!Page.IsPostBack)
            {
                HttpCookie orderSessionCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                if (orderSessionCookie == null || string.IsNullOrEmpty(orderSessionCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }

                string orderNo = orderSessionCookie["OrderNo"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("[orderNo]的值无效！");
                    Response.End();
                }
                orderInfo = this.order.GetEntity(orderNo, true);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }

                hfKey.Value = orderInfo.Order_No;
                // The data version captured when the page was built; AddNew sends this posted
                // value, not a newly read one, to the append call.
                hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();
                hfTableNo.Value = orderInfo.Table_No;
            }
        }

        /// <summary>
        /// 添加菜品信息到订单
        /// </summary>
        /// <param name="errorInfo"></param>
        /// <returns></returns>
        private bool AddNew(out string errorInfo)
        {
            // Returns true only when the append succeeds; every other path sets errorInfo and
            // returns false.
            errorInfo = string.Empty;

            // Both values come from the hidden fields filled on first load.
            string orderNo = Request.Form["hfKey"];
            string orderDataVersion = Request.Form["hfDataVersionNum"];

            #region 校验单子是否已经结账

            //查询单子的订单状态和实时数据版本号
            OrderInfo orderInfo = new OrderInfo();
            try
            {
                // A fresh read with false as the second argument; it only checks that the order
                // exists. This local orderInfo hides the page field of the same name.
                orderInfo = this.order.GetEntity(orderNo,  false);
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

            #endregion

            List<OrderItemInfo> items = new List<OrderItemInfo>();

            #region 赋值与初步验证

            try
            {
                // Parallel comma-joined arrays with one entry per dish, where index i is the same
                // dish in each. Quantity comes from the editable txtQuantity input.
                string[] arTypes = Request.Form["hfItemType"].Split(',');
                string[] arCategorys = Request.Form["hfItemCategory"].Split(',');
                string[] arItemNames = Request.Form["hfItemName"].Split(',');
                string[] arItemCodes = Request.Form["hfItemCode"].Split(',');
                string[] arUnits = Request.Form["hfUnit"].Split(',');
                string[] arPrices = Request.Form["hfPrice"].Split(',');
                string[] arQuantities = Request.Form["txtQuantity"].Split(',');
                string[] arAmounts = Request.Form["hfAmount"].Split(',');
                // GetValues keeps each txtZuofa input as a separate entry instead of splitting on
                // commas, so a cooking note that contains a comma stays whole. It returns null
                // when no such field is posted, and the indexing below then throws into the catch.
                string[] arZuofa = Request.Form.GetValues("txtZuofa");

                string CaipinAmount = Request.Form["hfTotalAmount"];

                OrderItemInfo itemInfo = null;
                // The client's total; decimal.Parse throws if it is missing or not numeric.
                decimal realTotalAmount = decimal.Parse(CaipinAmount);
                decimal calTotalAmount = 0;
                // The item-name count drives the loop; any parallel array shorter than it throws
                // IndexOutOfRangeException, which is caught below.
                for (int i = 0; i < arItemNames.Length; i++)
                {
                    string Type = arTypes[i];
                    string Category = arCategorys[i];
                    string Name = arItemNames[i];
                    string Code = arItemCodes[i];
                    string Unit = arUnits[i];
                    string Price = arPrices[i];
                    string Quantity = arQuantities[i];
                    string Amount = arAmounts[i];
                    string Zuofa = arZuofa[i];

                    itemInfo = new OrderItemInfo();
                    itemInfo.Item_Type = Type;
                    itemInfo.Item_Category = Category;
                    itemInfo.Item_Name = Name;
                    itemInfo.Item_Code = Code;
                    itemInfo.Unit = Unit;
                    itemInfo.Price = decimal.Parse(Price);
                    itemInfo.Quantity = decimal.Parse(Quantity);
                    // The amount is recomputed from price and quantity rather than taken from the
                    // form; for example, 12.5 × 2 = 25.
                    itemInfo.Amount = itemInfo.Price * itemInfo.Quantity;
                    itemInfo.Zuofa = Zuofa;
                    // Every appended item is marked not donated, so the flag check below adds each
                    // item's amount to calTotalAmount.
                    itemInfo.Donate_Flag = ((byte)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"); ;

                    // A negative price or quantity throws, and the catch reports it with this
                    // message.
                    if (itemInfo.Price < 0 || itemInfo.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    if (itemInfo.Donate_Flag == ((byte)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        calTotalAmount += itemInfo.Amount;
                    }

                    items.Add(itemInfo);
                }

                // This is an exact decimal comparison. A posted 37.50 against items 12.5×2 +
                // 12.5×1 = 37.5 passes, but any rounding difference on the client fails the whole
                // request.
                if (realTotalAmount != calTotalAmount)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                // Tested after equality, so a matching zero total (for example, all quantities 0)
                // is rejected here.
                if (realTotalAmount <= 0)
                {
                    errorInfo = "菜单金额必须大于且0！";
                    return false;
                }

                if (items.Count < 1)
                {
                    errorInfo = "加菜清单不能为空！";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #endregion

            #region 附属表业务处理

            try
            {
                var expInfo = null as string;
                // The device type is sent as the numeric value of DeviceType.Mobile, formatted as
                // a decimal string.
                string devType = ((byte)DeviceType.Mobile).ToString("d");
                // int.Parse throws on a blank data version, and that is reported under the
                // execution prefix. A refusal from the append call comes back through expInfo.
                var succeed = this.order.AppendItemsByCustomerSelf(orderNo, int.Parse(orderDataVersion), devType, items,out expInfo);
                if (succeed)
                {
                    return true;
                }
                else
                {
                    errorInfo = expInfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }

            #endregion
        }
    }
}
