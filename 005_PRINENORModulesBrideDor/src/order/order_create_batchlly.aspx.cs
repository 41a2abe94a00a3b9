/*
 * Serves the batch table-opening page and its submit endpoint. With act=add in the query,
 * Page_Load calls Add, which reads parallel comma-separated item fields from the posted form and
 * rebuilds each item amount as price × quantity. It checks the posted total against the sum of
 * non-donated amounts and validates the other inputs. It then clones one order per comma-separated
 * table number and passes the whole list to Order.Add_Batchlly, replying "ok|" plus the returned
 * numbers or an error through ResponseError. Without act, the first load fills the guest-count
 * list and points the item picker at a data source. If the URL carries a table number, the load
 * locks it, or redirects to order_edit when that table is already in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.order
{
    public partial class order_create_batchlly : BasePage_Edit
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, action requests included, so the food menu control always has
            // the shop code.
            this.uc_foodmenu1.ShopCode = this.ShopCode;

            string act = Request.QueryString["act"];
            // Any non-empty act turns the page into an action endpoint. A value other than "add"
            // leaves success false and errorInfo null, and that pair goes to ResponseError.
            if (!string.IsNullOrEmpty(act))
            {
                //请求动作
                act = act.ToLower();
                //---------------

                bool success = false;
                string bizNos = null;
                string errorInfo = null;

                switch (act)
                {
                    case "add":
                        success = this.Add(out bizNos, out errorInfo);
                        break;
                }

                if (success)
                {
                    // Plain-text reply: "ok|" followed by whatever Add_Batchlly returned in
                    // bizNos.
                    Response.Write("ok|" + bizNos);
                    // Ends the response so no page markup follows the text reply.
                    Response.End();
                }
                else
                {
                    if (string.IsNullOrEmpty(act))
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    this.ResponseError(errorInfo);
                }
                // Keeps the normal page setup below from running for action requests.
                return;
            }

            if (!this.Page.IsPostBack)
            {
                this.ddlCustomerQuantity.Items.Clear();
                // Guest counts 1 to 50, each with value equal to its text; Add reads the chosen
                // value back as ddlCustomerQuantity.
                for (int i = 1; i <= 50; i++)
                {
                    this.ddlCustomerQuantity.Items.Add(new ListItem(i.ToString(), i.ToString()));
                }

                // The stock-management setting picks which data page feeds the item picker; the
                // other handler arguments are the same in both branches.
                if (this.SystemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                {

                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems_with_stock.aspx',true,true,500,180);");
                }
                else
                {

                    this.txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx',true,true,500,180);");
                }

                //读取URL上的餐台
                string tableno = Request.QueryString["tableno"];
                // A table number in the URL fixes the table. The hidden field gets the value
                // because Add reads hfTableNo, and a disabled text box does not post its value.
                if (!string.IsNullOrEmpty(tableno))
                {
                    this.txtTableNo.Text = tableno;
                    this.txtTableNo.Enabled = false;
                    this.hfTableNo.Value = tableno;
                    this.btnBrowseTables.Attributes.Add("disabled", "disabled");

                    TableInfo tableInfo = new Core.Business.Basic.Table().GetEntity(this.ShopCode, tableno);
                    // If the table exists and its business status equals the InUsing code, the
                    // page redirects to order_edit for that table's current Order_No. The true
                    // argument ends this request.
                    if (tableInfo != null && tableInfo.Table_Biz_Status == TableBizStatus.InUsing.ToString("d"))
                    {
                        //转入下单
                        Response.Redirect("order_edit.aspx?orderno=" + tableInfo.Order_No, true);
                    }
                }
            }

        }

        /// <summary>
        /// 添加数据
        /// </summary>
        /// <returns></returns>
        private bool Add(out string bizNos, out string errorInfo)
        {
            // Both out values start empty so every return path leaves them set.
            bizNos = string.Empty;
            errorInfo = string.Empty;
            #region 数据赋值及校验
            //批量开台
            List<OrderInfo> orderList = new List<OrderInfo>();
            // Template order; only Table_No differs between the per-table clones made later.
            OrderInfo orderInfo = new OrderInfo();
            string tableNo = string.Empty;
            string customerQuantity = string.Empty;
            string totalAmount = string.Empty;
            string remark = string.Empty;
            string waiterName = string.Empty;
            string waiterCode = string.Empty;
            List<OrderItemInfo> orderItemsList = new List<OrderItemInfo>();

            try
            {
                // The hidden field may hold several tables separated by commas, e.g. "A1,A2", and
                // each becomes its own order.
                tableNo = Request.Form["hfTableNo"];
                customerQuantity = Request.Form["ddlCustomerQuantity"];
                totalAmount = Request.Form["hfTotalAmount"];
                // The remark passes through StringHelper.HtmlEncode before it is stored; the
                // waiter fields are kept as posted.
                remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                waiterName = Request.Form["txtWaiter"];
                waiterCode = Request.Form["txtWaiter_hiddenValue"];

                #region 菜单价格处理
                string hfItemType = Request.Form["hfItemType"];
                string hfItemCategory = Request.Form["hfItemCategory"];
                string hfItemName = Request.Form["hfItemName"];
                string hfItemCode = Request.Form["hfItemCode"];
                string hfUnit = Request.Form["hfUnit"];
                string hfPrice = Request.Form["hfPrice"];
                string txtQuantity = Request.Form["txtQuantity"];
                string hfAmount = Request.Form["hfAmount"];
                string hfDonate = Request.Form["hfDonate"];

                #region 检验前端传到后端的总金额是否跟后端计算的总金额一致
                string hfTotalAmount = Request.Form["hfTotalAmount"];
                #endregion


                // The item fields are parallel lists in which index i of each array describes the
                // same item. A missing field makes Split throw, and the outer catch turns that
                // into the validation-failure message.
                string[] itemTypeArr = hfItemType.Split(',');
                string[] itemCategoryArr = hfItemCategory.Split(',');
                string[] itemNameArr = hfItemName.Split(',');
                string[] itemCodeArr = hfItemCode.Split(',');
                string[] unitArr = hfUnit.Split(',');
                string[] priceArr = hfPrice.Split(',');
                string[] quantityArr = txtQuantity.Split(',');
                string[] amountArr = hfAmount.Split(',');
                // Cooking notes are read as separate form values rather than split on commas. If
                // the field is absent or has fewer values than there are names, the indexing below
                // throws and lands in the outer catch.
                string[] zuofaArr = Request.Form.GetValues("txtZuofa");
                string[] donateArr = hfDonate.Split(',');

                OrderItemInfo orderItemsInfo = null;

                // A non-numeric posted total throws here and is reported through the outer catch.
                decimal hfTotalAmount_Decimal = decimal.Parse(hfTotalAmount);
                decimal actualTotal = 0;

                // The number of item names sets the loop length; any other array that is shorter
                // throws IndexOutOfRangeException, which the outer catch handles.
                for (int i = 0; i < itemNameArr.Length; i++)
                {
                    string itemType = itemTypeArr[i];
                    string itemCategory = itemCategoryArr[i];
                    string itemName = itemNameArr[i];
                    string itemCode = itemCodeArr[i];
                    string unit = unitArr[i];
                    string price = priceArr[i];
                    string quantity = quantityArr[i];
                    string amount = amountArr[i];
                    string zuofa = zuofaArr[i];
                    string donate = donateArr[i];

                    orderItemsInfo = new OrderItemInfo();
                    orderItemsInfo.Item_Type = itemType;
                    orderItemsInfo.Item_Category = itemCategory;
                    orderItemsInfo.Item_Name = itemName;
                    orderItemsInfo.Item_Code = itemCode;
                    orderItemsInfo.Unit = unit;
                    orderItemsInfo.Price = decimal.Parse(price);
                    orderItemsInfo.Quantity = decimal.Parse(quantity);

                    #region 前台的计算方式 问题：1、Amount小数点后面数字太多 2、前台和后台计算Total不一致
                    // The amount is recomputed on the server instead of taken from hfAmount, e.g.
                    // price 12.5 × quantity 3 = 37.5.
                    orderItemsInfo.Amount = orderItemsInfo.Price * orderItemsInfo.Quantity;
                    #endregion

                    orderItemsInfo.Zuofa = zuofa;
                    orderItemsInfo.Donate_Flag = donate;

                    // A negative price or quantity throws, so the whole request fails with this
                    // message appended to the validation-failure prefix.
                    if (orderItemsInfo.Price < 0 || orderItemsInfo.Quantity < 0)
                    {
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    #region 计算检测用金额
                    // Only items whose donate flag equals the No code count toward the check
                    // total. For example, a 20 item not donated and a 15 item donated give
                    // actualTotal 20, so the posted total must be 20.
                    if (donate == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                    {
                        actualTotal += orderItemsInfo.Amount;
                    }
                    #endregion

                    //添加进列表
                    orderItemsList.Add(orderItemsInfo);
                }

                #endregion


                // These field checks run after the item loop, so item parsing errors are reported
                // before a missing table or guest count.
                if (string.IsNullOrEmpty(tableNo))
                {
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
                        // A parse failure and a count of 0 or less both reach the catch below, so
                        // both give the same "invalid" message and the thrown text is discarded.
                        int cq = int.Parse(customerQuantity);
                        if (cq <= 0)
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

                // Exact decimal comparison with no tolerance. Decimal equality compares numeric
                // value, so a posted 37.50 matches a computed 37.5, while 37.49 fails.
                if (hfTotalAmount_Decimal != actualTotal)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }

                if (hfTotalAmount_Decimal < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                if (orderItemsList.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }

                if (!string.IsNullOrEmpty(waiterName))
                {
                    // A typed waiter name needs a code chosen from the list; an empty code or
                    // -9999 counts as not chosen.
                    if (string.IsNullOrEmpty(waiterCode) || waiterCode == "-9999")
                    {
                        errorInfo = "01|服务员必须从列表中选择，不能自由输入！";
                        return false;
                    }
                }
                // With no waiter name, -9999 is cleared so it is not stored as the waiter code.
                if (waiterCode == "-9999")
                {
                    waiterCode = "";
                }
            }
            catch (Exception err)
            {
                errorInfo = "数据赋值及校验失败：" + err.Message;
                return false;
            }
            #endregion

            #region 构造订单信息
            orderInfo.Shop_Code = this.ShopCode;
            orderInfo.Shop_Name = this.ShopName;

            orderInfo.Order_Type = ((int)Order.OrderType.Dianneixiaofei).ToString("d");

            // Blank on the template; each clone gets its own table number in the batch loop.
            orderInfo.Table_No = string.Empty;
            orderInfo.Sub_Table_Nos = string.Empty;
            orderInfo.CardNo = string.Empty;
            orderInfo.MemberID = string.Empty;

            orderInfo.Customer_Name = string.Empty;
            orderInfo.Customer_Sex = string.Empty;
            orderInfo.MobileNo = string.Empty;
            orderInfo.Customer_Type = ((int)ConsumeCharge.CustomerType.FreeCustomer).ToString("d");
            // Already proved to parse as a positive int above.
            orderInfo.Customer_Quantity = int.Parse(customerQuantity);
            // Comes from the same posted field as hfTotalAmount, which was already checked against
            // actualTotal. Every table's order carries this full total and the same item list.
            orderInfo.Order_Costs = decimal.Parse(totalAmount);
            // DateHelper.NULL_DATE marks that there is no appointment time.
            orderInfo.Appointment_DateTime = DateHelper.NULL_DATE;
            orderInfo.Order_Date = DateTime.Now;
            orderInfo.OrderMan_Code = this.EmployeeID;
            orderInfo.OrderMan_Name = this.EmployeeName;
            orderInfo.OrderMan_Type = ((int)Order.OrderManType.Employee).ToString("d");
            orderInfo.Zuofa = string.Empty;
            orderInfo.Waiter_Code = waiterCode;
            orderInfo.Waiter_Name = waiterName;
            orderInfo.Remark = remark;

            orderInfo.Order_Status = ((int)Order.OrderStatus.Valid).ToString("d");
            // Each order starts as a valid NewOrder, with PC as the device type.
            orderInfo.Order_Biz_Status = ((int)Order.OrderBizStatus.NewOrder).ToString("d");
            orderInfo.Device_Type = ((int)DeviceType.PC).ToString("d");
            orderInfo.OrderItems = orderItemsList;

            #region 批量处理
            // Every comma-separated piece becomes an order, with no trimming or de-duplication
            // here, so "A1,A1" yields two orders for A1.
            string[] tableNoArr = tableNo.Split(',');
            foreach (string tn in tableNoArr)
            {
                // Copies the template and then overrides only the table number.
                OrderInfo temp = orderInfo.Clone();             
                temp.Table_No = tn;
                orderList.Add(temp);
            }


            #region 批量开台
            try
            {
                string errinfo = null;
                // Add_Batchlly receives all orders in one call together with SystemConfig, and
                // fills bizNos and its own error text.
                bool b = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order().Add_Batchlly(orderList, this.SystemConfig, out bizNos, out errinfo);
                if (b)
                {
                    return true;
                }
                else
                {
                    // The failure text from Add_Batchlly is passed through as is.
                    errorInfo = errinfo;
                    return false;
                }
            }
            catch (Exception err)
            {
                // An exception from the batch add is reported with this prefix instead of
                // propagating.
                errorInfo = "执行时发生异常：" + err.Message;
                return false;
            }
            #endregion
            #endregion

            #endregion
        }
    }
}
