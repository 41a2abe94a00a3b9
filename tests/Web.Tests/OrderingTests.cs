/*
 * Runs end-to-end ordering scenarios against the web site through HTTP clients from Site, checking
 * each page's answer and then the database rows it should have written. Each test builds its own
 * Menu, which inserts a fresh table and a category with two dishes under unique codes, so one
 * test's rows do not show up in another's checks. Items turns code/quantity pairs into the flat
 * name/value list the order pages take, with a client total worked out from Menu.Price; Post,
 * Site.Post and Callback send it, and Field, Version and ItemQuantities read the results back.
 * Waiter steps use plain new clients, while Customer and CustomerOrder first store a table
 * session, so later customer pages are called on the client they return.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests
{
    /// <summary>G1-G4 waiter and customer ordering (007 garnelor/mainbiz) and D1 tablet ordering (008 bridedorpad/mainbiz).</summary>
    public class OrderingTests
    {
        /// <summary>
        /// Path prefix for the waiter and customer pages; FinalPath results show these live under
        /// /modules/garnelor/mainbiz/.
        /// </summary>
        private const string G = "garnelor/mainbiz/";
        /// <summary>
        /// Path prefix for the tablet pages, whose form fields carry the suffix "2" in D1.
        /// </summary>
        private const string Pad = "bridedorpad/mainbiz/";

        /// <summary>
        /// Shared by every Unique call; the lock in Unique keeps concurrent callers from using it
        /// at the same time.
        /// </summary>
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// Builds a code from the current time (HHmmss) and a five-digit random number, e.g.
        /// "1430520042". Tables, categories and dishes get their prefixes ("J", "C", "D") in front
        /// of it.
        /// </summary>
        private static string Unique()
        {
            // D5 zero-pads, so the random part always has five digits and every code from one
            // second has the same length.
            lock (Rnd) { return DateTime.Now.ToString("HHmmss") + Rnd.Next(100000).ToString("D5"); }
        }

        /// <summary>
        /// Gives the text of a scalar from Site.Scalar so assertions can compare strings.
        /// </summary>
        private static string Text(object o) { return Convert.ToString(o); }

        /// <summary>A free table with an authorization code, and a dish category with two dishes (input codes A... and B...).</summary>
        private class Menu
        {
            /// <summary>
            /// The initializers run before the constructor body, so every code is fixed before the
            /// inserts below use it; DishA and DishB are set by the constructor.
            /// </summary>
            public string Table = "J" + Unique(), AuthCode = Unique(), Category = "C" + Unique(), DishA, DishB;

            /// <summary>
            /// Each construction writes new rows; nothing here removes them afterwards.
            /// </summary>
            public Menu()
            {
                // The table is inserted with statuses '1' and shop '001'; G2 shows
                // Table_Biz_Status back at 1 once the table is freed, and G1 shows it at 2 while
                // an order is open.
                Site.Scalar("INSERT INTO va_Tables (Table_No, Table_Name, Table_Status, Table_Biz_Status, Zone_Code, Seating_Quantity, Table_Type, Authorization_Code, Shop_Code) "
                    + "VALUES (@p0, @p0, '1', '1', '', 4, '1', @p1, '001')", Table, AuthCode);
                // Both dishes are later inserted with this Category, which lets the category
                // filters in the menu pages find exactly these two.
                Site.Scalar("INSERT INTO va_ChargeItem_Category_Dict (Category_Code, Category_Name, Item_Type, Is_SysDefine, Status) VALUES (@p0, @p0, '3', '0', '1')", Category);
                // Prices here must agree with Price below, because Items builds the client total
                // from Price and the server refuses a total that does not match (see
                // G1_OrderRefusesATotalThatDoesNotMatchTheItems).
                DishA = Dish("A", 30m);
                DishB = Dish("B", 12m);
            }

            /// <summary>
            /// Inserts one dish whose name equals its code and whose input code is the letter
            /// followed by the code, e.g. "B" + "D1430520042"; the diancai letter=B filter in G1
            /// relies on that first letter.
            /// </summary>
            private string Dish(string letter, decimal price)
            {
                // Each dish gets its own Unique code, so DishA and DishB differ even when made in
                // the same second.
                string code = "D" + Unique();
                Site.Scalar("INSERT INTO va_ChargeItem_Dict (Item_Type, Item_Code, Item_Name, Input_Code, Unit, Price, Category_Code, Status, Is_BackProcess, Shop_Code, Create_Date) "
                    + "VALUES ('3', @p0, @p0, @p1, N'份', @p2, @p3, '1', '1', '001', GETDATE())", code, letter + code, price, Category);
                return code;
            }

            /// <summary>
            /// Any code other than DishA is priced 12, so this is only right for the two dishes of
            /// this menu.
            /// </summary>
            public decimal Price(string code) { return code == DishA ? 30m : 12m; }
        }

        /// <summary>Item rows (code, quantity) as the cart posts them (pages.js addItem), with the suffix of the tablet pages; adds hfTotalAmount.</summary>
        private static List<string> Items(Menu m, string suffix, params object[] codeQuantity)
        {
            // Holds alternating field names and values, the shape Site.Post takes as its params
            // list.
            var f = new List<string>();
            decimal total = 0;
            // codeQuantity is read as pairs: a string code at even positions, an int quantity
            // after it; an odd count or another type throws.
            for (int i = 0; i < codeQuantity.Length; i += 2)
            {
                string code = (string)codeQuantity[i];
                int q = (int)codeQuantity[i + 1];
                // Worked example: DishA x2 and DishB x1 give 30*2 + 12*1 = 72.00, the Order_Costs
                // G1 expects.
                total += m.Price(code) * q;
                // Each item adds these ten fields in the same order, so a form with several items
                // repeats every name once per item.
                foreach (string[] p in new[] { new[] { "hfItemType", "3" }, new[] { "hfItemCategory", m.Category }, new[] { "hfItemCode", code },
                    new[] { "hfItemName", code }, new[] { "hfUnit", "份" }, new[] { "hfPrice", m.Price(code).ToString("0.00") }, new[] { "hfAmount", "" },
                    new[] { "hfDonate", "0" }, new[] { "txtQuantity", q.ToString() }, new[] { "txtZuofa", "少辣,不要葱" } })
                {
                    // The suffix is appended to every field name: "" for the waiter and customer
                    // pages, "2" for the tablet pages.
                    f.Add(p[0] + suffix);
                    f.Add(p[1]);
                }
            }
            // The total is appended last; G1_OrderRefusesATotalThatDoesNotMatchTheItems overwrites
            // that last element to send a wrong total.
            f.Add("hfTotalAmount" + suffix);
            f.Add(total.ToString("0.00"));
            return f;
        }

        /// <summary>
        /// Appends the extra name/value pairs to the caller's list itself, so the list passed in is
        /// changed.
        /// </summary>
        private static string Post(HttpClient c, string path, List<string> fields, params string[] more)
        {
            fields.AddRange(more);
            return Site.Post(c, path, fields.ToArray());
        }

        /// <summary>
        /// Blocks on the response body; .Result waits for the read to finish.
        /// </summary>
        private static string Html(HttpClient c, string path) { return Site.Get(c, path).Content.ReadAsStringAsync().Result; }

        /// <summary>
        /// Gives the path of the request that produced the final response, so when the page
        /// redirects this is where the redirect led, e.g.
        /// "/modules/garnelor/mainbiz/order_manage_nav.aspx".
        /// </summary>
        private static string FinalPath(HttpClient c, string path) { return Site.Get(c, path).RequestMessage.RequestUri.AbsolutePath; }

        /// <summary>The list page's client callback ("act|arg|page"), as pages.js sends it; the answer without the "0|" frame.</summary>
        private static string Callback(HttpClient c, string path, string param)
        {
            // Loads the page first and copies its hidden "__" fields, such as the view state,
            // because the callback POST must carry the page's current form state.
            var f = new List<string>();
            // Only inputs written with name before id before value, and the same "__" prefix on
            // both, are caught by this pattern.
            foreach (Match m in Regex.Matches(Html(c, path), "name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\""))
            {
                f.Add(m.Groups[1].Value);
                // Values in the HTML are entity-encoded, so they are decoded before being posted
                // back.
                f.Add(System.Net.WebUtility.HtmlDecode(m.Groups[2].Value));
            }
            // __CALLBACKID names the page itself and __CALLBACKPARAM carries the command, e.g.
            // "PageTo||1" for the first page of the text menu.
            f.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", param });
            string r = Site.Post(c, path, f.ToArray());
            // A reply without the "0|" start is returned whole, so callers still see it.
            return r.StartsWith("0|") ? r.Substring(2) : r;
        }

        private static string Field(string orderNo, string column)
        {
            return Text(Site.Scalar("SELECT " + column + " FROM va_Orders WHERE Order_No=@p0", orderNo));
        }

        /// <summary>The dishes of the order with their quantities ("code:q,code:q"), in the order they were written.</summary>
        private static string ItemQuantities(string orderNo)
        {
            // Collects "code:quantity" parts; an order with no items gives an empty string.
            var list = new List<string>();
            // MIN over no rows gives a database null, which ends the loop at once.
            object rid = Site.Scalar("SELECT MIN(RID) FROM va_Order_Items WHERE Order_No=@p0", orderNo);
            // Walks the item rows in rising RID order, one row per step, so the result lists
            // dishes in insertion order.
            while (rid != null && rid != DBNull.Value)
            {
                // Quantity is formatted without decimals, so a stored 2.00 reads "2".
                list.Add(Text(Site.Scalar("SELECT Item_Code FROM va_Order_Items WHERE RID=@p0", rid)) + ":"
                    + Convert.ToDecimal(Site.Scalar("SELECT Quantity FROM va_Order_Items WHERE RID=@p0", rid)).ToString("0"));
                // Takes the smallest RID above the current one; after the last row this is null
                // and the loop stops.
                rid = Site.Scalar("SELECT MIN(RID) FROM va_Order_Items WHERE Order_No=@p0 AND RID>@p1", orderNo, rid);
            }
            return string.Join(",", list);
        }

        /// <summary>The waiter opens the menu's table with the dishes (code, quantity) through neworder_edit; returns the order number.</summary>
        private static string WaiterOrder(HttpClient c, Menu m, params object[] codeQuantity)
        {
            // The waiter form sends no hfCustomerQuantity, only the items and the table number.
            string answer = Post(c, G + "neworder_edit.aspx?act=add", Items(m, "", codeQuantity), "hfTableNo", m.Table);
            // A successful add answers "ok|" followed by the order number.
            Assert.StartsWith("ok|", answer);
            // Drops the three characters of "ok|" to leave the order number.
            return answer.Substring(3);
        }

        /// <summary>
        /// Edits post this number as hfDataVersionNum; G2 shows it rising from 0 to 1 after each
        /// accepted change.
        /// </summary>
        private static string Version(string orderNo) { return Field(orderNo, "Data_Version_Num"); }

        // ---- G1 the waiter opens a table and orders ----

        [Fact]
        public void G1_WaiterOpensTableFromMenuAndTheTableTurnsBusy()
        {
            // A fresh client per test keeps cookies from other tests out.
            var c = Site.NewClient();
            var m = new Menu();
            // A free table shows the create-order form, recognised by its guest-count dropdown.
            Assert.Contains("ddlCustomerQuantity", Html(c, G + "create_order.aspx?tableno=" + m.Table));
            // checktable answers "ok" only while the table is free; after the order it answers
            // with the busy-table message.
            Assert.Equal("ok", Site.Post(c, G + "create_order.aspx?act=checktable", "hfTableNo", m.Table));

            // letter=B filters by the input code's first letter, so DishB (input code "B...")
            // shows and DishA ("A...") does not.
            string menu = Html(c, G + "diancai.aspx?tableno=" + m.Table + "&category=" + m.Category + "&itemtype=3&letter=B");
            Assert.Contains("<h1>" + m.DishB + "</h1>", menu);
            Assert.DoesNotContain(m.DishA, menu);
            Assert.Contains("viewDetail('" + m.DishB + "')", menu);
            Assert.Contains(m.DishB, Html(c, G + "food_view.aspx?itemcode=" + m.DishB + "&tableno=" + m.Table));

            // Orders DishA x2 and DishB x1, 72.00 in total.
            string orderNo = WaiterOrder(c, m, m.DishA, 2, m.DishB, 1);
            // Expects Order_Biz_Status 1 right after ordering and Device_Type 2 for waiter orders;
            // tablet orders get 3 in D1.
            Assert.Equal(m.Table + "|72.00|1|2", Field(orderNo, "Table_No") + "|" + Field(orderNo, "Order_Costs") + "|" + Field(orderNo, "Order_Biz_Status")
                + "|" + Field(orderNo, "Device_Type"));
            Assert.Equal(m.DishA + ":2," + m.DishB + ":1", ItemQuantities(orderNo));
            // Opening the order turns the table busy (2) and stores the order number on the table
            // row.
            Assert.Equal("2", Text(Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", m.Table)));
            Assert.Equal(orderNo, Text(Site.Scalar("SELECT Order_No FROM va_Tables WHERE Table_No=@p0", m.Table)));

            Assert.Equal("该餐台已被占用！", Site.Post(c, G + "create_order.aspx?act=checktable", "hfTableNo", m.Table));
            // Once busy, create_order redirects to the order's management page instead of showing
            // the form.
            Assert.Equal("/modules/garnelor/mainbiz/order_manage_nav.aspx", FinalPath(c, G + "create_order.aspx?tableno=" + m.Table));
            Assert.Contains(orderNo, Html(c, G + "order_manage_nav.aspx?orderno=" + orderNo));
        }

        [Fact]
        public void G1_OrderRefusesATotalThatDoesNotMatchTheItems()
        {
            var c = Site.NewClient();
            var m = new Menu();
            // One DishA gives a client total of 30.00 as the last element.
            var f = Items(m, "", m.DishA, 1);
            // Replaces that total with 1.00, which no longer matches the items.
            f[f.Count - 1] = "1.00";
            Assert.StartsWith("服务前端计算的总金额与客户端计算的总金额不相等", Post(c, G + "neworder_edit.aspx?act=add", f, "hfTableNo", m.Table));
            // No order row may exist for the table after the refusal.
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_Orders WHERE Table_No=@p0", m.Table)));
        }

        [Fact]
        public void G1_TextMenuAndDishListsShowAndSearchTheDishes()
        {
            var c = Site.NewClient();
            var m = new Menu();
            // The text menu's list comes only through the page callback, so Callback is used
            // instead of a plain GET.
            string text = Callback(c, G + "order_create_takefood_v_text.aspx?tableno=" + m.Table + "&category=" + m.Category, "PageTo||1");
            Assert.Contains(m.DishA, text);
            Assert.Contains(m.DishB, text);

            // Substring(1) drops the "D" both dish codes share, so the keyword matches DishB's
            // name but not DishA's.
            string byName = Callback(c, G + "food_list_scroller2.aspx?searchfield=1&searchtype=1&keywords=" + m.DishB.Substring(1), "CompletePageTo||1");
            Assert.Contains(m.DishB, byName);
            Assert.DoesNotContain(m.DishA, byName);
            string byCategory = Callback(c, G + "food_list_scroller2.aspx?category=" + m.Category + "&itemtype=3", "CompletePageTo||1");
            Assert.Contains(m.DishA, byCategory);
            Assert.Contains(m.DishB, byCategory);
            // scroller3 given only the category is expected not to list DishA.
            Assert.DoesNotContain(m.DishA, Callback(c, G + "food_list_scroller3.aspx?category=" + m.Category, "CompletePageTo||1"));
        }

        // ---- G2 the waiter works on an order ----

        [Fact]
        public void G2_WaiterUpdatesChecksRemindsAndReleasesOrder()
        {
            var c = Site.NewClient();
            var m = new Menu();
            // One DishA at 30.00; the update below raises it to 3.
            string orderNo = WaiterOrder(c, m, m.DishA, 1);
            // Only one item exists, so this returns its RID for hfRowID.
            string rid = Text(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0", orderNo));
            // Posts the order at version 0 with quantity 3 (90.00 = 3 x 30.00) and a changed
            // quantity of 2, the rise from 1 to 3.
            var row = new[] { "hfKey", orderNo, "hfDataVersionNum", "0", "hfTableNo", m.Table, "hfItemType", "3", "hfItemCategory", m.Category,
                "hfItemName", m.DishA, "hfItemCode", m.DishA, "hfUnit", "份", "hfPrice", "30.00", "txtQuantity", "3", "hfAmount", "90.00",
                "txtZuofa", "清淡", "hfDonate", "0", "hfRowID", rid, "hfOriginalFlag", "1", "hfRowState", "1", "hfChangedQuantity", "2",
                "hfBizStatus", "1", "hfTotalAmount", "90.00" };
            Assert.Equal("ok", Site.Post(c, G + "order_edit_view.aspx?act=update", row));
            Assert.Equal(m.DishA + ":3", ItemQuantities(orderNo));
            // The accepted update sets the cost to 90.00 and the version to 1.
            Assert.Equal("90.00|1", Field(orderNo, "Order_Costs") + "|" + Version(orderNo));
            // The same row still sends version 0 while the stored version is now 1, so the page
            // refuses it.
            Assert.Contains("已在其它终端被编辑过", Site.Post(c, G + "order_edit_view.aspx?act=update", row));

            // check moves the order from status 1 to 2.
            Assert.Equal("ok", Site.Post(c, G + "order_edit_view.aspx?act=check", "hfKey", orderNo));
            Assert.Equal("2", Field(orderNo, "Order_Biz_Status"));

            // A reminder right after ordering is refused.
            Assert.Equal("菜单刚提交，请稍后再催单！", Site.Post(c, G + "order_edit_view.aspx?act=remind", "hfKey", orderNo));
            // Moves Order_Date 30 minutes back so the next reminder is accepted.
            Site.Scalar("UPDATE va_Orders SET Order_Date=@p1 WHERE Order_No=@p0", orderNo, DateTime.Now.AddMinutes(-30));
            Assert.Equal("已发送催单信息！", Site.Post(c, G + "order_edit_view.aspx?act=remind", "hfKey", orderNo));
            // A second reminder soon after the first is refused, so only one reminder row exists.
            Assert.Equal("已发送过催单信息，请稍后再进行催单！", Site.Post(c, G + "order_edit_view.aspx?act=remind", "hfKey", orderNo));
            Assert.Equal("1", Text(Site.Scalar("SELECT COUNT(*) FROM va_Order_Remind_Msgs WHERE Order_No=@p0 AND Table_No=@p1", orderNo, m.Table)));

            // Releasing sets status 6 and removes the order's reminder rows.
            Assert.Equal("ok", Site.Post(c, G + "order_edit_view.aspx?act=releaseorder", "hfKey", orderNo));
            Assert.Equal("6", Field(orderNo, "Order_Biz_Status"));
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_Order_Remind_Msgs WHERE Order_No=@p0", orderNo)));
        }

        [Fact]
        public void G2_WaiterAddsAndRemovesDishesAndEachChangeIsLoggedUnderTheOrder()
        {
            var c = Site.NewClient();
            var m = new Menu();
            // Starts with DishA x1 at 30.00.
            string orderNo = WaiterOrder(c, m, m.DishA, 1);
            Assert.Contains(m.DishB, Html(c, G + "order_edit_addfood.aspx?orderno=" + orderNo + "&category=" + m.Category + "&itemtype=3"));

            // Adds DishB x2 at version 0: 30 + 2*12 = 54.00, and the version becomes 1.
            Assert.Equal("ok", Post(c, G + "order_edit_addedfood.aspx?act=addnew", Items(m, "", m.DishB, 2), "hfKey", orderNo, "hfDataVersionNum", "0"));
            Assert.Equal(m.DishA + ":1," + m.DishB + ":2", ItemQuantities(orderNo));
            Assert.Equal("54.00|1", Field(orderNo, "Order_Costs") + "|" + Version(orderNo));

            string ridB = Text(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, m.DishB));
            string ridA = Text(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, m.DishA));
            // Builds both rows comma-joined in one field per name; hfRowState picks which rows are
            // removed, where "0" marks a row to remove and "1" keeps it.
            Func<string, string, string[]> rows = (stateA, stateB) => new[] { "hfKey", orderNo, "hfDataVersionNum", "1",
                "hfItemType", "3,3", "hfItemCategory", m.Category + "," + m.Category, "hfItemName", m.DishA + "," + m.DishB, "hfItemCode", m.DishA + "," + m.DishB,
                "hfUnit", "份,份", "hfPrice", "30.00,12.00", "txtQuantity", "1,2", "hfAmount", "30.00,24.00", "hfDonate", "0,0",
                "hfRID", ridA + "," + ridB, "hfRowState", stateA + "," + stateB, "hfTotalAmount", "30.00" };
            // With both rows kept nothing is marked for removal, so the page refuses.
            Assert.Equal("未指定要减去的菜品！", Site.Post(c, G + "order_edit_removefood.aspx?act=update", rows("1", "1")));
            // Marks DishB for removal; DishA stays and the cost returns to 30.00.
            Assert.Equal("ok", Site.Post(c, G + "order_edit_removefood.aspx?act=update", rows("1", "0")));
            Assert.Equal(m.DishA + ":1", ItemQuantities(orderNo));
            Assert.Equal("30.00", Field(orderNo, "Order_Costs"));

            // Both changes are logged under the order number, so the order's change list (and the kitchen's) shows them.
            Assert.Equal("1", Text(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE Order_No=@p0 AND Item_Code=@p1 AND Change_Desc=N'加'", orderNo, m.DishB)));
            // The removal is logged as a second change row for DishB, next to the add.
            Assert.Equal("1", Text(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE Order_No=@p0 AND Item_Code=@p1 AND Change_Desc=N'减'", orderNo, m.DishB)));
            Assert.Contains(m.DishB, Html(c, G + "order_changes.aspx?orderno=" + orderNo));
            Assert.Contains(m.DishA, Html(c, G + "order_edit_trans.aspx?orderno=" + orderNo));
        }

        [Fact]
        public void G2_WaiterCancelsOrderAndTheTableIsFreedOnce()
        {
            var c = Site.NewClient();
            var m = new Menu();
            // One DishA, then cancel with cxbill.
            string orderNo = WaiterOrder(c, m, m.DishA, 1);
            // Cancelling answers "ok|" with nothing after it.
            Assert.Equal("ok|", Site.Post(c, G + "order_manage_nav.aspx?act=cxbill", "hfKey", orderNo));
            // The order leaves va_Orders and is found in va_Orders_Canceled with status 9.
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_Orders WHERE Order_No=@p0", orderNo)));
            Assert.Equal("9", Text(Site.Scalar("SELECT Order_Biz_Status FROM va_Orders_Canceled WHERE Order_No=@p0", orderNo)));
            // The table goes back to status 1.
            Assert.Equal("1", Text(Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", m.Table)));
            Assert.Contains("该订单不存在或已经被撤销", Html(c, G + "order_manage_nav.aspx?orderno=" + orderNo));
            // A second cancel finds no order and is refused, so the table is freed only once.
            Assert.Equal("该记录不存在或已经删除！", Site.Post(c, G + "order_manage_nav.aspx?act=cxbill", "hfKey", orderNo));
        }

        // ---- G4 the customer orders by the table's code; G3 the waiter confirms the customer's requests ----

        /// <summary>The customer's session for the table (verify page's setsession), as the cookie CUSTOMER_CREATEORDER_SESSIONINFO.</summary>
        private static HttpClient Customer(Menu m, string authCode)
        {
            // The session lives in this client's cookies, so later customer calls must use the
            // returned client.
            var c = Site.NewClient();
            // Passes the guest count 3 and a mobile number; G4 checks both on the order row.
            Site.Get(c, G + "customer_order_create_verify.aspx?act=setsession&tableno=" + m.Table + "&mobileno=13900001111&authcode=" + authCode + "&customerquantity=3");
            return c;
        }

        /// <summary>The customer orders (takenfood act=add) and the page's setsession stores the order number; returns it.</summary>
        private static string CustomerOrder(HttpClient c, Menu m)
        {
            // Orders one DishA (30.00) with the guest count 3.
            string answer = Post(c, G + "customer_order_create_takenfood.aspx?act=add", Items(m, "", m.DishA, 1), "hfTableNo", m.Table, "hfCustomerQuantity", "3");
            Assert.StartsWith("ok|", answer);
            // This setsession call redirects to the customer's order view once the order exists.
            Assert.Equal("/modules/garnelor/mainbiz/customer_order_edit_view.aspx", FinalPath(c, G + "customer_order_create_takenfood.aspx?act=setsession&tableno=" + m.Table));
            return answer.Substring(3);
        }

        [Fact]
        public void G4_CustomerOpensTheTableWithItsCodeAndOrders()
        {
            var m = new Menu();
            // The customer start page lists the new free table.
            Assert.Contains(m.Table, Html(Site.NewClient(), G + "customer_order_create.aspx"));
            // A wrong code is refused by the check action.
            Assert.Equal("授权码无效！", Site.Post(Site.NewClient(), G + "customer_order_create_verify.aspx?act=check", "hfTableNo", m.Table, "txtAuthorizationCode", "x"));
            // A session made with a wrong code is sent back to default.aspx when opening the menu.
            Assert.Equal("/modules/garnelor/default.aspx", FinalPath(Customer(m, "x"), G + "customer_order_create_takefood.aspx"));

            var c = Customer(m, m.AuthCode);
            Assert.Contains(m.DishB, Html(c, G + "customer_order_create_takefood.aspx?category=" + m.Category + "&itemtype=3"));
            // The menu session carries the guest count into the order form, seen as value 3.
            Assert.Contains("value=\"3\"", Html(c, G + "customer_order_create_takenfood.aspx"));
            string orderNo = CustomerOrder(c, m);
            // Expects the guest count, the mobile number, the 30.00 cost and the table to land on
            // the order row.
            Assert.Equal("3|13900001111|30.00|" + m.Table, Field(orderNo, "Customer_Quantity") + "|" + Field(orderNo, "MobileNo") + "|" + Field(orderNo, "Order_Costs")
                + "|" + Field(orderNo, "Table_No"));
            Assert.Contains(orderNo, Html(c, G + "customer_order_edit_view.aspx"));

            // Coming back later: the busy table is listed, its code opens the order; a table without order goes to the empty page.
            Assert.Contains(m.Table, Html(Site.NewClient(), G + "customer_order_view_verify.aspx"));
            var back = Site.NewClient();
            // For a busy table the correct code redirects straight to the order view.
            Assert.Equal("/modules/garnelor/mainbiz/customer_order_edit_view.aspx", FinalPath(back, G + "customer_order_view_verify.aspx?act=setsession&tableno=" + m.Table + "&authcode=" + m.AuthCode));
            Assert.Contains(orderNo, Html(back, G + "customer_order_edit_view.aspx"));
            // A new Menu gives a table without any order.
            var free = new Menu();
            Assert.Equal("/modules/garnelor/mainbiz/customer_order_view_emptytable.aspx", FinalPath(Site.NewClient(), G + "customer_order_view_verify.aspx?act=setsession&tableno=" + free.Table + "&authcode=" + free.AuthCode));

            // A table booked for now shows its guest; choosing a table without booking clears the name.
            var booked = new Menu();
            // Inserts the booking for today with the empty timespan and with 1, 2 and 3, so each
            // of these timespan values has a row.
            foreach (string timespan in new[] { "", "1", "2", "3" })
            {
                Site.Scalar("INSERT INTO va_Appointments (Shop_Code, Table_No, Customer_Name, MobileNo, Appointment_Date, Appointment_Timespan, Status) VALUES ('001', @p0, N'王先生', '13800001111', @p1, @p2, '1')",
                    booked.Table, DateTime.Today.ToString("yyyy-MM-dd"), timespan);
            }
            var guest = Site.NewClient();
            Assert.Contains("王先生(13800001111)", Html(guest, G + "customer_order_create.aspx?tableno=" + booked.Table));
            // Choosing the free table in the dropdown posts back and leaves the booking label
            // empty.
            Assert.Contains("<span id=\"lblAppointmentInfo\"></span>",
                PageForm.PostBack(guest, G + "customer_order_create.aspx?tableno=" + booked.Table, "ddlTableNo", "ddlTableNo", free.Table).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void G3_G4_CustomerRequestsDishesTheWaiterConfirmsOrDeletesThem()
        {
            var m = new Menu();
            var c = Customer(m, m.AuthCode);
            string orderNo = CustomerOrder(c, m);
            // Reads the current version on each call, so each request posts the version the order
            // has at that moment.
            Func<string> request = () => Post(c, G + "customer_order_edit_addedfood.aspx?act=addnew", Items(m, "", m.DishB, 2), "hfKey", orderNo, "hfDataVersionNum", Version(orderNo));
            // Requests are refused until the waiter has checked the order.
            Assert.Equal("您的菜单尚未确认，暂时不能加菜！", request());

            var waiter = Site.NewClient();
            Assert.Equal("ok", Site.Post(waiter, G + "order_edit_view.aspx?act=check", "hfKey", orderNo));
            // Three accepted requests create three pending change rows; the items stay unchanged
            // until one is confirmed.
            Assert.Equal("ok", request());
            Assert.Equal("ok", request());
            Assert.Equal("ok", request());
            Assert.Equal(m.DishA + ":1", ItemQuantities(orderNo));
            // Takes the three pending changes in RID order: the smallest, the next above it, and
            // the largest.
            var changes = new List<string> { Text(Site.Scalar("SELECT MIN(RID) FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1'", orderNo)) };
            changes.Add(Text(Site.Scalar("SELECT MIN(RID) FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1' AND RID>@p1", orderNo, changes[0])));
            changes.Add(Text(Site.Scalar("SELECT MAX(RID) FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1'", orderNo)));
            Assert.Contains("cancel('" + changes[0] + "')", Html(c, G + "customer_order_changeapplies.aspx"));

            // The customer cancels the first request; the waiter confirms the second and deletes the third's dish.
            Assert.Equal("ok", Site.Post(c, G + "customer_order_changeapplies.aspx?act=cancel&rid=" + changes[0], "hfKey", orderNo));
            // Cancelling by the customer sets status 3.
            Assert.Equal("3", Text(Site.Scalar("SELECT Biz_Status FROM va_Order_Changes WHERE RID=@p0", changes[0])));
            Assert.Contains("check('" + changes[1] + "')", Html(waiter, G + "order_changes.aspx?orderno=" + orderNo));
            // The waiter's confirmation sets status 2 and applies the dishes: DishB x2 raises the
            // cost to 30 + 24 = 54.00.
            Assert.Equal("ok", Site.Post(waiter, G + "order_changes.aspx?act=check&rid=" + changes[1], "hfKey", orderNo));
            Assert.Equal("2", Text(Site.Scalar("SELECT Biz_Status FROM va_Order_Changes WHERE RID=@p0", changes[1])));
            Assert.Equal(m.DishA + ":1," + m.DishB + ":2", ItemQuantities(orderNo));
            Assert.Equal("54.00", Field(orderNo, "Order_Costs"));
            // Confirming again is refused, and the customer can no longer cancel a confirmed
            // request.
            Assert.Equal("加菜申请已确认过，不能重复确认！", Site.Post(waiter, G + "order_changes.aspx?act=check&rid=" + changes[1], "hfKey", orderNo));
            Assert.Equal("加菜申请已确认，不能再执行该操作，如需取消加菜，请联系服务员！", Site.Post(c, G + "customer_order_changeapplies.aspx?act=cancel&rid=" + changes[1], "hfKey", orderNo));

            // The third request has one dish row; deleting it also removes the request.
            string item = Text(Site.Scalar("SELECT RID FROM va_OrderChange_Items WHERE MasterID=@p0", changes[2]));
            Assert.Equal("ok", Site.Post(waiter, G + "order_changes.aspx?act=del&changeid=" + changes[2] + "&itemid=" + item, "hfKey", orderNo));
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE MasterID=@p0", changes[2])));
            // Its last dish gone, the request goes too.
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_Order_Changes WHERE RID=@p0", changes[2])));
            // Deleting a pending request's dish leaves the order's items unchanged.
            Assert.Equal(m.DishA + ":1," + m.DishB + ":2", ItemQuantities(orderNo));

            // The customer takes back the dish of a new request.
            Assert.Equal("ok", request());
            string last = Text(Site.Scalar("SELECT MAX(RID) FROM va_Order_Changes WHERE Order_No=@p0", orderNo));
            item = Text(Site.Scalar("SELECT RID FROM va_OrderChange_Items WHERE MasterID=@p0", last));
            Assert.Equal("ok", Site.Post(c, G + "customer_order_changeapplies.aspx?act=del&changeid=" + last + "&itemid=" + item, "hfKey", orderNo));
            Assert.Equal("0", Text(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE MasterID=@p0", last)));
        }

        [Fact]
        public void G4_CustomerCommentsOnceOnAConfirmedOrder()
        {
            var m = new Menu();
            var c = Customer(m, m.AuthCode);
            // The order starts unchecked, so the first comment is refused.
            string orderNo = CustomerOrder(c, m);
            // Posts the full comment form with the given score; the other fields stay fixed,
            // including dish ratings 2, 1 and 3.
            Func<string, string> scored = score => Site.Post(c, G + "customer_comment.aspx?act=add", "hfKey", orderNo, "hfTableNo", m.Table, "hfOrderSequenceNo", "1",
                "txtCustomerName", "食客", "txtMobileNo", "13900001111", "rdScore", score, "rdService", "1", "rdWaittime", "2", "txtRemark", "好吃",
                "hfItemType", "3", "hfItemCategory", m.Category, "hfItemName", m.DishA, "hfItemCode", m.DishA, "hfUnit", "份", "hfPrice", "30.00",
                "hfQuantity", "1", "hfAmount", "30.00", "ddlQuality", "2", "ddlPrice", "1", "ddlFenliang", "3");
            Func<string> comment = () => scored("4");
            Assert.Equal("该单尚未确认，不能进行评论！", comment());
            // A separate client stands in for the waiter to check the order.
            Assert.Equal("ok", Site.Post(Site.NewClient(), G + "order_edit_view.aspx?act=check", "hfKey", orderNo));
            Assert.Contains("rdScore", Html(c, G + "customer_comment.aspx"));
            // An empty score is refused with a validation message.
            Assert.Equal("数据赋值及校验失败：“评分”无效!", scored(""));
            Assert.Equal("ok", comment());
            // Finds the stored comment by score 4 and remark, then its dish row by
            // Comment_Fenliang 3.
            string master = Text(Site.Scalar("SELECT RID FROM va_Comment_Master WHERE Order_No=@p0 AND Comment_Score=4 AND Comment_Content=N'好吃'", orderNo));
            Assert.Equal("2", Text(Site.Scalar("SELECT Comment_Quality FROM va_Comment_Items WHERE MasterID=@p0 AND Comment_Fenliang='3'", master)));
            Assert.Contains("您已评价", Html(c, G + "customer_comment.aspx"));
            // A second comment is not accepted, and only one comment row stays.
            Assert.NotEqual("ok", comment());
            Assert.Equal("1", Text(Site.Scalar("SELECT COUNT(*) FROM va_Comment_Master WHERE Order_No=@p0", orderNo)));
        }

        // ---- D1 tablet ordering ----

        [Fact]
        public void D1_PadOrdersAddsRemovesAndConfirmsRequests()
        {
            var c = Site.NewClient();
            var m = new Menu();
            Assert.Equal("ok", Site.Post(c, Pad + "create_order.aspx?act=checktable", "hfTableNo", m.Table));
            Assert.Contains(m.DishB, Html(c, Pad + "diancai.aspx?menu=1&tableno=" + m.Table + "&category=" + m.Category + "&itemtype=3"));
            // Tablet fields carry the "2" suffix and a guest count of 1.
            string answer = Post(c, Pad + "diancai.aspx?act=add", Items(m, "2", m.DishA, 1), "hfTableNo", m.Table, "hfCustomerQuantity", "1");
            Assert.StartsWith("ok|", answer);
            string orderNo = answer.Substring(3);
            // Tablet orders get Device_Type 3, and the preparation text from Items is stored on
            // the item row.
            Assert.Equal("3|30.00|少辣,不要葱", Field(orderNo, "Device_Type") + "|" + Field(orderNo, "Order_Costs")
                + "|" + Text(Site.Scalar("SELECT Zuofa FROM va_Order_Items WHERE Order_No=@p0", orderNo)));
            // A busy table goes to its order on 007's order page.
            Assert.Equal("/modules/garnelor/mainbiz/order_manage_nav.aspx", FinalPath(c, Pad + "create_order.aspx?tableno=" + m.Table));

            Assert.Contains(m.DishA, Html(c, Pad + "order-edit-addfood.aspx?orderno=" + orderNo));
            // Adds DishB x1 at version 0, raising the version to 1 used by the removal below.
            Assert.Equal("ok", Post(c, Pad + "order-edit-addfood.aspx?act=addnew", Items(m, "2", m.DishB, 1), "hfKey", orderNo, "hfDataVersionNum", "0"));
            Assert.Equal(m.DishA + ":1," + m.DishB + ":1", ItemQuantities(orderNo));
            string ridB = Text(Site.Scalar("SELECT RID FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, m.DishB));
            // Marks the single DishB row for removal with hfRowState 0.
            Assert.Equal("ok", Site.Post(c, Pad + "order-edit-removefood.aspx?act=update", "hfKey", orderNo, "hfDataVersionNum", "1",
                "hfItemType", "3", "hfItemCategory", m.Category, "hfItemName", m.DishB, "hfItemCode", m.DishB, "hfUnit", "份", "hfPrice", "12.00",
                "txtQuantity", "1", "hfAmount", "12.00", "hfDonate", "0", "hfRID", ridB, "hfRowState", "0", "hfTotalAmount", "0.00"));
            Assert.Equal(m.DishA + ":1", ItemQuantities(orderNo));
            // Both the add and the removal are logged as change rows with Device_Type 3, one item
            // row each.
            Assert.Equal("2", Text(Site.Scalar("SELECT COUNT(*) FROM va_Order_Changes WHERE Order_No=@p0 AND Device_Type='3'", orderNo)));
            Assert.Equal("2", Text(Site.Scalar("SELECT COUNT(*) FROM va_OrderChange_Items WHERE Order_No=@p0", orderNo)));

            // A customer's request on the pad's order is confirmed on the pad.
            Assert.Equal("ok", Site.Post(c, G + "order_edit_view.aspx?act=check", "hfKey", orderNo));
            var customer = Customer(m, m.AuthCode);
            // The customer client also runs the view setsession for the now busy table before
            // posting the request.
            Site.Get(customer, G + "customer_order_view_verify.aspx?act=setsession&tableno=" + m.Table + "&authcode=" + m.AuthCode);
            Assert.Equal("ok", Post(customer, G + "customer_order_edit_addedfood.aspx?act=addnew", Items(m, "", m.DishB, 1), "hfKey", orderNo, "hfDataVersionNum", Version(orderNo)));
            // Only one pending change exists here, so this returns its RID.
            string change = Text(Site.Scalar("SELECT RID FROM va_Order_Changes WHERE Order_No=@p0 AND Biz_Status='1'", orderNo));
            Assert.Contains("check('" + change + "')", Html(c, Pad + "order-changes.aspx?orderno=" + orderNo));
            // Confirming on the tablet applies DishB x1 back onto the order.
            Assert.Equal("ok", Site.Post(c, Pad + "order-changes.aspx?act=check&rid=" + change, "hfKey", orderNo));
            Assert.Equal(m.DishA + ":1," + m.DishB + ":1", ItemQuantities(orderNo));
        }
    }
}
