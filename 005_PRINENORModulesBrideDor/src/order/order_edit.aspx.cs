/*
 * Serves an order-editing page in two modes. A first GET loads the order named by the orderno
 * query value and fills the form, while a request carrying an act query value goes to an update,
 * whole-order cancel, remind, check or release handler. Hidden fields hfKey and hfDataVersionNum
 * carry the order number and data version back, and each handler reads hfKey from the posted form
 * and reloads the order through the shared order object. Update rebuilds the items from parallel
 * form fields and sends them, with a keyed map of quantity changes, to the business layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.order
{
    public partial class order_edit : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        #region 属性
        /// <summary>
        /// 单子实体对象
        /// </summary>
        protected OrderInfo orderInfo;

        /// <summary>
        /// 单子业务对象
        /// </summary>
        Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();
        #endregion
        #region 页面加载
        /// <summary>
        /// The act query value takes priority: when present, the request is treated as an
        /// asynchronous command, and the form-filling code below never runs for it.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // 方式一：处理AJAX异步请求
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lower-casing makes the match case-insensitive, so act=ReleaseOrder and
                // act=releaseorder reach the same case.
                act = act.ToLower();
                bool isOk = false;
                string errInfo = null;
                // An unrecognised act leaves isOk false with the "unknown parameter" text, so the
                // request ends in ResponseError.
                switch (act)
                {
                    case "update":          // 更新
                        isOk = Update(out errInfo);
                        break;
                    case "cxbill":
                        isOk = CxBill(out errInfo);
                        break;
                    // Remind does not return a success flag. It writes its own message text, so
                    // this case never reaches ResponseOk or ResponseError.
                    case "remind":          // 催单
                        string noteMsg = null;
                        Remind(out noteMsg);
                        Response.Write(noteMsg);
                        // On ASP.NET, Response.End stops the request by raising a thread abort, so
                        // the break and the shared response code after the switch are not reached
                        // for remind.
                        Response.End();
                        break;
                    case "check":       // 核对订单
                        isOk = Check(out errInfo);
                        break;
                    case "releaseorder":    // 出菜单
                        isOk = Release(out errInfo);
                        break;
                    default:
                        errInfo = "未知的参数值：act=" + act;
                        break;
                }
                // Every branch except remind ends here: a handler that returns true gets
                // ResponseOk, and any false return sends its errInfo text.
                if (isOk)
                    ResponseOk();
                else
                {
                    ResponseError(errInfo);
                }
                // The return keeps an act request from falling through into the postback and
                // rendering logic.
                return;
            }

            // 方式二：直接提交
            if (!this.Page.IsPostBack)
            {
                // The list is rebuilt with values 1 to 50 on each first load. A stored
                // Customer_Quantity outside that range finds no item further down, and the list is
                // then left with no selection.
                ddlCustomerQuantity.Items.Clear();
                for (int i = 1; i <= 50; i++)
                {
                    ddlCustomerQuantity.Items.Add(new ListItem(i.ToString(), i.ToString()));
                }

                // 支持库存管理
                if (SystemConfig.BizConfigInfo.ChargeItem_Apply_StockManage)
                {
                    // The onfocus script differs only in its data source URL: with stock
                    // management on, the item name lookup queries the stock-aware charge item
                    // list.
                    txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems_with_stock.aspx',true,true,500,180);");
                }
                else
                {
                    txtItemName.AddAttributes("onfocus", "ObvaLinSmartDropDownList_OnfocusHandler(this, '../smartdropdownlist_datasrc/get_chargeitems.aspx',true,true,500,180);");
                }

                // A missing orderno writes an error and calls Response.End, which aborts the
                // request, so GetEntity is never called with an empty key.
                string orderNo = Request.QueryString["orderno"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("参数[orderno]的值无效！");
                    Response.End();
                }

                // When no order comes back, or it has an empty Order_No, the page ends here. This
                // keeps the field assignments below from reading a null orderInfo.
                orderInfo = order.GetEntity(orderNo, true);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该订单或已结账或已撤销！");
                    Response.End();
                }

                // 1. 餐台番号
                txtTableNo.Text = orderInfo.Table_No;
                // Disabled inputs are not posted by browsers, so the table number travels back
                // through hfTableNo, which is what Update reads.
                txtTableNo.Enabled = false;// 不准更改台位
                hfTableNo.Value = orderInfo.Table_No;
                btnBrowseTables.Attributes.Add("disabled", "disabled");// 灰显食台选择按钮

                // 2. 其他
                txtRemark.Text = StringHelper.HtmlDecode(orderInfo.Remark);
                // The name goes into the visible text box and the waiter code into the hidden
                // field. Update checks the two together, so a typed name without a chosen code is
                // rejected.
                txtWaiter.Text = orderInfo.Waiter_Name;
                txtWaiter_hiddenValue.Value = orderInfo.Waiter_Code;

                // FindByValue returns null when no item matches, and the resulting exception is
                // swallowed here. The list then simply stays unselected.
                try
                {
                    // 客户数量
                    this.ddlCustomerQuantity.ClearSelection();
                    this.ddlCustomerQuantity.Items.FindByValue(orderInfo.Customer_Quantity.ToString()).Selected = true;
                }
                catch { }

                // 保证编辑提交时，其Order_No不能为空
                this.hfKey.Value = orderInfo.Order_No;
                // The version number rendered here is posted back and copied onto the reloaded
                // entity in Update, so the business layer receives the version the user was
                // editing.
                this.hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();
            }
        }
        #endregion


        /// <summary>
        /// 更新订单
        /// </summary>
        private bool Update(out string errorInfo)
        {
            // Every exit path sets errorInfo. Empty means success, and Page_Load passes the text
            // on to ResponseError only when false is returned.
            errorInfo = string.Empty;

            // 0. 解析参数
            /**************************/
            string p_key = Request.Form["hfKey"];
            string p_dataVersionNum = Request.Form["hfDataVersionNum"];

            // The order is reloaded from storage rather than rebuilt from the form. Only the
            // fields assigned near the end of this method are overwritten before saving.
            OrderInfo orderInfo_Org = new OrderInfo();
            try
            {
                orderInfo_Org = this.order.GetEntity(p_key, false);
                if (orderInfo_Org == null || string.IsNullOrEmpty(orderInfo_Org.Order_No))
                {
                    errorInfo = "该单子不存在或已经删除！";
                    return false;
                }

                // int.Parse throws on a missing or non-numeric hidden value, and that is reported
                // as a failure to get the source data.
                orderInfo_Org.Data_Version_Num = int.Parse(p_dataVersionNum);
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            // 2. 提交的数据
            // ----------------
            string p_tableNo = string.Empty;// 台位番号
            string p_customerQuantity = string.Empty;// 客户数量
            // p_totalAmount keeps the raw posted total for Order_Costs. The split form
            // p_totalAmounts supplies the figure checked against the server-side sum.
            string p_totalAmount = string.Empty;
            string p_remark = string.Empty;
            string p_waiter = string.Empty;
            string p_waiterCode = string.Empty;

            // 消费子项的数据：
            List<OrderItemInfo> orderItems = new List<OrderItemInfo>();
            // Keys take the form rowIndex|itemCode|+ or rowIndex|itemCode|-. The row index prefix
            // keeps keys distinct when the same item code appears on several rows, since
            // Dictionary.Add throws on a duplicate.
            Dictionary<string, OrderItemInfo> orderItems_byCode = new Dictionary<string, OrderItemInfo>();
            string[] p_itemTypes,
                p_itemCategories,
                p_itemNames,
                p_itemCodes,
                p_units,
                p_prices,
                p_quantities,
                p_amounts,
                p_zuofas,
                p_donates,
                p_rowIDs,
                p_originalFlags,
                p_rowStates,
                p_changedQuantities,
                p_bizStatuss,
                p_totalAmounts;

            OrderItemInfo orderItemInfo;// 临时对象
            decimal totalAmount, newTotalAmount;

            // Any parse failure, missing form field or array length mismatch inside this block is
            // caught below. It is reported as a data assignment and validation failure.
            try//// 1. 赋值
            {
                p_tableNo = Request.Form["hfTableNo"];
                p_customerQuantity = Request.Form["ddlCustomerQuantity"];
                p_totalAmount = Request.Form["hfTotalAmount"];
                p_remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                p_waiter = Request.Form["txtWaiter"];
                p_waiterCode = Request.Form["txtWaiter_hiddenValue"];

                #region 子项数据
                // 订单子项信息
                p_itemTypes = Request.Form["hfItemType"].Split(',');
                p_itemCategories = Request.Form["hfItemCategory"].Split(',');
                p_itemNames = Request.Form["hfItemName"].Split(',');
                p_itemCodes = Request.Form["hfItemCode"].Split(',');
                p_units = Request.Form["hfUnit"].Split(',');
                p_prices = Request.Form["hfPrice"].Split(',');
                p_quantities = Request.Form["txtQuantity"].Split(',');
                p_amounts = Request.Form["hfAmount"].Split(',');
                // Form values sharing a name are joined with commas, which is why the other fields
                // are split on ','. Zuofa is free text that may itself contain commas, so
                // GetValues keeps each row's entry whole.
                p_zuofas = Request.Form.GetValues("txtZuofa");
                p_donates = Request.Form["hfDonate"].Split(',');
                p_rowIDs = Request.Form["hfRowID"].Split(',');
                p_originalFlags = Request.Form["hfOriginalFlag"].Split(',');// 是否为初始订单
                p_rowStates = Request.Form["hfRowState"].Split(',');// 行状态
                p_changedQuantities = Request.Form["hfChangedQuantity"].Split(',');// 点菜数量号
                p_bizStatuss = Request.Form["hfBizStatus"].Split(',');// 出菜状态
                p_totalAmounts = Request.Form["hfTotalAmount"].Split(',');
                #endregion
                orderItemInfo = null;

                // The loop is driven by the number of item names, and every other array is indexed
                // by the same i. A field posted with fewer entries raises an index exception,
                // which is caught below.
                totalAmount = decimal.Parse(p_totalAmounts[0]);
                newTotalAmount = 0;
                for (int i = 0; i < p_itemNames.Length; i++)
                {
                    // 获取各菜品
                    /*******************/
                    string itemType = p_itemTypes[i];
                    string itemCategory = p_itemCategories[i];
                    string itemName = p_itemNames[i];
                    string itemCode = p_itemCodes[i];
                    string unit = p_units[i];
                    string price = p_prices[i];
                    string quantity = p_quantities[i];
                    string amount = p_amounts[i];
                    string zuofa = p_zuofas[i];
                    string donate = p_donates[i];
                    string rowID = p_rowIDs[i];
                    string originalFlag = p_originalFlags[i];// 是否为初始订单
                    string rowState = p_rowStates[i];
                    string changedQuantity = p_changedQuantities[i];
                    string bizStatus = p_bizStatuss[i];// 出菜状态

                    orderItemInfo = new OrderItemInfo();
                    orderItemInfo.Item_Type = itemType;
                    orderItemInfo.Item_Category = itemCategory;
                    orderItemInfo.Item_Name = itemName;
                    orderItemInfo.Item_Code = itemCode;
                    orderItemInfo.Unit = unit;
                    orderItemInfo.Price = decimal.Parse(price);
                    orderItemInfo.Quantity = decimal.Parse(quantity);
                    // The line amount is recomputed on the server from price times quantity, so
                    // the posted hfAmount does not affect totals. For example, price 12.5 and
                    // quantity 2 give 25.
                    orderItemInfo.Amount = orderItemInfo.Price * orderItemInfo.Quantity;
                    orderItemInfo.Zuofa = zuofa;
                    orderItemInfo.Donate_Flag = donate;
                    orderItemInfo.Biz_Status = bizStatus;

                    // 价格和数量不能为负数
                    if (orderItemInfo.Price < 0 || orderItemInfo.Quantity < 0)
                        throw new Exception("单价和数量均不能为负数！");

                    // Only rows flagged as original belong to the saved item list. Of those, only
                    // non-donated rows add to newTotalAmount. For example, rows of 25 and a
                    // donated 30 give newTotalAmount 25.
                    if (originalFlag == "1")
                    {
                        if (donate == ((int)ConsumeCharge.ChargeItemDonateFlag.No).ToString("d"))
                        {
                            newTotalAmount += orderItemInfo.Amount;
                        }
                        orderItems.Add(orderItemInfo);
                    }
                    // Every row is also examined for a quantity change, whether or not it is
                    // original. "0" and "-10000" store the row itself under a + or - key, while
                    // any other value stores a clone whose Quantity is the change amount.
                    if (changedQuantity == "0")
                    {
                        orderItems_byCode.Add(i + "|" + orderItemInfo.Item_Code + "|+", orderItemInfo);
                    }
                    else if (changedQuantity == "-10000")
                    {
                        orderItems_byCode.Add(i + "|" + orderItemInfo.Item_Code + "|-", orderItemInfo);
                    }
                    else if (decimal.Parse(changedQuantity) > 0)
                    {
                        // Cloning keeps the saved item's real quantity untouched while the map
                        // entry carries the difference. For example, row 3, code A01 with change 2
                        // is stored as "3|A01|+" with quantity 2.
                        OrderItemInfo old_orderItemInfo = orderItemInfo.Clone();
                        old_orderItemInfo.Quantity = decimal.Parse(changedQuantity);
                        orderItems_byCode.Add(i + "|" + orderItemInfo.Item_Code + "|+", old_orderItemInfo);
                    }
                    else if (decimal.Parse(changedQuantity) < 0)
                    {
                        OrderItemInfo old_orderItemInfo = orderItemInfo.Clone();
                        old_orderItemInfo.Quantity = decimal.Parse(changedQuantity);
                        orderItems_byCode.Add(i + "|" + orderItemInfo.Item_Code + "|-", old_orderItemInfo);
                    }
                }

                #region 基本校验
                // These checks run after the item loop, so a bad item row is reported before an
                // empty table number or guest count.
                if (string.IsNullOrEmpty(p_tableNo))
                {
                    errorInfo = "01|“餐台号”不能为空!";
                    return false;
                }

                // 客户数
                if (string.IsNullOrEmpty(p_customerQuantity))
                {
                    errorInfo = "01|“就餐人数”不能为空!";
                    return false;
                }
                try
                {
                    int v = int.Parse(p_customerQuantity);
                    // Zero or a negative number is thrown into the catch just below, so "0" and
                    // "abc" both produce the same invalid-guest-count message.
                    if (v <= 0) { throw new Exception("算数溢出！"); }
                }
                catch
                {
                    errorInfo = "01|“就餐人数”填写无效!";
                    return false;
                }



                // The total sent by the client must exactly equal the server's sum of non-donated
                // original rows. Any rounding difference between the two rejects the update.
                if (newTotalAmount != totalAmount)
                {
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                if (totalAmount < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }
                // An order whose original rows are all missing cannot be saved, even when quantity
                // changes are present in orderItems_byCode.
                if (orderItems.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }
                #endregion

                #region 服务员
                // 服务员校验
                if (!string.IsNullOrEmpty(p_waiter))
                {
                    // A typed name without a selected code, or with the code -9999, is refused. A
                    // waiter therefore has to come from the dropdown list.
                    if (string.IsNullOrEmpty(p_waiterCode) || p_waiterCode == "-9999")
                    {
                        errorInfo = "01|服务员必须从列表中选择，不能自由输入！";
                        return false;
                    }
                }

                // With no waiter name, a -9999 code is cleared to empty, so it is never stored as
                // a waiter code.
                if (p_waiterCode == "-9999")
                {
                    p_waiterCode = "";
                }
                #endregion
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            // 订单信息
            orderInfo_Org.Customer_Quantity = int.Parse(p_customerQuantity);
            // The guest count has already been validated as a positive integer above.
            // p_totalAmount is parsed again here from the raw posted string.
            orderInfo_Org.Order_Costs = decimal.Parse(p_totalAmount);
            orderInfo_Org.Zuofa = string.Empty;
            orderInfo_Org.Waiter_Code = p_waiterCode;
            orderInfo_Org.Waiter_Name = p_waiter;
            orderInfo_Org.Remark = p_remark;
            // The saved item list holds only the original rows. Additions and removals travel
            // separately in orderItems_byCode.
            orderInfo_Org.OrderItems = orderItems;
            orderInfo_Org.Device_Type = ((int)DeviceType.PC).ToString("d");// 添加时候的终端类型为：工作站（PC）

            // 5. 调用业务方法
            try
            {
                string msg = null;
                // The update runs on a fresh Order business instance. The business layer's message
                // text is passed through to the client unchanged when it returns false.
                bool isOk = new Core.Business.MainBiz.Order().Update(orderInfo_Org, this.EmployeeID, this.EmployeeName, orderItems_byCode, out msg);

                if (isOk)
                    return true;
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

        /// <summary>
        /// 撤销整单
        /// </summary>
        private bool CxBill(out string errorInfo)
        {
            errorInfo = string.Empty;

            string p_key = Request.Form["hfKey"];
            string p_cxReasonContent = Request.Form["hfReasonContent"];
            // The canceller is recorded as an employee, using the enum value formatted as a
            // decimal string.
            string orderManType = ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderManType.Employee).ToString("d");

            try
            {
                string msg = null;
                // Cancelling passes the logged-in employee, the shop code, the posted reason text
                // and the page's SystemConfig. Whether it succeeds depends entirely on CXBill and
                // its message.
                bool isOk = this.order.CXBill(p_key, this.EmployeeID, this.EmployeeName, orderManType, this.ShopCode, p_cxReasonContent, SystemConfig, out msg);

                if (isOk)
                    return true;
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

        /// <summary>
        /// 催单
        /// </summary>
        /// <param name="noteMsg"></param>
        private void Remind(out string noteMsg)
        {
            // Unlike the other handlers, this one reports success and refusal alike through
            // noteMsg, and the caller writes that text directly to the response.
            noteMsg = "";

            string p_key = Request.Form["hfKey"];
            string p_order_sequenceno = "";// 订单序号
            string p_tableno = "";// 台位番号

            PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo orderInfo = new OrderInfo();
            try
            {
                // The order is reloaded by hfKey, so its status and dates come from storage rather
                // than the posted form.
                orderInfo = this.order.GetEntity(p_key, false);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    noteMsg = "催单失败：该单子不存在或已经删除！";
                    return;
                }
            }
            catch (Exception)
            {
                noteMsg = "催单失败！";
                return;
            }

            // 订单状态
            p_tableno = orderInfo.Table_No;// 台位番号
            p_order_sequenceno = orderInfo.Order_SequenceNo;
            // Finished, Canceled and Prepared orders are refused with their own messages before
            // any timing is checked.
            if (orderInfo.Order_Biz_Status == ((int)Core.Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                noteMsg = "催单失败：该单子已结账！";
                return;
            }
            if (orderInfo.Order_Biz_Status == ((int)Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                noteMsg = "催单失败：该单子已撤销！";
                return;
            }
            if (orderInfo.Order_Biz_Status == ((int)Core.Enums.Order.OrderBizStatus.Prepared).ToString("d"))
            {
                noteMsg = "该单子已准备完毕，无须再催单！";
                return;
            }

            // Both waits are compared in minutes. For example, with a first timespan of 5, an
            // order placed 3 minutes ago gets the "just submitted" message and no reminder is
            // recorded.
            try
            {
                // 达到首次间隔
                TimeSpan ts = DateTime.Now - orderInfo.Order_Date;
                if (ts.TotalMinutes < SystemConfig.BizConfigInfo.OrderRemind_First_Timespan)
                {
                    noteMsg = "菜单刚提交，请稍后再催单！";
                    return;
                }

                bool yes = false;

                // 最近的发送时间 与 当前时间间隔
                Core.Business.MainBiz.OrderRemindMsg blOrderRemindMsg = new Core.Business.MainBiz.OrderRemindMsg();
                // The order number is embedded in a filter string with single quotes doubled.
                // Sorting by RID ascending makes the last row the most recently added reminder.
                DataTable remindMsgs = blOrderRemindMsg.GetDataList("Order_No='" + (p_key ?? string.Empty).Replace("'", "''") + "'", "RID ASC");
                if (remindMsgs != null && remindMsgs.Rows.Count > 0)
                {
                    // Only the newest reminder's Remind_Date counts. If less than
                    // OrderRemind_Min_Timespan minutes have passed since it, the request is
                    // refused.
                    DataRow dr = remindMsgs.Rows[remindMsgs.Rows.Count - 1];

                    DateTime lastRemindDate = Convert.ToDateTime(dr["Remind_Date"]);
                    ts = DateTime.Now - lastRemindDate;
                    if (ts.TotalMinutes < SystemConfig.BizConfigInfo.OrderRemind_Min_Timespan)
                    {
                        noteMsg = "已发送过催单信息，请稍后再进行催单！";
                        return;
                    }
                    else
                    {
                        yes = true;
                    }
                }

                // 还没至少发送一次催单
                if (remindMsgs == null || remindMsgs.Rows.Count == 0)
                {
                    yes = true;
                }

                // yes is set either when the last reminder is old enough or when no reminder
                // exists yet, so the record is added in both cases.
                if (yes)
                {
                    Core.Model.MainBiz.OrderRemindMsgInfo orderRemindMsg = new Core.Model.MainBiz.OrderRemindMsgInfo();
                    orderRemindMsg.Order_No = p_key;
                    orderRemindMsg.Order_SequenceNo = p_order_sequenceno;
                    orderRemindMsg.Table_No = p_tableno;
                    orderRemindMsg.Order_Date = orderInfo.Order_Date;
                    orderRemindMsg.Shop_Code = this.ShopCode;
                    orderRemindMsg.Shop_Name = this.ShopName;
                    // Print_Count starts at zero for a new reminder record.
                    orderRemindMsg.Print_Count = 0;
                    orderRemindMsg.Remind_Date = DateTime.Now;
                    orderRemindMsg.Reminder_Code = this.EmployeeID;
                    orderRemindMsg.Reminder_Name = this.EmployeeName;
                    orderRemindMsg.Reminder_Type = ((int)Core.Enums.Order.OrderManType.Employee).ToString("d");
                    orderRemindMsg.Device_Type = ((int)DeviceType.PC).ToString("d");// 添加时候的终端类型为：工作站（PC）

                    // 执行业务方法
                    /*******************/
                    string strErrInfo = null;
                    // Any exception in the timing or save steps ends in the generic "remind
                    // failed" message, without detail from the exception.
                    if (!blOrderRemindMsg.Add(orderRemindMsg, out strErrInfo))
                    {
                        noteMsg = "催单失败！";
                    }
                    else
                    {
                        noteMsg = "已发送催单信息！";
                    }
                }
            }
            catch (Exception)
            {
                noteMsg = "催单失败！";
            }
        }

        /// <summary>
        /// 核对订单
        /// </summary>
        private bool Check(out string errorInfo)
        {
            errorInfo = string.Empty;
            // 1. 订单号
            /******************************/
            string p_key = Request.Form["hfKey"];

            try
            {
                OrderInfo orderInfo = new OrderInfo();
                // The order is loaded only to confirm it exists. CheckOrder then works from the
                // key alone.
                orderInfo = this.order.GetEntity(p_key, false);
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

            // 3. 执行相应的核对订单方法
            /*******************************/
            try
            {
                DateTime currDate = DateTime.Now;
                string dinerCode = this.EmployeeID;
                string dinerName = this.EmployeeName;

                string msg = null;
                // The check is stamped with the current server time and the logged-in employee's
                // ID and name.
                bool isOk = new Core.Business.MainBiz.Order().CheckOrder(p_key, currDate, dinerCode, dinerName, out msg);
                if (isOk)
                    return true;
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

        /// <summary>
        /// 紧急出菜
        /// </summary>
        private bool Release(out string errorInfo)
        {
            // Release requires an existing order whose status is Checked, Processing or Prepared
            // before ReleaseOrder is called.
            errorInfo = string.Empty;
            // 1. 订单号
            /******************************/
            string p_key = Request.Form["hfKey"];

            OrderInfo orderInfo = new OrderInfo();

            // 2. 订单是否正常
            /******************************/
            try
            {
                orderInfo = this.order.GetEntity(p_key, false);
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


            // Finished and Canceled are tested first so those two states get specific messages.
            // Every other state outside the three allowed ones falls to the generic message below.
            if (orderInfo.Order_Biz_Status == ((int)Core.Enums.Order.OrderBizStatus.Finished).ToString("d"))
            {
                errorInfo = "该单子已结账，不能再更改状态！";
                return false;
            }
            if (orderInfo.Order_Biz_Status == ((int)Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                errorInfo = "该单子已作废，不能再更改状态！";
                return false;
            }
            if (orderInfo.Order_Biz_Status != ((int)Core.Enums.Order.OrderBizStatus.Checked).ToString("d")
                && orderInfo.Order_Biz_Status != ((int)Core.Enums.Order.OrderBizStatus.Processing).ToString("d")
                && orderInfo.Order_Biz_Status != ((int)Core.Enums.Order.OrderBizStatus.Prepared).ToString("d"))
            {
                errorInfo = "该单子尚未流通到该环节，不能对其进行完成操作！";
                return false;
            }

            // 3. 执行相应方法
            /*******************************/
            try
            {
                string msg = null;
                // ReleaseOrder takes only the order key and returns a flag. On false, the caller
                // receives msg as the error text.
                bool isOk = new Core.Business.MainBiz.Order().ReleaseOrder(p_key);
                if (isOk)
                    return true;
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
    }
}
