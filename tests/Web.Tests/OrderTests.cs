/*
 * Drives the dine-in order, kitchen and order-history pages of the running site over HTTP and
 * checks the rows they write through Site.Scalar. NewTable and NewDish insert a free table and a
 * kitchen dish with time-and-random codes. Open and OpenOrder post the open-table form and return
 * order numbers. Act, Save, Request and Settle post the forms of the edit, kitchen, guest and
 * cashier pages. Callback imitates an ASP.NET client callback on list pages. Each test keeps one
 * HttpClient so that session state carries from one page to the next. The kitchen's next-order
 * call depends on this, because it answers from the list the same client opened last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests
{
    /// <summary>W14 dine-in orders, W15 kitchen and W16 order history through the running site.</summary>
    public class OrderTests
    {
        /// <summary>
        /// Page that opens one or more tables with their first dishes.
        /// </summary>
        private const string Create = "bridedor/order/order_create_batchlly.aspx";
        /// <summary>
        /// Order edit page; its act values check, remind, releaseorder, cxbill and update all go
        /// through here.
        /// </summary>
        private const string Edit = "bridedor/order/order_edit.aspx";

        /// <summary>
        /// Shared by every test of the class; Unique locks on it because Random is not thread-safe.
        /// </summary>
        private static readonly Random Rnd = new Random();

        private static string Unique()
        {
            // Six digits of the time of day plus a five-digit zero-padded random number, e.g.
            // "142305" + "00042". Two codes collide only in the same second with the same draw.
            lock (Rnd) { return DateTime.Now.ToString("HHmmss") + Rnd.Next(100000).ToString("D5"); }
        }

        /// <summary>A free table of the shop, as the table page makes it.</summary>
        private static string NewTable()
        {
            // Table_Biz_Status '1' makes the table free; it is given no order.
            string tableNo = "J" + Unique();
            Site.Scalar("INSERT INTO va_Tables (Table_No, Table_Name, Table_Status, Table_Biz_Status, Zone_Code, Seating_Quantity, Table_Type, Shop_Code) "
                + "VALUES (@p0, @p0, '1', '1', '', 4, '1', '001')", tableNo);
            return tableNo;
        }

        /// <summary>A dish of the global menu (kitchen-printed), as the dish page makes it; returns its code.</summary>
        private static string NewDish(decimal price)
        {
            string code = "J" + Unique();
            // Item type 3 in category 0001, with Is_BackProcess '1', under shop "000". The name
            // equals the code, which lets tests find the dish in page text.
            Site.Scalar("INSERT INTO va_ChargeItem_Dict (Item_Type, Item_Code, Item_Name, Input_Code, Unit, Price, Category_Code, Status, Is_BackProcess, Shop_Code) "
                + "VALUES ('3', @p0, @p0, 'J', N'份', @p1, '0001', '1', '1', '000')", code, price);
            return code;
        }

        /// <summary>
        /// Turns null or DBNull into "", so a missing row reads as an empty string.
        /// </summary>
        private static string Text(object o) { return Convert.ToString(o); }

        /// <summary>Opens the tables ("A" or "A,B") with the dishes (code, price, quantity) as the open-table page posts them.</summary>
        private static string Open(HttpClient c, string tableNos, params object[][] dishes)
        {
            // Each dish must be { string code, decimal price, int quantity }; other boxed types
            // make the casts throw. For example, 28 × 1 + 2 × 2 = 32, which the open test then
            // finds as Order_Costs.
            decimal total = 0;
            var f = new List<string> { "hfTableNo", tableNos, "ddlCustomerQuantity", "2", "txtRemark", "少辣", "txtWaiter", "", "txtWaiter_hiddenValue", "" };
            foreach (object[] d in dishes)
            {
                total += (decimal)d[1] * (int)d[2];
                // hfAmount is left empty and the name repeats the code.
                f.AddRange(new[] { "hfItemType", "3", "hfItemCategory", "0001", "hfItemCode", (string)d[0], "hfItemName", (string)d[0], "hfUnit", "份",
                    "hfPrice", d[1].ToString(), "txtQuantity", d[2].ToString(), "hfAmount", "", "txtZuofa", "", "hfDonate", "0" });
            }
            // The total goes after the dish fields, with two decimals.
            f.AddRange(new[] { "hfTotalAmount", total.ToString("0.00") });
            // A success answers "ok|" plus the new order numbers, comma-separated when several
            // tables are opened.
            return Site.Post(c, Create + "?act=add", f.ToArray());
        }

        /// <summary>A table opened with one dish; returns the order number.</summary>
        private static string OpenOrder(HttpClient c, out string tableNo, out string dish)
        {
            tableNo = NewTable();
            dish = NewDish(20m);
            string answer = Open(c, tableNo, new object[] { dish, 20m, 1 });
            Assert.StartsWith("ok|", answer);
            // Cuts off "ok|"; with one table the rest is a single order number.
            return answer.Substring(3);
        }

        private static string Act(HttpClient c, string path, string act, string orderNo, params string[] fields)
        {
            // hfKey always comes first, followed by the caller's name/value pairs. The kitchen's
            // next-order call passes an empty order number.
            var f = new List<string> { "hfKey", orderNo };
            f.AddRange(fields);
            return Site.Post(c, path + "?act=" + act, f.ToArray());
        }

        /// <summary>The order page's save: every row (code, price, quantity, rid, original flag, row state, changed quantity, biz status[, note]).</summary>
        private static string Save(HttpClient c, string orderNo, string version, decimal total, params object[][] rows)
        {
            // hfDataVersionNum must equal the order's current Data_Version_Num, or the save is
            // refused as stale; each accepted save increases it by one.
            var f = new List<string> { "hfKey", orderNo, "hfDataVersionNum", version, "hfTableNo", "x", "ddlCustomerQuantity", "3",
                "hfTotalAmount", total.ToString("0.00"), "txtRemark", "", "txtWaiter", "", "txtWaiter_hiddenValue", "" };
            foreach (object[] r in rows)
            {
                // Each row is { code, price, quantity, rid, original flag, row state, changed
                // quantity, biz status [, note] }. rid 0 adds a line and an existing RID rewrites
                // it. The optional ninth entry fills the note field.
                f.AddRange(new[] { "hfItemType", "3", "hfItemCategory", "0001", "hfItemCode", (string)r[0], "hfItemName", (string)r[0], "hfUnit", "份",
                    "hfPrice", r[1].ToString(), "txtQuantity", r[2].ToString(), "hfAmount", "", "txtZuofa", r.Length > 8 ? (string)r[8] : "", "hfDonate", "0",
                    "hfRowID", r[3].ToString(), "hfOriginalFlag", (string)r[4], "hfRowState", (string)r[5], "hfChangedQuantity", (string)r[6], "hfBizStatus", (string)r[7] });
            }
            return Site.Post(c, Edit + "?act=update", f.ToArray());
        }

        /// <summary>The list page's client callback ("act|arg|page"), as pages.js sends it; the answer without the "0|" frame.</summary>
        private static string Callback(HttpClient c, string path, string param)
        {
            // The list page is loaded first so its "__" hidden fields can be posted back; their
            // values are HTML-decoded because they are read out of attributes.
            string html = Site.Get(c, path).Content.ReadAsStringAsync().Result;
            var f = new List<string>();
            foreach (Match m in Regex.Matches(html, "name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\""))
            {
                f.Add(m.Groups[1].Value);
                f.Add(System.Net.WebUtility.HtmlDecode(m.Groups[2].Value));
            }
            // __CALLBACKID "__Page" with the parameter makes the post a client callback; an answer
            // framed as "0|…" is unwrapped and any other answer is returned whole.
            f.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", param });
            string r = Site.Post(c, path, f.ToArray());
            return r.StartsWith("0|") ? r.Substring(2) : r;
        }

        private static string OrderField(string orderNo, string column)
        {
            // Reads only va_Orders, so it returns "" once an order has moved to the canceled or
            // checked-out tables.
            return Text(Site.Scalar("SELECT " + column + " FROM va_Orders WHERE Order_No=@p0", orderNo));
        }

        // ---- W14 dine-in orders ----

        [Fact]
        public void OpenTable_WritesOrderItemsPrintFlagsAndLocksTable()
        {
            var c = Site.NewClient();
            string tableNo = NewTable(), dish = NewDish(28m), rice = NewDish(2m);

            // Two dishes, 28 × 1 and 2 × 2, give costs of 32.00.
            string answer = Open(c, tableNo, new object[] { dish, 28m, 1 }, new object[] { rice, 2m, 2 });

            Assert.StartsWith("ok|", answer);
            string orderNo = answer.Substring(3);
            Assert.Equal(tableNo, OrderField(orderNo, "Table_No"));
            Assert.Equal("32.00", OrderField(orderNo, "Order_Costs"));
            // Opening assigns a sequence number.
            Assert.NotEqual("", OrderField(orderNo, "Order_SequenceNo"));
            // What the print service polls: a new PC order, not printed yet.
            Assert.Equal("1", OrderField(orderNo, "Order_Biz_Status"));
            Assert.Equal("0", OrderField(orderNo, "Print_Count"));
            Assert.Equal("1", OrderField(orderNo, "Device_Type"));
            // Both lines are marked for kitchen processing and carry a post date.
            Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Order_Items WHERE Order_No=@p0 AND Is_BackProcess='1' AND Post_Date IS NOT NULL", orderNo)));
            // The table is now busy and points at the new order.
            Assert.Equal(orderNo, Text(Site.Scalar("SELECT Order_No FROM va_Tables WHERE Table_No=@p0 AND Table_Biz_Status='2'", tableNo)));

            // The busy table opens its order; the order view shows it.
            var page = Site.Get(c, Create + "?tableno=" + tableNo);
            // Asking to open a busy table ends on the edit page of its order.
            Assert.EndsWith("order_edit.aspx?orderno=" + orderNo, page.RequestMessage.RequestUri.ToString());
            Assert.Contains(dish, page.Content.ReadAsStringAsync().Result);
            // Order view type 1 shows the open order with both of its dishes.
            Assert.Contains(rice, Site.Get(c, "bridedor/mainbiz/order_view.aspx?type=1&orderno=" + orderNo).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void OpenTable_EmptyTableNo_IsRefused()
        {
            // An empty table list is refused with code 01 before anything is written.
            Assert.Equal("01|“餐台号”不能为空!", Open(Site.NewClient(), "", new object[] { NewDish(5m), 5m, 1 }));
        }

        [Fact]
        public void OpenTables_InOneBatch_TakeConsecutiveNumbers_AndABusyTableRefusesTheWholeBatch()
        {
            var c = Site.NewClient();
            string busy, dish;
            // Its table becomes the busy one and its dish is reused below.
            OpenOrder(c, out busy, out dish);
            string t1 = NewTable(), t2 = NewTable();

            // Mixing a busy table into a batch is refused with the busy table's number in the
            // message.
            Assert.Equal(busy + " 号台已有顾客在使用！", Open(c, t1 + "," + busy, new object[] { dish, 20m, 1 }));
            // The free table of the refused batch got no order either, so the whole batch is
            // refused and none of it is written.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Orders WHERE Table_No=@p0", t1)));

            string answer = Open(c, t1 + "," + t2, new object[] { dish, 20m, 1 });
            Assert.StartsWith("ok|", answer);
            // Two tables give two order numbers, in the order the tables were posted.
            string[] nos = answer.Substring(3).Split(',');
            Assert.Equal(2, nos.Length);
            // One batch takes consecutive sequence numbers.
            Assert.Equal(int.Parse(OrderField(nos[0], "Order_SequenceNo")) + 1, int.Parse(OrderField(nos[1], "Order_SequenceNo")));
            Assert.Equal(t2, OrderField(nos[1], "Table_No"));
        }

        [Fact]
        public void EditOrder_Save_RewritesItemsAndRecordsTheChange_AStaleVersionIsRefused()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            string soup = NewDish(15m);
            // The opened order has a single line, so the scalar query returns its RID.
            int rid = Convert.ToInt32(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0", orderNo));

            // The dish goes from 1 to 2 with a note that holds a comma, the soup is added twice, once with a note.
            string answer = Save(c, orderNo, "0", 70m, new object[] { dish, 20m, 2, rid, "1", "1", "1.00", "1", "少辣,多葱" },
                new object[] { soup, 15m, 1, 0, "1", "1", "0", "1" }, new object[] { soup, 15m, 1, 0, "1", "1", "0", "1", "不要香菜" });

            // Totals 20 × 2 + 15 + 15 = 70.
            Assert.Equal("ok", answer);
            // The note's comma survives the round trip as part of one note.
            Assert.Equal("少辣,多葱|", Text(Site.Scalar("SELECT Zuofa FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, dish))
                + "|" + Text(Site.Scalar("SELECT Zuofa FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, soup)));
            Assert.Equal("70.00", OrderField(orderNo, "Order_Costs"));
            // The accepted save raised the version from 0 to 1.
            Assert.Equal("1", OrderField(orderNo, "Data_Version_Num"));
            // The two soup rows stay separate lines, so the order has three.
            Assert.Equal(3, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Order_Items WHERE Order_No=@p0", orderNo)));
            // The first dish's rise from 1 to 2 is logged as a change line of 1.00 marked with the
            // add label.
            Assert.Equal("1.00", Text(Site.Scalar("SELECT Quantity FROM va_OrderChange_Items WHERE Order_No=@p0 AND Item_Code=@p1 AND Change_Desc=N'加'", orderNo, dish)));
            // The change is checked and not printed: the print service's change poll picks it.
            Assert.Equal("0", Text(Site.Scalar("SELECT Print_Count FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='2'", orderNo)));

            // Posting version 0 again, after the save moved it to 1, is refused as stale.
            Assert.Equal("该单子已在其它终端被编辑过，您所看到的菜单信息已不是最新的！",
                Save(c, orderNo, "0", 20m, new object[] { dish, 20m, 1, rid, "1", "1", "0.00", "1" }));
        }

        [Fact]
        public void EditOrder_CheckRemindRelease()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);

            // Releasing an unchecked order is refused because it has not reached that step.
            Assert.Equal("该单子尚未流通到该环节，不能对其进行完成操作！", Act(c, Edit, "releaseorder", orderNo));
            // Checking the order moves it to status 2 and stamps Check_Date.
            Assert.Equal("ok", Act(c, Edit, "check", orderNo));
            Assert.Equal("2", OrderField(orderNo, "Order_Biz_Status"));
            Assert.NotEqual("", OrderField(orderNo, "Check_Date"));

            // A reminder right after submission is refused.
            Assert.Equal("菜单刚提交，请稍后再催单！", Act(c, Edit, "remind", orderNo));
            // Moving Order_Date back 30 minutes gets the order past the reminder wait.
            Site.Scalar("UPDATE va_Orders SET Order_Date=@p1 WHERE Order_No=@p0", orderNo, DateTime.Now.AddMinutes(-30));
            Assert.Equal("已发送催单信息！", Act(c, Edit, "remind", orderNo));
            // A second reminder soon after the first is refused.
            Assert.Equal("已发送过催单信息，请稍后再进行催单！", Act(c, Edit, "remind", orderNo));
            // The reminder waits unprinted.
            Assert.Equal("0", Text(Site.Scalar("SELECT Print_Count FROM va_Order_Remind_Msgs WHERE Order_No=@p0", orderNo)));

            // Releasing a checked order sets it to 6, its lines to 3, and removes its reminders.
            Assert.Equal("ok", Act(c, Edit, "releaseorder", orderNo));
            Assert.Equal("6", OrderField(orderNo, "Order_Biz_Status"));
            Assert.Equal("3", Text(Site.Scalar("SELECT Biz_Status FROM va_Order_Items WHERE Order_No=@p0", orderNo)));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Order_Remind_Msgs WHERE Order_No=@p0", orderNo)));
        }

        [Fact]
        public void EditOrder_CancelBill_MovesOrderToCanceledAndFreesTable()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);

            // Canceling takes a reason field.
            Assert.Equal("ok", Act(c, Edit, "cxbill", orderNo, "hfReasonContent", "顾客取消"));

            // The order has left va_Orders.
            Assert.Equal("", OrderField(orderNo, "Order_No"));
            // It reappears in va_Orders_Canceled with status 9.
            Assert.Equal("9", Text(Site.Scalar("SELECT Order_Biz_Status FROM va_Orders_Canceled WHERE Order_No=@p0", orderNo)));
            // The table is free again.
            Assert.Equal("1", Text(Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", tableNo)));
            Assert.Contains("该订单或已结账或已撤销！", Site.Get(c, Edit + "?orderno=" + orderNo).Content.ReadAsStringAsync().Result);
            // Order view type 3 reads the canceled copy and still shows the dish.
            Assert.Contains(dish, Site.Get(c, "bridedor/mainbiz/order_view.aspx?type=3&orderno=" + orderNo).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ChangeMergeAndUnmergeTables()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            string t2 = NewTable(), t3 = NewTable();

            // The change-table page offers the new free table.
            Assert.Contains(t2, Site.Get(c, "bridedor/mainbiz/page_order_changetable.aspx?orderno=" + orderNo).Content.ReadAsStringAsync().Result);
            // A save with no new table is refused with code 01.
            Assert.Equal("01|新台号不能为空!", Act(c, "bridedor/mainbiz/page_order_changetable.aspx", "save", orderNo));
            Assert.Equal("ok", Act(c, "bridedor/mainbiz/page_order_changetable.aspx", "save", orderNo, "rdTable", t2));
            Assert.Equal(t2, OrderField(orderNo, "Table_No"));
            // After the move the old table is free.
            Assert.Equal("1", Text(Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", tableNo)));

            // Merging adds t3 to the order, which now sits at t2.
            Assert.Equal("ok", Act(c, "bridedor/mainbiz/page_order_mergetable.aspx", "save", orderNo, "ckbTable", t3));
            Assert.Equal(t3, OrderField(orderNo, "Sub_Table_Nos"));
            // The merged table is busy and names the order's current table as its master.
            Assert.Equal(t2, Text(Site.Scalar("SELECT Master_Table_No FROM va_Tables WHERE Table_No=@p0 AND Table_Biz_Status='2'", t3)));

            // Unmerging clears Sub_Table_Nos and frees t3; a second unmerge is refused as there is
            // nothing left to undo.
            Assert.Equal("ok", Act(c, "bridedor/mainbiz/order_mergetable_cx.aspx", "save", orderNo));
            Assert.Equal("", OrderField(orderNo, "Sub_Table_Nos"));
            Assert.Equal("1", Text(Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", t3)));
            Assert.Equal("该单子没有并台，无须撤销合并！", Act(c, "bridedor/mainbiz/order_mergetable_cx.aspx", "save", orderNo));
        }

        /// <summary>A guest's add-dish request from the phone menu (007), as its page posts it.</summary>
        private static string Request(HttpClient c, string orderNo, string dish)
        {
            // Reads the order's current version from the database before posting, so the request
            // is never stale; one dish at 20.
            return Site.Post(c, "garnelor/mainbiz/customer_order_edit_addedfood.aspx?act=addnew", "hfKey", orderNo, "hfDataVersionNum", OrderField(orderNo, "Data_Version_Num"),
                "hfItemType", "3", "hfItemCategory", "0001", "hfItemName", dish, "hfItemCode", dish, "hfUnit", "份", "hfPrice", "20.00",
                "txtQuantity", "1", "hfAmount", "20.00", "txtZuofa", "", "hfTotalAmount", "20.00");
        }

        [Fact]
        public void OrderChangeList_ConfirmAndDeleteRequests()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            const string List = "bridedor/mainbiz/order_change_list.aspx";

            // A guest cannot add dishes before the order is checked.
            Assert.Equal("您的菜单尚未确认，暂时不能加菜！", Request(c, orderNo, dish));
            Assert.Equal("ok", Act(c, Edit, "check", orderNo));
            // After the check the request succeeds and leaves a change with Biz_Status '1'.
            Assert.Equal("ok", Request(c, orderNo, dish));
            string rid = Text(Site.Scalar("SELECT RID FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1'", orderNo));
            // The change list shows it as awaiting confirmation.
            Assert.Contains("待确认", Callback(c, List + "?orderno=" + orderNo, "CompletePageTo||1"));

            // Confirming writes the dish and marks the request in one transaction.
            Assert.Equal("ok", Site.Post(c, List + "?act=check&rid=" + rid, "hfKey", orderNo));
            // Confirming sets the change to 2, adds a second line and raises costs to 40.00.
            Assert.Equal("2", Text(Site.Scalar("SELECT Biz_Status FROM va_Order_Changes WHERE RID=@p0", int.Parse(rid))));
            Assert.Equal(2, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Order_Items WHERE Order_No=@p0", orderNo)));
            Assert.Equal("40.00", OrderField(orderNo, "Order_Costs"));
            // Confirming the same change again is refused.
            Assert.Equal("加菜申请已确认过，不能重复确认！", Site.Post(c, List + "?act=check&rid=" + rid, "hfKey", orderNo));

            Assert.Equal("ok", Request(c, orderNo, dish));
            string rid2 = Text(Site.Scalar("SELECT RID FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1'", orderNo));
            string item = Text(Site.Scalar("SELECT RID FROM va_OrderChange_Items WHERE MasterID=@p0", int.Parse(rid2)));
            // A second request is removed by its change ID and its item ID.
            Assert.Equal("ok", Site.Post(c, List + "?act=del&changeid=" + rid2 + "&itemid=" + item, "hfKey", orderNo));
            // Its item lines are gone.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE MasterID=@p0", int.Parse(rid2))));
        }

        // ---- W15 kitchen ----

        [Fact]
        public void Kitchen_FinishUndoAndNextOrder()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            const string View = "bridedor/hc/order_view.aspx";

            // Finishing is refused before the order has reached the kitchen step.
            Assert.Equal("该单子尚未流通到该环节，不能对其进行完成操作！", Act(c, View, "finish", orderNo));
            // Checked, served, then a dish added: the order is being processed again.
            Act(c, Edit, "check", orderNo);
            // Check and release leave the order at status 6 and its line at 3.
            Act(c, Edit, "releaseorder", orderNo);
            int rid = Convert.ToInt32(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0", orderNo));
            // The served line is sent back unchanged (biz status "3", changed 0) and a new line
            // with rid 0 is added, for a total of 40.
            Assert.Equal("ok", Save(c, orderNo, OrderField(orderNo, "Data_Version_Num"), 40m,
                new object[] { dish, 20m, 1, rid, "1", "1", "0.00", "3" }, new object[] { dish, 20m, 1, 0, "1", "1", "0", "1" }));
            // The added dish puts the order back at status 3.
            Assert.Equal("3", OrderField(orderNo, "Order_Biz_Status"));
            // At status 3 the kitchen view offers the finish button.
            Assert.Contains("btnFinish", Site.Get(c, View + "?orderno=" + orderNo).Content.ReadAsStringAsync().Result);

            Assert.Equal("ok", Act(c, View, "finish", orderNo));
            // Finishing moves the order to 5, and the view then offers the undo button.
            Assert.Equal("5", OrderField(orderNo, "Order_Biz_Status"));
            Assert.Contains("btnCxFinish", Site.Get(c, View + "?orderno=" + orderNo).Content.ReadAsStringAsync().Result);
            // The next order is the first of the kitchen list last opened, here the finished orders.
            Site.Get(c, "bridedor/hc/djorder_list.aspx?issearch=1&bizstatus=5");
            // With an empty order number the kitchen answers with the first order of the list this
            // client opened last.
            Assert.Equal(orderNo, Act(c, View, "getnextorder", ""));
            Assert.Equal("ok", Act(c, View, "cxfinish", orderNo));
            // Undoing the finish returns the order to 3.
            Assert.Equal("3", OrderField(orderNo, "Order_Biz_Status"));
        }

        [Fact]
        public void KitchenLists_ShowChangesRemindsAndOrders()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            Act(c, Edit, "check", orderNo);
            // Saves a rise from 1 to 2 against version 0, which the order still holds just after
            // opening.
            Save(c, orderNo, "0", 40m, new object[] { dish, 20m, 2, Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0", orderNo), "1", "1", "1.00", "1" });
            // Moving Order_Date back 30 minutes lets the reminder through, so all three lists have
            // something to show.
            Site.Scalar("UPDATE va_Orders SET Order_Date=@p1 WHERE Order_No=@p0", orderNo, DateTime.Now.AddMinutes(-30));
            Act(c, Edit, "remind", orderNo);

            Assert.Contains(orderNo, Callback(c, "bridedor/hc/order_change_list.aspx", "CompletePageTo||1"));
            Assert.Contains(orderNo, Callback(c, "bridedor/hc/order_remindmsgs.aspx", "CompletePageTo||1"));
            Assert.Contains(orderNo, Callback(c, "bridedor/mainbiz/djorder_list.aspx?orderby=Order_Date|DESC", "CompletePageTo||1"));

            // Counts the shop's dine-in orders at statuses 2, 3, 5 and 6.
            string count = "SELECT COUNT(*) FROM va_Orders WHERE Shop_Code='001' AND Order_Type='1' AND Order_Biz_Status IN('2','3','5','6')";
            int before = Convert.ToInt32(Site.Scalar(count));
            int shown = int.Parse(Regex.Match(Site.Get(c, "bridedor/mainbiz/djorder_stat.aspx").Content.ReadAsStringAsync().Result, "订单数：(\\d+)").Groups[1].Value);
            int after = Convert.ToInt32(Site.Scalar(count));
            // Other tests may add orders at the same time, so the page's count only has to fall
            // between the counts taken before and after loading it.
            Assert.InRange(shown, Math.Min(before, after), Math.Max(before, after));
        }

        /// <summary>The cashier's checkout of a one-dish order (20.00 cash), as charge_by_order_v2 posts it.</summary>
        private static string Settle(HttpClient c, string orderNo, string dish)
        {
            // One dish at 20, paid 20 in cash with no change, posted as a walk-in.
            return Site.Post(c, "bridedor/consume/charge_by_order_v2.aspx?act=add&sk=20&zl=0", "hfKey", orderNo, "rblSettleType", "2", "ddlPayTypes", "5",
                "hfPayAmount", "20", "hfTotalAmount", "20", "hfTotalCharges", "20", "txtRemark", "", "hfStrategyCode", "", "hfVoucherNo", "",
                "hfItemType", "3", "hfItemCategory", "0001", "hfItemCode", dish, "hfItemName", dish, "hfUnit", "份", "hfPrice", "20", "txtQuantity", "1",
                "txtFinalPrice", "20", "hfAmount", "20", "txtWaiterName", "", "hfWaiterCode", "", "hfDonate", "0");
        }

        [Fact]
        public void KitchenStatAndList_CountSettledOrdersAndShowCanceledOnes()
        {
            var c = Site.NewClient();
            // Reads the kitchen statistics line and returns three numbers: total, today and before
            // today.
            Func<int[]> stat = () => Regex.Match(Site.Get(c, "bridedor/hc/djorder_stat.aspx").Content.ReadAsStringAsync().Result, "单子总数 (\\d+)，今天 (\\d+)，今天以前 (\\d+)")
                .Groups.Cast<Group>().Skip(1).Select(g => int.Parse(g.Value)).ToArray();
            int[] before = stat();
            string tableNo, dish;
            string today = OpenOrder(c, out tableNo, out dish);
            Assert.StartsWith("ok|", Settle(c, today, dish));
            string yesterday = OpenOrder(c, out tableNo, out dish);
            Assert.StartsWith("ok|", Settle(c, yesterday, dish));
            // Moving the checked-out copy's Order_Date to yesterday shifts it from today's count
            // to the earlier one.
            Site.Scalar("UPDATE va_Orders_CheckedOut SET Order_Date=@p1 WHERE Order_No=@p0", yesterday, DateTime.Today.AddDays(-1));
            string canceled = OpenOrder(c, out tableNo, out dish);
            Assert.Equal("ok", Act(c, Edit, "cxbill", canceled, "hfReasonContent", "顾客取消"));

            // Each settled order adds one to the total: today gains one and before-today gains
            // one. The canceled order is not counted.
            Assert.Equal(new[] { before[0] + 2, before[1] + 1, before[2] + 1 }, stat());
            // The list opens on today's settled orders; 已作废 lists the canceled ones.
            string list = Callback(c, "bridedor/hc/djorder_list.aspx", "CompletePageTo||1");
            Assert.Contains(today, list);
            Assert.DoesNotContain(yesterday, list);
            // bizstatus=9 lists canceled orders.
            Assert.Contains(canceled, Callback(c, "bridedor/hc/djorder_list.aspx?issearch=1&bizstatus=9", "CompletePageTo||1"));
        }

        // ---- W16 order history ----

        [Fact]
        public void History_CheckedOutAndCanceledLists_SearchAndRefuseReversal()
        {
            var c = Site.NewClient();
            string tableNo, dish;
            string orderNo = OpenOrder(c, out tableNo, out dish);
            // The cashier's checkout moves the order to the checked-out table, as it writes it (empty dates as 1900-01-01).
            Site.Scalar("INSERT INTO va_Orders_CheckedOut SELECT * FROM va_Orders WHERE Order_No=@p0; DELETE FROM va_Orders WHERE Order_No=@p0; "
                + "UPDATE va_Orders_CheckedOut SET Order_Biz_Status='8', Check_Date=@p2, Cx_Date=@p2, Charge_ID=0, Charge_Date=@p1 WHERE Order_No=@p0",
                orderNo, DateTime.Now, new DateTime(1900, 1, 1));
            // Searches the checked-out list for this order number.
            string jz = "bridedor/mainbiz/order_jz_editlist.aspx?issearch=1&searchfield=3&searchtype=2&keywords=" + orderNo;

            string list = Callback(c, jz, "CompletePageTo||1");
            Assert.Contains(orderNo, list);
            Assert.Contains("已结账", list);
            // The search matches this order alone.
            Assert.Contains("共1条记录", list);
            // A keyword with an extra "X" in front matches nothing.
            Assert.DoesNotContain(orderNo, Callback(c, jz.Replace("keywords=", "keywords=X"), "CompletePageTo||1"));
            // A reversal from this list answers with a failure message.
            Assert.Contains("撤单失败：", Callback(c, jz, "CX|" + orderNo + "$顾客取消|1"));
            // Order view type 2 reads the checked-out copy.
            Assert.Contains(dish, Site.Get(c, "bridedor/mainbiz/order_view.aspx?type=2&orderno=" + orderNo).Content.ReadAsStringAsync().Result);

            string canceled = OpenOrder(c, out tableNo, out dish);
            Act(c, Edit, "cxbill", canceled, "hfReasonContent", "其他原因");
            string cx = "bridedor/mainbiz/order_canceled_editlist.aspx?issearch=1&searchfield=3&searchtype=2&keywords=" + canceled;
            list = Callback(c, cx, "CompletePageTo||1");
            // The canceled list shows the cancel reason, and the search matches this order alone.
            Assert.Contains("其他原因", list);
            Assert.Contains("共1条记录", list);
        }
    }
}
