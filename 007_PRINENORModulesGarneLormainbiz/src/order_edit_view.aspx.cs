/*
 * Serves an order edit page and its AJAX-style calls on one URL. When the query string carries
 * act, Page_Load lowercases it and runs Update, Check, CxBill, Remind or Release, each of which
 * loads the order by the posted hfKey, and answers through ResponseOk or ResponseError; remind
 * instead writes its own message and ends the response. Without act, the first load reads orderno,
 * loads the order and fills hfKey, hfTableNo and hfDataVersionNum, which later posts send back.
 * Update turns parallel comma-separated form fields into order rows and a dictionary of quantity
 * changes, then passes both to Order.Update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;
namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 暂放车餐厅客户端点餐页面
    /// </summary>
    public partial class order_edit_view : BasePage_EditList_NoFresh
    {
        #region 页面变量
        /// <summary>
        /// Used by Page_Load, Update, CxBill, Remind and Release; Check and Release call their
        /// business methods on a new Order instead.
        /// </summary>
        Order order = new Order();
        /// <summary>
        /// Set only during the first load; Remind declares a local of the same name, which hides
        /// this field there.
        /// </summary>
        protected OrderInfo orderInfo = null;
        #endregion

        #region 页面载入事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            #region 处理调用
            // Lowercasing lets "Update", "UPDATE" and "update" reach the same case.
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action)) 
            {
                //统一转化为小写[这样性能更高，因为大小写有多种情况，枚举起来不方便
                action = action.ToLower();

                //响应调用请求
                bool isProcessed = false;
                // Stays null for unmatched act values, since no branch assigns it.
                string errorInfo = null;
                switch (action)
                {
                    case "update":
                        {
                            isProcessed = this.Update(out errorInfo);
                            break;
                        }
                    case "check":
                        {
                            isProcessed = this.Check(out errorInfo);
                            break;
                        }
                    case "cxbill":
                        {
                            isProcessed = this.CxBill(out errorInfo);
                            break;
                        }
                    case "remind":
                        {
                            string errmsg = null;
                            // Remind's outcome, success or not, is written as plain text and the
                            // response ends, so it never reaches ResponseOk or ResponseError.
                            Remind(out errmsg);
                            this.Response.Write(errmsg);
                            this.Response.End();
                            break;
                        }
                    case "releaseorder":
                        {
                            isProcessed = this.Release(out errorInfo);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                // A successful handler answers OK and skips the page initialisation below.
                if (isProcessed)
                {
                    ResponseOk();
                    return;
                }
                if (string.IsNullOrEmpty(action))
                {
                    errorInfo = "未知的参数值：" + "act=" + action;
                }
                // Failed handlers answer with their errorInfo, and an unmatched act passes null;
                // the return keeps action requests from running the page setup.
                ResponseError(errorInfo);
                return;
                #endregion

            }

            //如果是初始化页面，则进行页面的初始化
            if (!this.Page.IsPostBack)
            {
                #region 页面初始化

                //获取当前编辑的单子编号
                string orderno = this.Request.QueryString["orderno"];
                // A missing orderno writes a message and ends the response before GetEntity runs.
                if (string.IsNullOrEmpty(orderno))
                {
                    this.Response.Write("参数[orderno]的值无效！");
                    this.Response.End();
                }

                //获取编辑单子的信息
                orderInfo = order.GetEntity(orderno, true);

                //判断数据有效性
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    // A null entity or one without Order_No is treated as missing or cancelled and
                    // the response ends with a link back.
                    this.Response.Write("<p style='text-align:center;'><br /><br /><br />该订单不存在或已经被撤销！<br /><br /><a href='workplat.aspx'>[ 返回点餐台 ]</a><p>");
                    this.Response.End();
                }

                //输出客户端页面控件的值
                hfKey.Value = orderInfo.Order_No;
                hfTableNo.Value = orderInfo.Table_No;
                // The version number round-trips through this hidden field: Update parses it back
                // and sets it on the entity it reloads before calling Order.Update.
                hfDataVersionNum.Value = orderInfo.Data_Version_Num.ToString();

                OrderChange orderChange = new OrderChange();
                // Counts change applications for this order whose Biz_Status is NewApply and shows
                // the count in the label.
                int snCnt = orderChange.GetDataListCnt("Order_No='" + orderInfo.Order_No + "' AND Biz_Status='" + (int)OrderChangeBizStatus.NewApply + "'");
                lblOrderChangeApplyCount.Text = snCnt.ToString();
                #endregion
            }
        }
        #endregion

        #region 事件执行方法
        /// <summary>
        /// ajax方式更新
        /// </summary>
        /// <returns></returns>
        private bool Update(out string errorInfo)
        {
            // Reloads the order by hfKey, parses the row fields into itemList and changedItemDic,
            // validates table number, customer count, totals and item count, and only then calls
            // Order.Update; each failure returns false with errorInfo set.
            errorInfo = string.Empty;

            #region 读取数据及校验
            //读取数据
            string key = Request.Form["hfKey"];
            // int.Parse throws on a missing or non-numeric version, which the catch below reports
            // as a load failure.
            string snVersion = Request.Form["hfDataVersionNum"];

            //检查数据有效性并读取原始数据
            OrderInfo orderinfotemp = new OrderInfo();
            try
            {
                orderinfotemp = order.GetEntity(key, false);
                if (orderinfotemp == null || string.IsNullOrEmpty(orderinfotemp.Order_No))
                {
                    errorInfo = "该单子不存在或已经删除！";
                    return false;
                }
                // The posted version replaces the one just read from the database.
                orderinfotemp.Data_Version_Num = int.Parse(snVersion);
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            string tableno = string.Empty;
            // The customer count comes from the stored order, not from the form; it is checked
            // later to be a positive integer.
            string orderCount = orderinfotemp.Customer_Quantity.ToString();
            string remark = string.Empty;
            string orderCost = string.Empty;


            //定义接收值的容器     用列表保存变化的订单详细  用队列保存当前订单
            List<OrderItemInfo> itemList = new List<OrderItemInfo>();
            // Keys are "RID|ItemCode|+" or "RID|ItemCode|-"; Dictionary.Add throws on a repeated
            // key, which surfaces as a validation failure.
            Dictionary<string, OrderItemInfo> changedItemDic = new Dictionary<string, OrderItemInfo>();

            try
            {
                #region 赋值及校验
                //读取客户端值
                tableno = Request.Form["hfTableNo"];
                orderCost = Request.Form["hfTotalAmount"];

                string itemtypes = Request.Form["hfItemType"];
                string categoryies = Request.Form["hfItemCategory"];
                string itemnames = Request.Form["hfItemName"];
                string itemcodes = Request.Form["hfItemCode"];
                string units = Request.Form["hfUnit"];
                string prices = Request.Form["hfPrice"];
                string quantities = Request.Form["txtQuantity"];
                string amounts = Request.Form["hfAmount"];
                string donates = Request.Form["hfDonate"];
                string rowIDs = Request.Form["hfRowID"];
                string originalFlags = Request.Form["hfOriginalFlag"];
                string rowStates = Request.Form["hfRowState"];
                string changedquantities = Request.Form["hfChangedQuantity"];
                string bizStatuss = Request.Form["hfBizStatus"];
                // Same form field as orderCost; it is parsed here for the total check and again
                // later for Order_Costs.
                string totalAmounts = Request.Form["hfTotalAmount"];


                //赋值
                string[] iType = itemtypes.Split(',');
                string[] iCategory = categoryies.Split(',');
                string[] iName = itemnames.Split(',');
                string[] iCode = itemcodes.Split(',');
                string[] iUnits = units.Split(',');
                string[] iPrices = prices.Split(',');
                string[] iQuantities = quantities.Split(',');
                string[] iAmounts = amounts.Split(',');
                // GetValues returns one entry per posted txtZuofa input, so a comma typed into the
                // text does not shift the indexes as Split would.
                string[] iZuofa = Request.Form.GetValues("txtZuofa");
                string[] iDonates = donates.Split(',');
                string[] rIDs = rowIDs.Split(',');
                string[] oriFlags = originalFlags.Split(',');
                string[] rStates = rowStates.Split(',');
                string[] cQuantities = changedquantities.Split(',');
                string[] bizStatus = bizStatuss.Split(',');

                OrderItemInfo rowObj = null;


                // The client's total; decimal.Parse uses the current culture's number format.
                decimal _totalamounts = decimal.Parse(totalAmounts);//前台计算出来的总金额




                // Sum of Amount over kept rows whose donate flag equals ChargeItemDonateFlag.No.
                decimal _freecalculate = 0;//计算免费金额



                for (int i = 0; i < iCode.Length; i++)
                {
                    //分别取到下标所对的值                    
                    string iType0 = iType[i];
                    string iCategory0 = iCategory[i];
                    string iName0 = iName[i];
                    string iCode0 = iCode[i];
                    string iUnits0 = iUnits[i];
                    string iPrices0 = iPrices[i];
                    string iQuantities0 = iQuantities[i];
                    string iAmounts0 = iAmounts[i];
                    string iZuofa0 = iZuofa[i];
                    string iDonates0 = iDonates[i];
                    string rIDs0 = rIDs[i];
                    string oriFlags0 = oriFlags[i];
                    string rStates0 = rStates[i];
                    string cQuantities0 = cQuantities[i];
                    string bizStatus0 = bizStatus[i];

                    //赋值
                    rowObj = new OrderItemInfo();
                    rowObj.Item_Type = iType0;
                    rowObj.Item_Category = iCategory0;
                    rowObj.Item_Name = iName0;
                    rowObj.Item_Code = iCode0;
                    rowObj.Unit = iUnits0;
                    rowObj.Price = decimal.Parse(iPrices0);
                    rowObj.Quantity = decimal.Parse(iQuantities0);
                    // Amount is recomputed from price and quantity rather than taken from
                    // hfAmount, e.g. price 12.5 and quantity 2 give 25.
                    rowObj.Amount = rowObj.Price * rowObj.Quantity;
                    rowObj.Zuofa = iZuofa0;
                    rowObj.Donate_Flag = iDonates0;
                    // Rows with hfRowState "1" are kept in itemList and, when their donate flag is
                    // the No value, add their Amount to _freecalculate; other rows stay out of
                    // both but can still produce a change entry below.
                    rowObj.Biz_Status = bizStatus0;


                    //判断单价和数量是否合法
                    if (rowObj.Price < 0 || rowObj.Quantity < 0)
                    {
                        // Caught by the outer catch and reported with the
                        // assignment-and-validation prefix.
                        throw new Exception("单价和数量均不能为负数！");
                    }

                    //将新增的完整订单本加入保存队列[onlyQuantity为0]
                    if (rStates0 == "1")
                    {
                        //累计免费项目金额
                        _freecalculate +=
                            iDonates0 == ((int)PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge.ChargeItemDonateFlag.No).ToString("d")
                                ? rowObj.Amount
                                : 0;

                        //只有非被撤销项目才保存
                        itemList.Add(rowObj);
                    }

                    //区分新增项目/取消项目/变更项目
                    // OnlyQty的值为0（意味着删除）、1(意味着新增或者退菜)、2（意味着普通下单）
                    if (oriFlags0 == "0")//新增
                    {
                        //加到changedDic中，按照KEY=RID+ITEMCODE+变动方向[加上变动方向因为等下次点餐方式了之后会相同项存在不同变化方向]
                        changedItemDic.Add(rIDs0 + "|" + rowObj.Item_Code + "|" + "+", rowObj);
                    }
                    else if (rStates0 == "0")//删除 [取消项目]
                    {
                        // The hfOriginalFlag "0" test runs first, so a new row is recorded as "+"
                        // whatever its row state; an original row with row state "0" is recorded
                        // as "-" with its full quantity.
                        changedItemDic.Add(rIDs0 + "|" + rowObj.Item_Code + "|" + "-", rowObj);
                    }
                    else//原始项目变更
                    {
                        // For other original rows hfChangedQuantity holds the signed difference,
                        // e.g. 3 changed to 5 posts 2 and adds "RID|Code|+" with quantity 2; a
                        // difference of zero adds nothing.
                        if (decimal.Parse(cQuantities0) > 0)
                        {
                            // The delta quantity is set on the Clone() result, which is what goes
                            // into changedItemDic; rowObj itself is what itemList may hold.
                            OrderItemInfo rowObj2 = rowObj.Clone();
                            rowObj2.Quantity = decimal.Parse(cQuantities0);
                            changedItemDic.Add(rIDs0 + "|" + rowObj.Item_Code + "|" + "+", rowObj2);
                        }
                        else if (decimal.Parse(cQuantities0) < 0)
                        {
                            OrderItemInfo rowObj2 = rowObj.Clone();
                            rowObj2.Quantity = decimal.Parse(cQuantities0);
                            // A negative difference keeps its sign in Quantity, e.g. -1 stored
                            // under a "-" key.
                            changedItemDic.Add(rIDs0 + "|" + rowObj.Item_Code + "|" + "-", rowObj2);
                        }
                    }
                }

                //赋值及校验
                if (String.IsNullOrEmpty(tableno))
                {
                    // The messages in these checks start with "01|", unlike the later ones.
                    errorInfo = "01|“餐台号”不能为空!";
                    return false;
                }
                if (String.IsNullOrEmpty(orderCount))
                {
                    errorInfo = "01|“就餐人数”不能为空!";
                    return false;
                }
                try
                {
                    // Zero or negative counts throw into the catch below and get the same message
                    // as a non-numeric count.
                    if (int.Parse(orderCount) <= 0)
                    {
                        throw new Exception("算数溢出！");
                    }
                }
                catch
                {
                    errorInfo = "01|“就餐人数”填写无效!";
                    return false;
                }

                //检查前端是否有计算错误的地方
                if (_totalamounts != _freecalculate)
                {
                    // The client total must equal _freecalculate exactly, e.g. two kept
                    // non-donated rows of 10 and 5 need hfTotalAmount "15"; donated rows add
                    // nothing on the server side.
                    errorInfo = "服务前端计算的总金额与客户端计算的总金额不相等！这可能是由于四舍五入的误差导致的！";
                    return false;
                }
                // Reached only when the totals already match.
                if (_totalamounts < 0)
                {
                    errorInfo = "菜单金额必须大于或等于0！";
                    return false;
                }

                // At least one row with row state "1" is required.
                if (itemList.Count == 0)
                {
                    errorInfo = "消费清单不能为空！";
                    return false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Parse errors, index errors and duplicate keys from the loop all end here with
                // the exception message.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }
            #endregion

            #region 量化需要修改的列
            //获取表格中当前显示的备注,对于除“正常消费”类型的单子无需检查编辑的备注

            orderinfotemp.Customer_Quantity = int.Parse(orderCount); //在之前已经检查过有效性了
            // Parsing succeeds here because the same form value was parsed into _totalamounts
            // above.
            orderinfotemp.Order_Costs = decimal.Parse(orderCost);//data里的太乱仅备种数据源
            // Zuofa is cleared and Remark set to the empty string on every update; per-row Zuofa
            // travels on the items.
            orderinfotemp.Zuofa = string.Empty;
            orderinfotemp.Remark = remark;

            //修改日志
            orderinfotemp.OrderItems = itemList;//往改变的地方赋值弄backup的东西
            #endregion

            #region 执行更新
            try
            {
                //执行更新
                string returnMessage = null;
                // Receives the entity with its posted version and itemList, the current employee
                // and changedItemDic; a false result passes returnMessage back as the error.
                bool isSuccess = order.Update(orderinfotemp, this.EmployeeID, this.EmployeeName, changedItemDic, out returnMessage);

                //设置状态
                if (!isSuccess)
                {
                    errorInfo = returnMessage;
                    return false;
                }
                else
                {
                    //输出处理结果
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 更改单子状态，从待审核到新建[菜单来源方式由自己定义]
        /// </summary>
        /// <returns></returns>
        private bool Check(out string errorInfo)
        {
            // Confirms the order exists, then asks a new Order instance to check it with the
            // current time and employee.
            errorInfo = string.Empty;

            #region 读取数据及校验
            //读取数据
            string key = Request.Form["hfKey"];

            //检查数据有效性并读取原始数据
            OrderInfo orderInfoTemp = new OrderInfo();
            try
            {
                orderInfoTemp = order.GetEntity(key, false);
                if (orderInfoTemp == null || string.IsNullOrEmpty(orderInfoTemp.Order_No))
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


            try
            {
                //执行业务操作
                DateTime checktime = DateTime.Now;
                string currentempid = this.EmployeeID;
                string currentempname = this.EmployeeName;
                string returnMessage = null;
                bool isSuccess = new Order().CheckOrder(key, checktime, currentempid, currentempname, out returnMessage);

                //设置状态
                if (!isSuccess)
                {
                    errorInfo = returnMessage;
                    return false;
                }
                else
                {
                    //输出处理结果
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 菜单退菜[联单方式]
        /// </summary>
        /// <returns></returns>
        private bool CxBill(out string errorInfo)
        {
            // Does not load the order first; CXBill gets the key with a fixed reason and the
            // employee man type, plus the shop code and SystemConfig.
            errorInfo = string.Empty;

            #region 读取数据及校验
            //读取数据
            string key = Request.Form["hfKey"];

            //离开原因固定为“无效菜单”
            string reasonType = "无效菜单";

            //默认联单为由用户操作产生的
            string manType = ((int)OrderManType.Employee).ToString("d");
            #endregion

            try
            {
                //执行业务操作
                string returnMessage = null;//退菜前不一定有办，因为后台允许只提交菜单
                bool isSuccess = order.CXBill(key, this.EmployeeID, this.EmployeeName, manType, this.ShopCode, reasonType, this.SystemConfig, out returnMessage);

                //设置状态
                if (!isSuccess)
                {
                    errorInfo = returnMessage;
                    return false;
                }
                else
                {
                    //输出处理结果
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        #region 催单机制
        /// <summary>
        /// 判断是否可以催单
        /// </summary>
        /// <param name="noteMsg"></param>
        private void Remind(out string noteMsg)
        {
            // Reports every outcome through noteMsg: missing order, finished, canceled or prepared
            // status, too early after ordering, too soon after the last remind, or the result of
            // adding a remind record.
            noteMsg = "";

            //读取数据
            string key = Request.Form["hfKey"];
            string reasonType = "";
            string reasonDetail = "";

            OrderInfo orderInfo = new OrderInfo();
            try
            {
                orderInfo = order.GetEntity(key, false);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    noteMsg = "催单失败：该单子不存在或已经删除！";
                    return;
                }
            }
            catch (Exception)
            {
                noteMsg = "催单失败！";
            }

            // The order's sequence number and table number are copied into the remind record
            // below.
            reasonType = orderInfo.Order_SequenceNo;
            reasonDetail = orderInfo.Table_No;



            //已经结账，不更改单子状态
            if (orderInfo.Order_Biz_Status == ((int)OrderBizStatus.Finished).ToString("d"))
            {
                // Status checks run in the order Finished, Canceled, Prepared, each stopping with
                // its own message.
                noteMsg = "催单失败：该单子已结账！";

                return;
            }

            //已经作废，不更改单子状态
            if (orderInfo.Order_Biz_Status == ((int)OrderBizStatus.Canceled).ToString("d"))
            {
                noteMsg = "催单失败：该单子已撤销！";

                return;
            }

            //已经准备完毕，不更改单子状态
            if (orderInfo.Order_Biz_Status == ((int)OrderBizStatus.Prepared).ToString("d"))
            {
                noteMsg = "该单子已准备完毕，无须再催单！";
                return;
            }

            try
            {
                #region 价值催单信息

                //加载系统参数[允许在下单前25分钟之内进行催单，设置为首次
                if ((DateTime.Now - orderInfo.Order_Date).TotalMinutes < SystemConfig.BizConfigInfo.OrderRemind_First_Timespan)
                {
                    // Minutes since Order_Date must reach OrderRemind_First_Timespan; e.g. with a
                    // setting of 20, an order placed 12 minutes ago is refused.
                    noteMsg = "菜单刚提交，请稍后再催单！";
                    return;
                }
                bool isvalueremind = false;
                OrderRemindMsg valueorderremindmsg = new OrderRemindMsg();
                DataTable alldtr = valueorderremindmsg.GetValueRemind(this.ShopCode, key);
                if (alldtr != null && alldtr.Rows.Count > 0)
                {
                    // The row at the end of the returned table is taken as the previous remind;
                    // its Remind_Date is compared with OrderRemind_Min_Timespan.
                    DataRow lastRow = alldtr.Rows[alldtr.Rows.Count - 1];
                    DateTime lastSaveTime = Convert.ToDateTime(lastRow["Remind_Date"]);
                    if ((DateTime.Now - lastSaveTime).TotalMinutes < SystemConfig.BizConfigInfo.OrderRemind_Min_Timespan)
                    {
                        // isvalueremind stays false, so no record is added and this message is
                        // returned.
                        noteMsg = "已发送过催单信息，请稍后再进行催单！";
                    }
                    else
                    {
                        isvalueremind = true;
                    }
                }
                // An order with no earlier reminds may be reminded once the first interval has
                // passed.
                if (alldtr == null || alldtr.Rows.Count == 0)
                {
                    isvalueremind = true;
                }
                #endregion

                if (isvalueremind)
                {
                    //填充数据及发送客户端请求通知 
                    OrderRemindMsgInfo orderRemindMsgInfo = new OrderRemindMsgInfo();

                    orderRemindMsgInfo.Order_No = key;
                    orderRemindMsgInfo.Order_SequenceNo = reasonType;
                    orderRemindMsgInfo.Table_No = reasonDetail;
                    orderRemindMsgInfo.Order_Date = orderInfo.Order_Date;
                    orderRemindMsgInfo.Shop_Code = this.ShopCode;
                    orderRemindMsgInfo.Shop_Name = this.ShopName;
                    // A new remind record starts with a print count of 0 and names the current
                    // employee as reminder.
                    orderRemindMsgInfo.Print_Count = 0;
                    orderRemindMsgInfo.Remind_Date = DateTime.Now;
                    orderRemindMsgInfo.Reminder_Code = this.EmployeeID;
                    orderRemindMsgInfo.Reminder_Name = this.EmployeeName;
                    orderRemindMsgInfo.Reminder_Type = ((int)OrderManType.Employee).ToString("d");

                    string returnMessage = null;
                    // The Add result alone decides between the success and failure messages.
                    bool isSuccess = valueorderremindmsg.Add(orderRemindMsgInfo, out returnMessage);

                    //设置状态
                    if (!isSuccess)
                    {
                        noteMsg = "催单失败！";

                        return;
                    }
                    else
                    {
                        //输出处理结果
                        noteMsg = "已发送催单信息！";

                        return;
                    }
                }


            }
            catch (Exception)
            {
                noteMsg = "催单失败！";
            }
        }
        #endregion

        /// <summary>
        /// Reloads the order and allows release only from NewOrder, Checked or Prepared; Finished
        /// and Canceled get their own messages before the general status test.
        /// </summary>
        private bool Release(out string errorInfo)
        {
            errorInfo = string.Empty;

            #region 读取数据及校验
            //读取数据
            string key = this.Request.Form["hfKey"];

            //检查数据有效性并读取原始数据
            OrderInfo orderInfoTemp = new OrderInfo();
            try
            {
                orderInfoTemp = order.GetEntity(key, false);
                if (orderInfoTemp == null || string.IsNullOrEmpty(orderInfoTemp.Order_No))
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

            //已经结账，不允许修改
            if (orderInfoTemp.Order_Biz_Status == ((int)OrderBizStatus.Finished).ToString("d"))
            {
                errorInfo = "该单子已结账，不能再更改状态！";
                return false;
            }

            //已经作废，不允许更改
            if (orderInfoTemp.Order_Biz_Status == ((int)OrderBizStatus.Canceled).ToString("d"))
            {
                errorInfo = "该单子已作废，不能再更改状态！";
                return false;
            }

            //已经流通到下一个环节，不允许更改[业务待更改暂不剔除厨房模块]
            if (orderInfoTemp.Order_Biz_Status != ((int)OrderBizStatus.NewOrder).ToString("d")
                &&
                orderInfoTemp.Order_Biz_Status != ((int)OrderBizStatus.Checked).ToString("d") && orderInfoTemp.Order_Biz_Status != ((int)OrderBizStatus.Prepared).ToString("d"))
            {
                errorInfo = "该单子尚未流通到该环节，不能对其进行完成操作！";
                return false;
            }
            #endregion

            try
            {
                //执行业务操作
                string returnMessage = null;
                // Only the key is passed; the status checks above were made on the separately
                // loaded entity.
                bool isSuccess = new Order().ReleaseOrder(key);

                //设置状态
                if (!isSuccess)
                {
                    errorInfo = returnMessage;
                    return false;
                }
                else
                {
                    //输出处理结果
                    return true;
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
