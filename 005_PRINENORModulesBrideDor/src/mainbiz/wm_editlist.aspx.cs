/*
 * Lists the current shop's takeaway orders and lets staff search, page through, export, cancel and
 * settle them. On first load, Page_Load turns query-string values into a SQL filter string and an
 * order type, both kept in view state, and counts the matching records and orders. The search
 * button and the status and type selectors do not filter in place: they rebuild the query string
 * and redirect to this page, so each search runs through the non-postback branch of Page_Load.
 * Paging, cancelling and settling go through the overridden Act, which reports back through the
 * result field. The filter and type set here are reused by paging, the Excel export and, through
 * session, printing.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;

using PRINENOR.Modules;
using PRINENOR.Modules.BrideDor;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using System.Collections.Generic;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;

using System.Data.SqlTypes;
using System.Globalization;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class wm_editlist : BasePage_EditList_Pager_NoFresh
    {
        #region 属性

        /// <summary>
        /// One business object per page instance, shared by the load, paging, cancel, settle and
        /// export paths for all order queries.
        /// </summary>
        PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order order = new Core.Business.MainBiz.Order();

        /// <summary>
        /// Held in ViewState so it survives postbacks; before anything is stored, Convert.ToDecimal
        /// of the missing entry reads as 0.
        /// </summary>
        protected decimal TotalCosts
        {
            get
            {
                return Convert.ToDecimal(ViewState["TotalCosts"]);
            }
            set
            {
                ViewState["TotalCosts"] = value;
            }
        }

        /// <summary>
        /// Set in Page_Load from GetWMOrderCount and kept in ViewState; an unset entry reads as 0.
        /// </summary>
        protected decimal OrderCount
        {
            get
            {
                return Convert.ToInt32(ViewState["OrderCount"]);
            }
            set
            {
                ViewState["OrderCount"] = value;
            }
        }

        /// <summary>
        /// 获取或设置要查看外卖记录的类型： 1 外卖 2 外卖通 3 即将取消外卖
        /// </summary>
        protected string Type
        {
            // Unlike the other properties, this getter calls ToString on the stored entry
            // directly, so Page_Load must have stored a value before any read; ViewState then
            // carries it to later postbacks.
            get
            {
                return ViewState["Type"].ToString();
            }
            set
            {
                ViewState["Type"] = value;
            }
        }

        #endregion


        #region 页面初试化操作
        /// <summary>
        /// All filtering happens only on a non-postback request, including the GET that
        /// btnSearch_Click redirects to. Later postbacks reuse the SqlCondition, OrderBy and Type
        /// saved here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Both lists are filled only on first load and afterwards rebuilt from view state,
                // so they are not refilled on postback.
                this.LoadOrderBizStatus();
                this.LoadPayTypes();

                base.SaveCurrentPageIndex(hfCurrPage);
                this.IfSearch = false;

                // 设置基本的查询条件
                this.SqlCondition = "Shop_Code='" + this.ShopCode + "' AND Order_Type='" + PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Waimai.ToString("d") + "'";
                // SqlCondition now holds the shop code and takeaway order type, and every branch
                // below appends " AND ..." clauses to it.
                this.OrderBy = "Order_No ASC";
                this.Type = string.Empty;//要查看外卖记录的类型： 1 外卖 2 外卖通 3 即将取消外卖

                // A request without issearch is a plain first visit. It defaults to type 1 and a
                // begin date of today, in invariant yyyy-MM-dd form, so the first view shows only
                // today's takeaway orders.
                if (Request.QueryString["issearch"] == null)
                {
                    this.Type = "1";
                    this.rbnOrderType.SelectedValue = this.Type;
                    this.txtBeginDate.Text = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    this.SqlCondition += " AND Order_Date>='" + this.txtBeginDate.Text + "'";
                    this.IfSearch = true;
                }
                else
                {
                    #region 关键词处理
                    // 选择按关键词查询情况
                    string keyWords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                    // Both a keyword and a field must be present; otherwise no keyword clause is
                    // added, and the field dropdown keeps its default.
                    if (!string.IsNullOrEmpty(keyWords) && !string.IsNullOrEmpty(searchField))
                    {
                        this.SqlCondition += " AND";
                        this.txtKeyWords.Text = keyWords;

                        string whereFieldName = "";//搜索字段
                        // The searchfield codes 1 to 4 map to the mobile number, customer name,
                        // item name and address columns, and any other code throws, which aborts
                        // the page load.
                        if (!string.IsNullOrEmpty(searchField))
                        {
                            if (searchField == "1")//手机号
                            {
                                whereFieldName = "MobileNo";
                            }
                            else if (searchField == "2")//顾客姓名
                            {
                                whereFieldName = "Customer_Name";
                            }
                            else if (searchField == "3")//菜名
                            {
                                whereFieldName = "Item_Name";
                            }
                            else if (searchField == "4")//送餐地址
                            {
                                whereFieldName = "Address";
                            }
                            else
                            {
                                throw new Exception("未知的searchField:" + searchField);
                            }
                        }
                        // SqlCondition now ends with " AND <column>", and the comparison is
                        // appended next. For example, field 2, keyword Li and searchtype 1 produce
                        // " AND Customer_Name LIKE '%Li%'".
                        this.SqlCondition += " " + whereFieldName;

                        string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                        // searchtype 1 gives a contains match and 2 an exact match. An empty
                        // searchtype falls back to contains; btnSearch_Click always sends 1.
                        if (!string.IsNullOrEmpty(searchType))
                        {
                            if (searchType == "1")
                            {
                                this.SqlCondition += " LIKE '%" + keyWords + "%'";
                            }
                            else if (searchType == "2")
                            {
                                this.SqlCondition += " ='" + keyWords + "'";
                            }
                        }
                        else
                        {
                            this.SqlCondition += " LIKE '%" + keyWords + "%'";
                        }

                        // 设置字段查询方式
                        try
                        {
                            // FindByValue returns null for an unknown value, and the empty catch
                            // swallows the resulting exception, so the dropdown is simply left
                            // with no selection.
                            this.ddlSearchField.ClearSelection();
                            this.ddlSearchField.Items.FindByValue(searchField).Selected = true;
                        }
                        catch
                        {
                        }

                        this.IfSearch = true;
                    }
                    #endregion

                    #region 日期区间处理

                    string beginDate = Request.QueryString["begindate"];
                    if (!string.IsNullOrEmpty(beginDate))
                    {
                        // A begin date that fails DataValidator.IsDateTime is ignored silently.
                        // The date is compared as a string literal against Order_Date.
                        if (DataValidator.IsDateTime(beginDate))
                        {
                            this.SqlCondition += " AND Order_Date>='" + beginDate + "'";
                            this.txtBeginDate.Text = beginDate;
                            this.IfSearch = true;
                        }
                    }

                    string endDate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(endDate))
                    {
                        if (DataValidator.IsDateTime(endDate))
                        {
                            DateTime endDateTime = DateTime.Parse(endDate);
                            // The end day is made inclusive by moving the bound to midnight of the
                            // next day and using a strict less-than. An end date of day D gives
                            // Order_Date < D+1, which matches every time on day D.
                            string endDateTime2 = endDateTime.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);//真正要用于查询匹配的截止时间

                            this.SqlCondition += " AND Order_Date<'" + endDateTime2 + "'";
                            this.txtEndDate.Text = endDate;
                            this.IfSearch = true;
                        }
                    }

                    // The date rule only restores the dropdown selection and adds no clause to
                    // SqlCondition.
                    string dateRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(dateRule))
                    {
                        try
                        {
                            this.ddlDateRule.ClearSelection();
                            this.ddlDateRule.Items.FindByValue(dateRule).Selected = true;
                        }
                        catch
                        {
                        }
                    }

                    #endregion

                    #region 订单状态
                    string orderBizStatus = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("bizstatus"));
                    if (!string.IsNullOrEmpty(orderBizStatus))
                    {
                        // An empty bizstatus is the dropdown's "订单状态" placeholder value, so no
                        // status clause is added and all statuses are listed.
                        this.SqlCondition += " AND Order_Biz_Status='" + orderBizStatus + "'";
                        this.IfSearch = true;

                        // 设置字段查询方式
                        try
                        {
                            this.ddlOrderBizStatus.ClearSelection();
                            this.ddlOrderBizStatus.Items.FindByValue(orderBizStatus).Selected = true;
                        }
                        catch
                        {
                        }
                    }
                    #endregion

                    #region type处理

                    // A search request must carry type. Without it the page writes an error text
                    // and Response.End stops the request before any counting.
                    if (string.IsNullOrEmpty(Request.QueryString["type"]))
                    {
                        Response.Write("参数[type]的值无效！");
                        Response.End();
                    }

                    // The raw type value is stored unfiltered. It is passed to the count and list
                    // queries alongside SqlCondition and selects which takeaway records are read.
                    this.Type = Request.QueryString["type"];

                    // 设置订单类型查询方式
                    try
                    {
                        this.rbnOrderType.ClearSelection();
                        this.rbnOrderType.Items.FindByValue(this.Type).Selected = true;
                    }
                    catch
                    {
                    }
                    #endregion
                }
                
                // RdCnt is the total for the pager. It is computed once here and again only on
                // CompletePageTo in Act.
                this.RdCnt = order.GetWMDataListCnt(SqlCondition, Type);//计算记录总数

                int count = 0;
                // The order count comes back through an out parameter; it can differ from RdCnt,
                // which counts list rows.
                order.GetWMOrderCount(SqlCondition, Type, out count);
                OrderCount = count;
                
                // The print view receives the filter and the type joined by a pipe, for example
                // "<condition>|1". The type therefore follows the last pipe in the string.
                Session["MAINBIZ_WM_SQLCONDITION"] = this.SqlCondition + "|" + this.Type;//提供打印所使用的查询条件
            }
        }
        #endregion


        #region 数据加载
        /// <summary>
        /// 加载主体数据
        /// </summary>
        /// <param name="currPage"></param>
        /// <returns></returns>
        private bool LoadMainData(int currPage)
        {
            // Fetches a single page using the fixed sort "Order_No ASC,RID ASC", which keeps the
            // rows of one order together, and hands the rows to the base pager binding. On any
            // exception it puts the message into result and returns false, so the caller must stop
            // and send that text.
            try
            {
                string strOrder = "Order_No ASC,RID ASC";
                DataTable dt = order.GetWMDataList(currPage, this.PageSize, this.SqlCondition, strOrder, Type);//未包含统计数据

                // 绑定数据
                this.BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                // This message becomes the response of the paging request, in place of the
                // rendered rows.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion


        #region 服务器端子方法:Act
        /// <summary>
        /// 
        /// 外卖记录的操作
        /// 
        /// </summary>
        /// <param name="actName"></param>
        /// <param name="customArg"></param>
        /// <param name="pageIndex"></param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // For paging, customArg is not used. The repeater is rebound for the requested page
            // and its rendered HTML is returned as result.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                #region 翻页
                // CompletePageTo also recounts the records first, so the pager reflects rows added
                // or removed since the page was first loaded.
                if (actName == "CompletePageTo")
                {
                    this.RdCnt = this.order.GetWMDataListCnt(this.SqlCondition, Type);
                }
                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }
                result = new Utils.Control().RenderControl(myRepeater);
                #endregion
                return;
            }

            // For the other actions customArg has the form "ids$data", for example
            // "1001,1002$<data>". Part 0 is a comma-separated list of order numbers, and part 1 is
            // the cancel reason or the "code:name" of the pay type.
            string actData = customArg.Split(new char[] { '$' })[1];
            string items = customArg.Split(new char[] { '$' })[0];//1,2,3,4

            // An empty id list writes an ERROR-prefixed text and Response.End stops the request.
            if (items.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] idsArray = items.Split(new char[] { ',' });
            if (actName == "CX")
            {
                #region 撤单
                // Cancelling handles exactly one order. With several ids selected, a failure
                // result is returned and nothing is cancelled.
                if (idsArray.Length > 1)
                {
                    result = CreateServerActResult("每次只能选中一项进行处理！", false);
                    return;
                }
                try
                {
                    string cxReason = SecurityHelper.FiltrateSqlInjectionCharacters(actData);//撤单原因
                    string operateLog = null;
                    string errInfo = null;
                    // The cancel is recorded as made by an employee, using the logged-in employee
                    // and shop from the base page. Failures are reported either through errInfo or
                    // through an exception, and both produce a failure result.
                    bool cxSuccess = order.CXBill(items, base.EmployeeID, base.EmployeeName, PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderManType.Employee.ToString("d"), base.ShopCode, cxReason, base.SystemConfig, out errInfo);
                    if (!cxSuccess)
                    {
                        result = CreateServerActResult("撤单失败：" + errInfo, false);
                    }
                    else
                    {
                        result = CreateServerActResult("撤单成功！", true, operateLog);
                    }
                }
                catch (Exception ex)
                {
                    result = CreateServerActResult("撤单失败：" + ex.Message, false);
                }
                #endregion
            }
            else if (actName == "Settle")
            {
                #region 结账
                //参数$actData格式：结账方式Code:结账方式Name
                string settlePayCode = actData.Split(':')[0];
                // actData is split on ':' into the pay type code and its display name, matching
                // the values of ddlPayTypes built by LoadPayTypes.
                string settlePayName = actData.Split(':')[1];

                // Duplicate order numbers are dropped while keeping the first-seen order, so
                // "7,7,9" settles orders 7 and 9 once each and reports 2 selected.
                List<string> ordernos_new = new List<string>();//去除重复项
                foreach (string ordernoId in idsArray)
                {
                    if (!ordernos_new.Contains(ordernoId)) ordernos_new.Add(ordernoId);
                }

                PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge business = new PRINENOR.Modules.BrideDor.Core.Business.Consume.ConsumeCharge();//结账接口
                // This one master record is reused for every order. Shop, operator and
                // customer-type fields are set once here, and the order-specific fields are
                // overwritten on each loop pass.
                PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargeMasterInfo mi = new PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargeMasterInfo();

                // 基本信息
                mi.Remark = string.Empty;
                // Each order is settled as a walk-in customer with no debt customer or point card
                // attached, and is marked as not yet settled in the operator's account.
                mi.Customer_Type = ((byte)PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge.CustomerType.FreeCustomer).ToString("d");
                mi.DebtCustomerName = string.Empty;//挂账顾客姓名
                mi.DebtMobileNo = string.Empty;//挂账顾客手机号

                mi.Charge_Biz_Type = ((byte)Core.Enums.ConsumeCharge.ChargeBizType.NormalConsumeCharge).ToString("d");

                mi.Member_PointCardID = 0;
                mi.PointCard_ID = "";
                mi.PointCard_Name = "";

                // 基本信息
                mi.Settle_Account_Flag = ((byte)Core.Enums.OperatorSettleAccountFlag.NotSettleAccount).ToString("d");
                mi.Operate_Date = System.DateTime.Now;
                mi.Operator_Code = this.EmployeeID;
                mi.Operator_Name = this.EmployeeName;
                mi.Shop_Code = this.ShopCode;
                mi.Shop_Name = this.ShopName;

                // 选中的cyd（订单号）
                int successCnt = 0;//结账成功个数
                // Each selected order ends up in exactly one of the two counters, so successCnt
                // plus failCnt always equals the deduplicated count reported at the end.
                int failCnt = 0;//结账失败个数
                foreach (string no in ordernos_new)
                {
                    try
                    {
                        // An order that cannot be loaded, or that has no order number, counts as a
                        // failure without calling the charge service.
                        PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo oi = order.GetEntity(no, true);
                        if (oi == null || string.IsNullOrEmpty(oi.Order_No))
                        {
                            failCnt++;
                            continue;
                        }

                        // MemberID and CardNo must be set to empty strings rather than left null,
                        // as the inline notes mark them required.
                        mi.Name = oi.Customer_Name;
                        mi.MemberID = string.Empty;//必填
                        mi.CardNo = string.Empty;//必填
                        mi.MobileNo = oi.MobileNo;

                        // Costs and Charges both take the order total, so Discounts is always 0
                        // here.
                        mi.Costs = oi.Order_Costs;//消费之和，所有的实际消费额（还没有经过折扣）
                        mi.Charges = oi.Order_Costs;//消费额（已经经过折扣）
                        mi.Discounts = mi.Costs - mi.Charges;//总折扣

                        // The amount collected equals the amount charged, with no change given. An
                        // order of 58.00 is therefore recorded as 58.00 received and 0 change.
                        mi.SK_Amount = mi.Charges;//为了简化应急情况下的处理，暂时设置SK金额等于消费额
                        mi.ZL_Amount = 0;//暂时不设置找零

                        // 使用选定的结账方式，并记录支付的金额
                        List<PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargePaymentInfo> psi = new List<PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargePaymentInfo>();
                        // A single payment line of the chosen type carries the whole order total.
                        PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargePaymentInfo pi = pi = new PRINENOR.Modules.BrideDor.Core.Model.Consume.ChargePaymentInfo();

                        pi.PayAmount = oi.Order_Costs;
                        pi.PayType_Code = settlePayCode;
                        pi.PayType_Name = settlePayName;
                        pi.Certificate_No = "";
                        psi.Add(pi);
                        mi.Payments = psi;

                        string payTypeDesc = "";
                        // Because exactly one payment is added above, the first branch is the one
                        // taken, and the description is just the pay type name. The multi-payment
                        // branch would build ",A(30.00),B(20.00)" and then drop the leading comma.
                        if (mi.Payments.Count == 1)
                        {
                            payTypeDesc = mi.Payments[0].PayType_Name;
                        }
                        else if (mi.Payments.Count > 1)
                        {
                            foreach (Core.Model.Consume.ChargePaymentInfo cp in psi)
                            {
                                payTypeDesc = payTypeDesc + "," + cp.PayType_Name + "(" + cp.PayAmount.ToString("F2") + ")";
                            }
                            if (payTypeDesc.StartsWith(","))
                            {
                                payTypeDesc = payTypeDesc.Remove(0, 1);
                            }
                        }
                        mi.PayType_Desc = payTypeDesc;
                        mi.PayAmount = oi.Order_Costs;


                        // Each order line is copied into a charge item.
                        List<Core.Model.Consume.ChargeItemInfo> cis = new List<Core.Model.Consume.ChargeItemInfo>();
                        Core.Model.Consume.ChargeItemInfo ci = null;
                        foreach (Core.Model.MainBiz.OrderItemInfo oii in oi.OrderItems)
                        {
                            string _Item_Type = oii.Item_Type;
                            string _Item_Category = oii.Item_Category;
                            string _Item_Name = oii.Item_Name;
                            string _Item_Code = oii.Item_Code;
                            string _Unit = oii.Unit;
                            decimal _Price_temp = oii.Price;
                            // The price is round-tripped through "F2" text, so it is rounded to
                            // two decimals before use. The favour price is the same rounded text,
                            // so a price of 12.50 and quantity 3 give Costs 37.50, Charges 37.50
                            // and Discounts 0.
                            string _Price = _Price_temp.ToString("F2");
                            string _Favor_Price = _Price;
                            decimal _Quantity_temp = oii.Quantity;
                            string _Quantity = _Quantity_temp.ToString();
                            decimal _Costs_temp = oii.Amount;
                            string _Costs = _Costs_temp.ToString();
                            string _Waiter_Name = oii.Waiter_Name;
                            string _Waiter_Code = oii.Waiter_Code;
                            string _Donate_Flag = oii.Donate_Flag;

                            ci = new Core.Model.Consume.ChargeItemInfo();
                            ci.Item_Type = _Item_Type;
                            ci.Item_Category = _Item_Category;
                            ci.Item_Name = _Item_Name;
                            ci.Item_Code = _Item_Code;
                            ci.Unit = _Unit;
                            ci.Price = decimal.Parse(_Price);//商品单价
                            ci.Quantity = decimal.Parse(_Quantity);//商品数量
                            ci.Costs = ci.Price * ci.Quantity;//商品价格 = 单价 * 数量
                            ci.Charges = decimal.Parse(_Favor_Price) * ci.Quantity;//计算本商品结算折扣价格
                            ci.Discounts = ci.Costs - ci.Charges;//折扣金额，避免四舍五入错误
                            ci.Discount_Desc = "";
                            ci.Waiter_Name = _Waiter_Name;
                            ci.Waiter_Code = _Waiter_Code;
                            ci.Donate_Flag = _Donate_Flag;
                            ci.Settle_Account_Flag = Core.Enums.OperatorSettleAccountFlag.NotSettleAccount.ToString("d");
                            // The negative check runs after the item is built. The throw is caught
                            // below, so only this order is counted as failed, and the loop moves
                            // on to the next order.
                            if (ci.Price < 0 || ci.Quantity < 0) { throw new Exception("单价和数量均不能为负数！"); }
                            cis.Add(ci);
                        }
                        mi.ChargeItems = cis;

                        // The order number and table fields tie the charge record back to its
                        // order, and no invoice is marked as given.
                        mi.Order_No = oi.Order_No;
                        mi.Order_Type = oi.Order_Type;

                        mi.Table_No = oi.Table_No;
                        mi.Sub_Table_Nos = oi.Sub_Table_Nos;
                        mi.Invoice_Gived = ((byte)PRINENOR.Modules.BrideDor.Core.Enums.ConsumeCharge.InvoiceGived.No).ToString("d");

                        string opLog = null;
                        string errInfo = null;
                        // The charge service reports failure either through its return value or by
                        // throwing, and both count as one failure. opLog and errInfo are not shown
                        // to the user.
                        bool chargeSuccess = business.Charge(mi, base.SystemConfig, out opLog, out errInfo);
                        if (chargeSuccess)
                        {
                            successCnt++;
                        }
                        else
                        {
                            failCnt++;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception for one order, including the negative price or quantity
                        // check, counts as a failure and does not stop the remaining orders.
                        failCnt++;
                        continue;
                    }
                }
                // The summary uses the deduplicated count. For example, 3 selected with 2 charged
                // gives "共选中 3 个订单，结账成功 2 个，失败 1 个".
                result = "操作完毕！共选中 " + ordernos_new.Count + " 个订单，结账成功 " + successCnt + " 个，失败 " + failCnt + " 个！";
                #endregion
            }
        }
        #endregion


        #region 事件:导出到EXCEL
        /// <summary>
        /// Exports the rows matching the current filter and type. It requests page 1 with
        /// Int32.MaxValue as the page size, using the same sort as the list, so all matching rows
        /// come back in a single call.
        /// </summary>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string strOrder = "Order_No ASC,RID ASC";
            // SqlCondition and Type come from view state set on first load, so the export matches
            // the filter currently shown.
            System.Data.DataTable dt = order.GetWMDataList(1, Int32.MaxValue, this.SqlCondition, strOrder, Type);//未包含统计数据

            // 要导出的列
            System.Data.DataTable dtExport = new System.Data.DataTable();
            dtExport.TableName = "外卖记录";
            List<System.Data.DataColumn> dcs = new List<DataColumn>() { 
                new DataColumn(){ColumnName="Order_Date",Caption="下单时间"},
                new DataColumn(){ColumnName="Order_No",Caption="订单号"},
                new DataColumn(){ColumnName="Order_Costs",Caption="订单金额"},
                new DataColumn(){ColumnName="Customer_Name",Caption="顾客姓名"},
                new DataColumn(){ColumnName="MobileNo",Caption="手机号"},
                new DataColumn(){ColumnName="Address",Caption="送餐地址"},
                new DataColumn(){ColumnName="Item_Name",Caption="菜名"},
                new DataColumn(){ColumnName="Unit",Caption="单位"},
                new DataColumn(){ColumnName="Price",Caption="单价"},
                new DataColumn(){ColumnName="Quantity",Caption="数量"},
                new DataColumn(){ColumnName="Amount",Caption="金额"},
                new DataColumn(){ColumnName="Zuofa",Caption="做法"},
                new DataColumn(){ColumnName="Remark",Caption="备注"},
                new DataColumn(){ColumnName="OrderMan_Name",Caption="登记人"},
                new DataColumn(){ColumnName="Order_Biz_Status",Caption="订单状态"},
                    };
            // Only the listed columns are copied, in this order, with Chinese captions as headers.
            // Each name must exist in the source table, because the row copy below indexes the
            // source row by name.
            foreach (DataColumn dc in dcs)
            {
                DataColumn newDc = new DataColumn();
                newDc.ColumnName = dc.ColumnName;
                newDc.DataType = dc.DataType;
                newDc.Caption = dc.Caption;
                dtExport.Columns.Add(newDc);
            }
            foreach (DataRow dr in dt.Rows)
            {
                DataRow newDr = dtExport.NewRow();
                foreach (DataColumn newDc in dtExport.Columns)
                {
                    newDr[newDc.ColumnName] = dr[newDc.ColumnName];
                    // The status code is replaced with its display text after copying, so the
                    // sheet shows readable statuses instead of codes.
                    if (newDc.ColumnName == "Order_Biz_Status")
                        newDr[newDc.ColumnName] = OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(dr[newDc.ColumnName].ToString());
                }
                dtExport.Rows.Add(newDr);
            }

            List<System.Data.DataTable> dtss = new List<DataTable>();
            dtss.Add(dtExport);
            // The single export table is wrapped in a list and passed with the table name "外卖记录".
            ExcelHelper.ExportToExcel_AspNet(dtExport.TableName, dtss, "");
        }
        #endregion


        #region 搜索相关
        /// <summary>
        /// Moves the form values into a query string and redirects to this same page with
        /// issearch=1, so Page_Load's search branch rebuilds SqlCondition from them. The redirect's
        /// endResponse argument is true, so nothing after it runs.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            // The keyword box may still show its tooltip text; that text is treated as no keyword,
            // so it is never searched for.
            string keyWords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string searchField = this.ddlSearchField.SelectedValue;
            // Searches from this form always use the contains match; the exact match (searchtype
            // 2) is only reachable by a hand-built URL.
            string seachType = "1";
            string dateRule = this.ddlDateRule.SelectedValue;
            string beginDate = this.txtBeginDate.Text.Trim();
            string endDate = this.txtEndDate.Text.Trim();
            string type = this.rbnOrderType.SelectedValue;//订单类型

            // Only the keywords are URL-encoded. The other values come from dropdowns, the radio
            // list and the date boxes.
            string gotoUrlParams = "keywords=" + Server.UrlEncode(keyWords) + "&searchfield=" + searchField +
                "&searchtype=" + seachType + "&begindate=" + beginDate +
                "&enddate=" + endDate + "&daterule=" + dateRule + "&type=" + type + "&bizstatus=" + this.ddlOrderBizStatus.SelectedValue + "&issearch=1";

            // 保留查询以外的pagesize
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // A pagesize already in the URL is carried over, so searching keeps the user's
                // page size.
                gotoUrlParams = gotoUrlParams + "&pagesize=" + Request.QueryString["pagesize"];
            }

            // 执行前往url操作
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + gotoUrlParams, true);

        }

        /// <summary>
        /// Changing the status filter reruns the whole search with the other current form values.
        /// </summary>
        protected void ddlOrderBizStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        /// <summary>
        /// Switching the order type also reruns the search, which turns the choice into the type
        /// query parameter.
        /// </summary>
        protected void rbnOrderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// The first item has an empty value. Page_Load treats an empty bizstatus as no status
        /// filter, so that entry means all statuses.
        /// </summary>
        public void LoadOrderBizStatus()
        {
            ddlOrderBizStatus.Items.Clear();
            // Only the new, canceled and finished states are offered, each labelled by the status
            // converter and valued with the numeric enum code as text.
            ddlOrderBizStatus.Items.Add(new ListItem("订单状态", ""));

            string _value = ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.NewOrder).ToString("d");
            ListItem _ddli = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(_value), _value);
            ddlOrderBizStatus.Items.Add(_ddli);

            _value = ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d");
            _ddli = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(_value), _value);
            ddlOrderBizStatus.Items.Add(_ddli);

            _value = ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d");
            _ddli = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.OrderConverter.OrderBizStatusConverter.Convert_Value_ToText(_value), _value);
            ddlOrderBizStatus.Items.Add(_ddli);
        }

        /// <summary>
        /// Fills the settle pay-type dropdown with five fixed types. Each value is the numeric code
        /// and each label comes from the converter; the client sends the selection back as
        /// "code:name" for the Settle action.
        /// </summary>
        public void LoadPayTypes()
        {
            ListItem li = null;
            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Cash).ToString("d")), ((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Cash).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.DebitCard).ToString("d")), ((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.DebitCard).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.MasterCard).ToString("d")), ((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.MasterCard).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Voucher).ToString("d")), ((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Voucher).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

            li = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.PayTypeConverter.Convert_Value_ToText(((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Other).ToString("d")), ((byte)PRINENOR.Modules.BrideDor.Core.Enums.PayType.Other).ToString("d"));
            this.ddlPayTypes.Items.Add(li);

        }
        #endregion

        /// <summary>
        /// Returns the edit link only for orders that are neither finished nor canceled; for those
        /// two statuses it returns an empty string, so no icon is rendered. orderBizStatus must be
        /// the numeric code as text, as stored in Order_Biz_Status.
        /// </summary>
        protected string ShowModifyIcon(string orderNo, string orderBizStatus)
        {
            if (orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d")
                || orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:smodify('" + orderNo + "');\"><img src=\"/admin/icons/edit.png\" alt=\"修改\"/></a>";
            }
        }

        /// <summary>
        /// Applies the same status rule as ShowModifyIcon. The link calls the client-side scx with
        /// the order number, which leads to the CX action in Act.
        /// </summary>
        protected string ShowCXIcon(string orderNo, string orderBizStatus)
        {
            //决定是否显示【撤单】图标
            if (orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d")
                || orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:scx('" + orderNo + "');\"><img src=\"/admin/icons/undo.png\" alt=\"撤单\"/></a>";
            }
        }

        /// <summary>
        /// Applies the same status rule again. The link calls the client-side settle with the order
        /// number, which ends in the Settle action.
        /// </summary>
        protected string ShowSettleIcon(string orderNo, string orderBizStatus)
        {
            // 已结账或已取消的订单不能结账
            if (orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d")
                || orderBizStatus == ((byte)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:settle('" + orderNo + "');\"><img src=\"/admin/icons/settle.png\" alt=\"结账\"/></a>";
            }
        }

        /// <summary>
        /// Exposes myRepeater to the base page as the repeater that receives the bound list data.
        /// </summary>
        protected override Repeater RpMainData { get { return this.myRepeater; } }
    }
}
