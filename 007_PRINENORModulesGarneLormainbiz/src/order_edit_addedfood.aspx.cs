/*
 * Appends dishes to an existing order. On first load, the order named by orderno is fetched and
 * its number, data version and table number are kept in hidden fields. The client then posts
 * act=addnew, and AddNew reads the number and version back from the form and rebuilds the item
 * list from parallel comma-joined fields. It checks the client's total against one computed on the
 * server, then hands the items to Order.AppendItems. Failures at each stage are caught and
 * reported through ResponseError with a prefix that names the stage.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;

using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

using PRINENOR.FX.Core;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 加菜页
    /// </summary>
    public partial class order_edit_addedfood : BasePage_EditList_NoFresh
    {
        #region 变量

        /// <summary>
        /// 点单单据工本类
        /// </summary>
        PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order order = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order();

        /// <summary>
        /// 主业务数据对象
        /// </summary>
        protected PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo orderInfo;

        #endregion

        #region Page_Load()

        /// <summary>
        /// Page_Load()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Page_Load(object sender, EventArgs e)
        {
            // When an act is present, the request is answered with ResponseOk or ResponseError and
            // returned from before the page setup below.
            string strAct = Request.QueryString["act"];

            //在执行增加的情况下显示
            if (!string.IsNullOrEmpty(strAct))
            {
                strAct = strAct.ToLower();

                bool ifSuccess = false;
                string strResult = null;

                switch (strAct)
                {
                    //增加
                    case "addnew":
                        ifSuccess = this.AddNew(out strResult);
                        break;
                    default: break;
                }

                if (ifSuccess)
                {
                    this.ResponseOk();
                    return;
                }
                else
                {
                    // An unrecognised act leaves ifSuccess false and strResult null, so the reply
                    // is 未知的参数值 followed by the act name.
                    if (string.IsNullOrEmpty(strResult))
                    {
                        strResult = "未知的参数值：act=" + strAct;
                    }
                    this.ResponseError(strResult);
                    return;
                }

            }



            if (!Page.IsPostBack)
            {
                string strOrderNo = this.Request.QueryString["orderno"];
                // Response.End stops the request, so GetEntity below never runs without an order
                // number.
                if (string.IsNullOrEmpty(strOrderNo))
                {
                    this.Response.Write("参数[orderno]的值无效！");
                    this.Response.End();
                }

                this.orderInfo = order.GetEntity(strOrderNo, true);
                if (this.orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    this.Response.Write("该记录不存在或已删除！");
                    this.Response.End();
                }

                this.hfKey.Value = orderInfo.Order_No;
                // The version number stored here goes to the client and comes back in the addnew
                // post, where it is parsed and passed to AppendItems.
                this.hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();
                this.hfTableNo.Value = orderInfo.Table_No;
            }
        }
        #endregion

        #region 具体数据操作

        private bool AddNew(out string errorInfo)
        {
            errorInfo = string.Empty;
            string orderNo = this.Request.Form["hfKey"];
            string dataVersionNum = this.Request.Form["hfDataVersionNum"];

            OrderInfo info = new OrderInfo();
            try
            {
                // The order is fetched again at submit time because orderInfo is filled only on
                // the first page load, not on the action request.
                info = order.GetEntity(orderNo, false);
                if (info == null || string.IsNullOrEmpty(info.Order_No))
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

            List<OrderItemInfo> details = new List<OrderItemInfo>();
            try
            {
                string itemType = this.Request.Form["hfItemType"];
                string itemCategory = this.Request.Form["hfItemCategory"];
                string itemName = this.Request.Form["hfItemName"];
                string itemCode = this.Request.Form["hfItemCode"];
                string unit = this.Request.Form["hfUnit"];
                string price = this.Request.Form["hfPrice"];
                string quantity = this.Request.Form["txtQuantity"];
                string amount = this.Request.Form["hfAmount"];
                string donateFlags = this.Request.Form["hfDonate"];
                string totalAmount = this.Request.Form["hfTotalAmount"];

                // ASP.NET joins repeated form fields of the same name with commas, so each array
                // holds one entry per posted row and index i refers to the same row in every
                // array. A field missing from the form is null, and its Split throws into the
                // catch below.
                string[] itemTypes = itemType.Split(',');
                string[] itemCategories = itemCategory.Split(',');
                string[] itemNames = itemName.Split(',');
                string[] itemCodes = itemCode.Split(',');
                string[] units = unit.Split(',');
                string[] prices = price.Split(',');
                string[] quantities = quantity.Split(',');
                string[] amounts = amount.Split(',');
                // Remarks are read with GetValues rather than split on commas, so a comma typed
                // into a remark stays in that row's value instead of shifting the rows after it.
                string[] remarksTexts = this.Request.Form.GetValues("txtZuofa");
                string[] donateFlagss = donateFlags.Split(',');

                OrderItemInfo item = null;
                decimal totalAmountComputed = 0.0M;
                // The row count comes from the item names. If any other array is shorter, the
                // index throws and the catch reports it as a validation failure.
                for (int i = 0; i < itemNames.Length; i++)
                {
                    string valueOfItemType = itemTypes[i];
                    string valueOfItemCategory = itemCategories[i];
                    string valueOfItemName = itemNames[i];
                    string valueOfItemCode = itemCodes[i];
                    string valueOfUnit = units[i];
                    string valueOfPrice = prices[i];
                    string valueOfQuantity = quantities[i];
                    string valueOfAmount = amounts[i];
                    string valueOfRemark = remarksTexts[i];
                    string valueofDonateFlag = donateFlagss[i];

                    item = new OrderItemInfo();
                    item.Item_Type = valueOfItemType;
                    item.Item_Category = valueOfItemCategory;
                    item.Item_Name = valueOfItemName;
                    item.Item_Code = valueOfItemCode;
                    item.Unit = valueOfUnit;
                    item.Price = decimal.Parse(valueOfPrice);
                    item.Quantity = decimal.Parse(valueOfQuantity);
                    // Amount is recalculated on the server from price and quantity, for example
                    // 12.5 × 2 = 25.
                    item.Amount = item.Price * item.Quantity;
                    item.Zuofa = valueOfRemark;
                    item.Donate_Flag = valueofDonateFlag;

                    // Throwing here, rather than returning, sends the error through the catch, so
                    // the message arrives prefixed with 数据赋值及校验失败.
                    if (item.Price < 0 || item.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    // Only rows whose flag equals the numeric value of ChargeItemDonateFlag.No
                    // count toward the total. For example, 12.5 × 2 not donated plus 8 × 1 donated
                    // gives 25.
                    if (valueofDonateFlag == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        totalAmountComputed += item.Amount;
                    }

                    details.Add(item);
                }

                // The comparison is exact with no tolerance. The posted total must equal the
                // server sum (25 in the example above), or the whole request is refused.
                if (decimal.Parse(totalAmount) != totalAmountComputed)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (decimal.Parse(totalAmount) < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                if (details.Count == 0)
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

            try
            {
                string msg = null;

                string deviceType = ((int)DeviceType.PC).ToString("d");
                PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order orderDict = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order();
                // The employee, the PC device type and the version number loaded with the page are
                // passed along. A parse failure on the version throws into the catch below, and a
                // false result returns AppendItems's own message.
                bool ifSuccess = orderDict.AppendItems(orderNo, this.EmployeeID, this.EmployeeName, int.Parse(dataVersionNum), deviceType, details, out msg);
                if (ifSuccess)
                {
                    return true;
                }
                else
                {
                    errorInfo = msg;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion
    }
}
