/*
 * Lets a tablet remove dishes from an existing order. The first load validates orderno and stores
 * the order number, data version and table number in hidden fields. A later act=update request
 * posts parallel comma-joined fields, one entry per listed item, together with a row state for
 * each entry. Update turns every entry into an OrderItemInfo, keeps only the rows whose state is
 * "0", and passes them to DeleteItems with the stored data version. The outcome is written with
 * ResponseOk or ResponseError.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.FX.WebBase;

namespace PRINENOR.Modules.BrideDorPad.mainbiz
{
    public partial class order_edit_removefood : BasePage_EditList_NoFresh
    {
        private Order order = new Order();
        protected OrderInfo orderInfo = null;

        #region {Page_Load}

        private void Page_Load(object sender, EventArgs e)
        {
            #region {获取参数的值}

            // 【减菜】
            string act = Request.QueryString["act"];
            // A request with act is a command call. It replies directly and skips the first-load
            // block below.
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool flag = false;
                string strErrorInfo = null;

                switch (act)
                {
                    case "update":
                        flag = Update(out strErrorInfo);
                        break;
                }

                if (flag)
                    this.ResponseOk();
                else
                {
                    if (string.IsNullOrEmpty(strErrorInfo))
                    {
                        // An act value other than "update" leaves strErrorInfo null, so the reply
                        // names the unknown value.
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
                // The version round-trips through the form and is passed to DeleteItems when
                // Update runs.
                hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();
                hfTableNo.Value = orderInfo.Table_No;

                #endregion
            }
        }

        #endregion

        #region {业务操作}

        #region {减少}

        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            string orderNo = Request.Form["hfKey"];
            string strDataVersionNum = Request.Form["hfDataVersionNum"];

            #region {数据读取及校验}

            // 4、菜品数据
            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();
            try
            {
                // Every one of these fields, including the item names, is a comma-joined string
                // split on commas. The entries for row i sit at index i in every array.
                string itemTypes = Request.Form["hfItemType"];     // 1
                string itemCategories = Request.Form["hfItemCategory"];    // 2
                string itemNames = Request.Form["hfItemName"];   // 3
                string itemCodes = Request.Form["hfItemCode"];   // 4
                string unites = Request.Form["hfUnit"];   // 5
                string prices = Request.Form["hfPrice"];   // 6
                string quantities = Request.Form["txtQuantity"];   // 7
                string amounts = Request.Form["hfAmount"];   // 8
                string donateFlags = Request.Form["hfDonate"];   // 9
                string totalAmounts = Request.Form["hfTotalAmount"];   // 10
                string rids = Request.Form["hfRID"];    // 11
                string rowStates = Request.Form["hfRowState"];    // 12

                string[] aItemTypes = itemTypes.Split(',');
                string[] aItemCategories = itemCategories.Split(',');
                string[] aItemNames = itemNames.Split(',');
                string[] aItemCodes = itemCodes.Split(',');
                string[] aUnites = unites.Split(',');
                string[] aPrices = prices.Split(',');
                string[] aQuantities = quantities.Split(',');
                string[] aAmounts = amounts.Split(',');
                string[] aDonateFlags = donateFlags.Split(',');
                string[] aRIDs = rids.Split(',');
                string[] aRowStates = rowStates.Split(',');

                // 赋值
                OrderItemInfo orderItem = null;
                // The loop count comes from aItemNames. The other arrays must have at least as
                // many entries, or the exception is caught below and reported as an assignment
                // error.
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
                    string itemAttr = string.Empty;
                    string donateFlag = aDonateFlags[i];
                    // The RID identifies the existing item row. A non-numeric value throws and is
                    // caught below.
                    int rid = int.Parse(aRIDs[i]);
                    string rowState = aRowStates[i];

                    orderItem = new OrderItemInfo();
                    orderItem.RID = rid;
                    orderItem.Order_No = orderNo;
                    orderItem.Item_Type = itemType;
                    orderItem.Item_Category = itemCategory;
                    orderItem.Item_Name = itemName;
                    orderItem.Item_Code = itemCode;
                    orderItem.Unit = unit;
                    orderItem.Price = decimal.Parse(price);
                    orderItem.Quantity = decimal.Parse(quantity);
                    // Amount is recomputed from Price times Quantity, for example 15 × 3 = 45.
                    orderItem.Amount = orderItem.Price * orderItem.Quantity;
                    // Zuofa is set to an empty string for every item sent for removal.
                    orderItem.Zuofa = itemAttr;
                    orderItem.Donate_Flag = donateFlag;


                    // Only rows whose state is "0" are removed. The other rows are still parsed,
                    // so a bad number in any row fails the whole request.
                    if (rowState == "0")   // 选中
                        orderItems.Add(orderItem);
                }

                #region {菜品清单}

                // If no row is selected, the request stops here with an error.
                if (orderItems.Count == 0)
                {
                    errorInfo = "未指定要减去的菜品！";
                    return false;
                }

                #endregion
            }
            catch (Exception e)
            {
                errorInfo = "数据赋值及校验失败：" + e.Message;
                return false;
            }

            #endregion

            // 调用业务操作方法
            try
            {
                string orderResult = null;
                string ownerDevice = ((int)DeviceType.Pad).ToString("d");
                // DeleteItems receives the version from the first load. On a false return,
                // orderResult holds the error text.
                bool bIfSuccess = order.DeleteItems(orderNo, this.EmployeeID, this.EmployeeName, int.Parse(strDataVersionNum), ownerDevice, orderItems, out orderResult);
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

        #endregion
    }
}
