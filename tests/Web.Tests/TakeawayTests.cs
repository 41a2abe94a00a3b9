/*
 * Drives the takeaway order pages and the reservation pages of the running site over HTTP and
 * checks each outcome both in the page's answer and directly in the database through Site. Each
 * test seeds its own rows, such as dishes and bookings, with names and phones built from Unique,
 * so no test reads another's data. Orders are placed by posting the register form through
 * RegisterOrder. List pages are queried through Callback, which first GETs the page for its hidden
 * fields and then posts a client-callback request with them. A test that searches and then reads a
 * dependent page keeps one HttpClient, since its session cookie carries the search.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests
{
    /// <summary>W17 takeaway orders and W23 reservations through the running site.</summary>
    public class TakeawayTests
    {
        /// <summary>
        /// Paths are relative and are resolved against the base address of the client from
        /// Site.NewClient.
        /// </summary>
        private const string Register = "bridedor/order/wm_register.aspx?act=add";
        private const string WMList = "bridedor/mainbiz/wm_editlist.aspx";
        private const string ApptList = "bridedor/mainbiz/appointment_editlist.aspx";

        /// <summary>
        /// Shared by all tests; Unique locks on it because Random is not thread-safe.
        /// </summary>
        private static readonly Random Rnd = new Random();

        private static string Unique()
        {
            // Six digits of time of day followed by five zero-padded random digits, always 11
            // characters: 14:03:09 with a draw of 42 gives "14030900042". Two values collide only
            // within the same second and with the same draw.
            lock (Rnd) { return DateTime.Now.ToString("HHmmss") + Rnd.Next(100000).ToString("D5"); }
        }

        /// <summary>A dish of the takeaway menu, as the dish dictionary holds it; returns its code.</summary>
        private static string NewDish(string name, decimal price)
        {
            // "T" plus the 11 Unique characters, so each call seeds a new dish row.
            string code = "T" + Unique();
            // Scalar runs the INSERT through ExecuteScalar and its result is ignored. Item type
            // '3' and category '0001' match what RegisterOrder posts as hfItemType and
            // hfItemCategory, and shop '001' is the shop the tests query.
            Site.Scalar("INSERT INTO va_ChargeItem_Dict (Item_Type, Item_Code, Item_Name, Input_Code, Unit, Price, Category_Code, Status, Is_BackProcess, Shop_Code) "
                + "VALUES ('3', @p0, @p1, 'T', N'份', @p2, '0001', '1', '1', '001')", code, name, price);
            return code;
        }

        /// <summary>Posts a takeaway order as the register page's form does: one line per (code, name, price, quantity).</summary>
        private static string RegisterOrder(HttpClient c, string phone, string name, string address, string total, params object[][] lines)
        {
            // Names and values alternate, the layout Site.Post expects. The total goes in as text,
            // which lets the refusal test post a total that disagrees with the lines.
            var f = new List<string> { "txtMobileNo", phone, "txtCustomerName", name, "txtAddress", address, "txtRemark", "", "txtWaiter", "",
                "txtWaiter_hiddenValue", "", "hfTotalAmount", total };
            foreach (object[] l in lines)
            {
                // Each line repeats the same field names, so the form carries one hfItemCode,
                // hfPrice, txtQuantity and so on per dish, in line order. Price and quantity go
                // through ToString, so "28.00" and "2" arrive as written, and hfAmount is always
                // sent empty.
                f.AddRange(new[] { "hfItemType", "3", "hfItemCategory", "0001", "hfItemCode", (string)l[0], "hfItemName", (string)l[1],
                    "hfUnit", "份", "hfPrice", l[2].ToString(), "txtQuantity", l[3].ToString(), "hfAmount", "", "hfDonate", "0", "txtZuofa", "" });
            }
            // Returns the raw response text. On success it begins with "ok|" followed by the order
            // number, which callers cut off with Substring(3).
            return Site.Post(c, Register, f.ToArray());
        }

        /// <summary>
        /// Collects the page's hidden fields whose names start with two underscores, flattened into
        /// one name, value, name, value list. Values are HTML-decoded so they post back as
        /// rendered. The pattern only matches when name, id and value appear in that order and are
        /// double-quoted.
        /// </summary>
        private static List<string> HiddenFields(string html)
        {
            var f = new List<string>();
            foreach (Match m in Regex.Matches(html, "name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\""))
            {
                f.Add(m.Groups[1].Value);
                f.Add(System.Net.WebUtility.HtmlDecode(m.Groups[2].Value));
            }
            return f;
        }

        /// <summary>The list page's client callback ("act|arg|page"), as pages.js sends it; the answer without the "0|" frame.</summary>
        private static string Callback(HttpClient c, string path, string param)
        {
            // The GET supplies the page's current hidden fields, which are posted back together
            // with the callback id and parameter.
            var f = HiddenFields(Site.Get(c, path).Content.ReadAsStringAsync().Result);
            // __Page makes the page itself the callback target, and __CALLBACKPARAM carries the
            // act|arg|page string.
            f.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", param });
            string r = Site.Post(c, path, f.ToArray());
            // Only the outer "0|" frame is removed. A raw "0|0|撤单失败..." becomes "0|撤单失败...", so
            // the page's own status prefix stays for the assertions.
            return r.StartsWith("0|") ? r.Substring(2) : r;
        }

        /// <summary>
        /// "13" plus the last 9 of Unique's 11 characters gives an 11-digit number. For example,
        /// "14030900042" gives "13030900042". The hour digits are dropped, so two phones collide
        /// only on the same minute, second and draw.
        /// </summary>
        private static string Phone() { return "13" + Unique().Substring(2); }

        /// <summary>
        /// Phones are digits only, so the keyword needs no escaping.
        /// </summary>
        private static string WMListOf(string phone)
        {
            return WMList + "?issearch=1&type=1&searchfield=1&searchtype=2&keywords=" + phone;
        }

        [Fact]
        public void Register_WritesOrderRegularCustomerAndAddress()
        {
            string dish = "鱼香" + Unique(), phone = Phone(), address = "人民路" + Unique();
            string code = NewDish(dish, 28m);

            string answer = RegisterOrder(Site.NewClient(), phone, "张三", address, "56.00", new object[] { code, dish, "28.00", "2" });

            Assert.StartsWith("ok|", answer);
            // Everything after "ok|" is the order number.
            string orderNo = answer.Substring(3);
            // 28 × 2 = 56. The row is matched by number, type '3' and phone, so a wrong phone or
            // type also fails the test.
            Assert.Equal(56m, Convert.ToDecimal(Site.Scalar("SELECT Order_Costs FROM va_Orders WHERE Order_No=@p0 AND Order_Type='3' AND MobileNo=@p1", orderNo, phone)));
            Assert.Equal(2m, Convert.ToDecimal(Site.Scalar("SELECT Quantity FROM va_Order_Items WHERE Order_No=@p0 AND Item_Code=@p1", orderNo, code)));
            // The first order from a new phone also creates its regular customer and its address
            // entry, both under shop '001'.
            Assert.Equal("张三", Site.Scalar("SELECT Customer_Name FROM va_Regular_Customers WHERE Shop_Code='001' AND MobileNo=@p0", phone));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_CustomerAddress_Dict WHERE Shop_Code='001' AND Address=@p0", address)));
        }

        [Fact]
        public void Register_KnownPhone_UpdatesTheOneRegularCustomer_AndAnswersItAsJson()
        {
            string dish = "宫保" + Unique(), phone = Phone(), address = "解放路" + Unique();
            string code = NewDish(dish, 32.5m);
            HttpClient c = Site.NewClient();

            Assert.StartsWith("ok|", RegisterOrder(c, phone, "李四", address, "32.50", new object[] { code, dish, "32.50", "1" }));
            // the same phone again, a new name and no address: the address stays, the name changes
            Assert.StartsWith("ok|", RegisterOrder(c, phone, "李四四", "", "32.50", new object[] { code, dish, "32.50", "1" }));

            // Still one row after two orders: the second order updated the customer instead of
            // adding another.
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Regular_Customers WHERE MobileNo=@p0", phone)));
            string json = Site.Get(c, "bridedor/mainbiz/get_regularcustomerinfo_json.aspx?mobileno=" + phone).Content.ReadAsStringAsync().Result;
            // Compared as an exact string, so field order and spacing of the JSON answer are fixed
            // by this test.
            Assert.Equal("{\"MobileNo\":\"" + phone + "\",\"Customer_Name\":\"李四四\",\"Address\":\"" + address + "\"}", json);
            // A leading '1' makes a 12-digit phone no customer has, and the page answers with an
            // empty body.
            Assert.Equal("", Site.Get(c, "bridedor/mainbiz/get_regularcustomerinfo_json.aspx?mobileno=1" + phone).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void Register_RefusesAMissingPhoneOrAWrongTotal_AndWritesNothing()
        {
            string dish = "酸菜" + Unique(), code = NewDish(dish, 20m), phone = Phone();
            HttpClient c = Site.NewClient();

            Assert.Equal("01|“手机号”不能为空!", RegisterOrder(c, "", "王五", "", "20.00", new object[] { code, dish, "20.00", "1" }));
            // One line at 20.00 × 1 against a posted total of 19.00 draws the total-mismatch
            // refusal.
            Assert.StartsWith("服务前端计算的总金额与客户端计算的总金额不相等", RegisterOrder(c, phone, "王五", "", "19.00", new object[] { code, dish, "20.00", "1" }));
            // The dish code is unique to this test, so zero lines means neither refused post wrote
            // an order.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Order_Items WHERE Item_Code=@p0", code)));
        }

        [Fact]
        public void List_ShowsTheOrdersOfTheSearch_AndFoodStatSumsTheirDishes()
        {
            string a = "回锅" + Unique(), b = "麻婆" + Unique(), phone = Phone();
            string codeA = NewDish(a, 30m), codeB = NewDish(b, 12m);
            HttpClient c = Site.NewClient();
            // First order: 30 × 2 + 12 × 1 = 72.
            string no1 = RegisterOrder(c, phone, "赵六", "", "72.00", new object[] { codeA, a, "30.00", "2" }, new object[] { codeB, b, "12.00", "1" }).Substring(3);
            // Second order: 12 × 3 = 36.
            RegisterOrder(c, phone, "赵六", "", "36.00", new object[] { codeB, b, "12.00", "3" });

            string list = Callback(c, WMListOf(phone), "CompletePageTo||1");
            Assert.Contains(no1, list);
            // Two orders give a count of 3, matching their three dish lines, two in the first
            // order and one in the second.
            Assert.Contains("共3条记录", list);

            // the stat page works from the list's search, kept in the session
            string stat = Callback(c, "bridedor/mainbiz/wm_foodstat.aspx", "CompletePageTo||1");
            // Dish a appears only in the first order, with quantity 2.
            Assert.Contains("<td>" + a + "</td><td>2.00</td>", stat);
            // Dish b sums 1 + 3 = 4 over both orders.
            Assert.Contains("<td>" + b + "</td><td>4.00</td>", stat);
        }

        [Fact]
        public void Cancel_MovesTheOrderToTheCancelledOnes_Once()
        {
            string dish = "冬瓜" + Unique(), code = NewDish(dish, 8m), phone = Phone();
            HttpClient c = Site.NewClient();
            string no = RegisterOrder(c, phone, "孙七", "", "8.00", new object[] { code, dish, "8.00", "1" }).Substring(3);

            // The parameter is act CX, then the order number, '$' and the reason, then page 1.
            Assert.StartsWith("1|撤单成功！", Callback(c, WMListOf(phone), "CX|" + no + "$顾客取消|1"));
            Assert.Equal("顾客取消", Site.Scalar("SELECT Cx_Reason FROM va_Orders_Canceled WHERE Order_No=@p0 AND Order_Biz_Status='9'", no));
            // The row has moved: gone from va_Orders, present in va_Orders_Canceled with status
            // '9'.
            Assert.Null(Site.Scalar("SELECT Order_No FROM va_Orders WHERE Order_No=@p0", no));
            // Cancelling the same number a second time is answered with a failure.
            Assert.StartsWith("0|撤单失败", Callback(c, WMListOf(phone), "CX|" + no + "$顾客取消|1"));
            // Two comma-separated numbers are refused, even when they are the same order twice.
            Assert.Equal("0|每次只能选中一项进行处理！", Callback(c, WMListOf(phone), "CX|" + no + "," + no + "$顾客取消|1"));
        }

        [Fact]
        public void Settle_ChargesTheOrderOnce_WithThePayTypeChosen()
        {
            string dish = "米饭" + Unique(), code = NewDish(dish, 2m), phone = Phone();
            HttpClient c = Site.NewClient();
            // 2.00 × 3 = 6.00.
            string no = RegisterOrder(c, phone, "周八", "", "6.00", new object[] { code, dish, "2.00", "3" }).Substring(3);

            // the same order twice in the selection is charged once
            Assert.Equal("操作完毕！共选中 1 个订单，结账成功 1 个，失败 0 个！", Callback(c, WMListOf(phone), "Settle|" + no + "," + no + "$5:现金|1"));
            // The settled order is read from va_Orders_CheckedOut with status '8'.
            Assert.Equal("8", Site.Scalar("SELECT Order_Biz_Status FROM va_Orders_CheckedOut WHERE Order_No=@p0", no));
            // The payment of 6 is stored under pay type '5', the code before the colon in "5:现金".
            Assert.Equal(6m, Convert.ToDecimal(Site.Scalar("SELECT p.PayAmount FROM va_Charge_Master m INNER JOIN va_Charge_Payments p ON p.MasterID=m.Charge_ID WHERE m.Order_No=@p0 AND p.PayType_Code='5'", no)));
            // The same phone search with type=2 instead of WMListOf's type=1 lists the settled
            // order's dish.
            Assert.Contains("<td>" + dish + "</td>", Callback(c, WMList + "?issearch=1&type=2&searchfield=1&searchtype=2&keywords=" + phone, "CompletePageTo||1"));
        }

        [Fact]
        public void StatusChoice_SearchesByThatStatus()
        {
            string dish = "青菜" + Unique(), code = NewDish(dish, 9m), phone = Phone();
            HttpClient c = Site.NewClient();
            RegisterOrder(c, phone, "吴九", "", "9.00", new object[] { code, dish, "9.00", "1" });
            // A fresh GET supplies the hidden fields the postback sends back.
            var f = HiddenFields(Site.Get(c, WMList).Content.ReadAsStringAsync().Result);
            // __EVENTTARGET names the status dropdown, imitating a change of that dropdown. The
            // remaining fields are the rest of the search form.
            f.AddRange(new[] { "__EVENTTARGET", "ddlOrderBizStatus", "ddlOrderBizStatus", "9", "rbnOrderType", "1", "ddlSearchField", "1",
                "txtKeyWords", phone, "ddlDateRule", "", "txtBeginDate", "", "txtEndDate", "", "ddlCXReason", "顾客取消", "ddlPayTypes", "5" });
            // The post goes through the client directly rather than Site.Post, so the response and
            // the URL it ended on can be read.
            var body = new FormUrlEncodedContent(Pairs(f));

            // The handler follows redirects by default, so this is the URL of the final page: the
            // search URL the list built.
            Uri searched = c.PostAsync(WMList, body).Result.RequestMessage.RequestUri;

            Assert.Contains("bizstatus=9", searched.Query);
            // PathAndQuery begins with "/modules/", the base path, so cutting it gives a path
            // relative to the base address again. No order of this phone has status 9.
            Assert.Contains("没有找到符合查询条件的记录", Callback(c, searched.PathAndQuery.Substring("/modules/".Length), "CompletePageTo||1"));
            // The same search with status 1 finds the order registered above.
            Assert.Contains(dish, Callback(c, searched.PathAndQuery.Substring("/modules/".Length).Replace("bizstatus=9", "bizstatus=1"), "CompletePageTo||1"));
        }

        private static List<KeyValuePair<string, string>> Pairs(List<string> f)
        {
            var p = new List<KeyValuePair<string, string>>();
            // Pairs up the flat name, value list; an odd trailing name is dropped.
            for (int i = 0; i + 1 < f.Count; i += 2) { p.Add(new KeyValuePair<string, string>(f[i], f[i + 1])); }
            return p;
        }

        /// <summary>A reservation as the booking pages store it; returns its RID.</summary>
        private static int NewAppointment(string name, DateTime date, string timespan)
        {
            // Only the name, date, timespan and order time vary. The date is stored without its
            // time part, and status '1' is the value the searches filter on.
            Site.Scalar("INSERT INTO va_Appointments (Shop_Code, Shop_Name, Table_No, Customer_Name, MobileNo, Customer_Quantity, Appointment_Date, "
                + "Appointment_Timespan, Order_Date, OrderMan_Code, OrderMan_Name, OrderMan_Type, Remark, Status) "
                + "VALUES ('001', N'总店', 'A1', @p0, '13700000000', 4, @p1, @p2, @p3, '0000', N'系统管理员', '1', N'', '1')",
                name, date.Date, timespan, DateTime.Now);
            // Read back by name and timespan; each test uses distinct timespans under its one
            // unique name, so this picks one row.
            return Convert.ToInt32(Site.Scalar("SELECT RID FROM va_Appointments WHERE Customer_Name=@p0 AND Appointment_Timespan=@p1", name, timespan));
        }

        [Fact]
        public void Reservations_SearchByStatusDateAndTimespan()
        {
            string name = "预订" + Unique();
            // Two bookings under one name: today in timespan 2, and two days later in timespan 3.
            NewAppointment(name, DateTime.Today, "2");
            NewAppointment(name, DateTime.Today.AddDays(2), "3");
            string q = ApptList + "?issearch=1&status=1&searchfield=2&searchtype=1&keywords=" + Uri.EscapeDataString(name);
            HttpClient c = Site.NewClient();

            // The name keyword with status 1 matches both bookings.
            Assert.Contains("共2条记录", Callback(c, q, "CompletePageTo||1"));
            // Adding timespan=3 keeps only the later booking.
            Assert.Contains("共1条记录", Callback(c, q + "&timespan=3", "CompletePageTo||1"));
            string day = DateTime.Today.ToString("yyyy-MM-dd");
            string today = Callback(c, q + "&abegindate=" + day + "&aenddate=" + day, "CompletePageTo||1");
            // A date range of today alone keeps only the first booking.
            Assert.Contains("共1条记录", today);
            // Its timespan '2' is shown as this label in the row.
            Assert.Contains("<td>中午</td>", today);
            // Neither booking has status 2, so the same search with status=2 finds nothing.
            Assert.Contains("没有找到符合查询条件的记录", Callback(c, q.Replace("status=1", "status=2"), "CompletePageTo||1"));
        }

        [Fact]
        public void Reservations_CancelOnce_AndTheTodayListDropsIt()
        {
            string name = "撤订" + Unique();
            // Booked for today, so the today list shows it.
            int rid = NewAppointment(name, DateTime.Today, "1");
            HttpClient c = Site.NewClient();
            // pagesize=1000 keeps this booking on the first page among any others for today.
            Assert.Contains(name, Callback(c, "bridedor/mainbiz/appointment_today_list.aspx?pagesize=1000", "CompletePageTo||1"));

            Assert.StartsWith("1|撤销成功！", Callback(c, ApptList, "CX|" + rid + "$顾客取消|1"));
            // Cancelling sets status '2' and stores the reason.
            Assert.Equal("2", Site.Scalar("SELECT Status FROM va_Appointments WHERE RID=@p0 AND Cx_Reason=N'顾客取消'", rid));
            // The second cancel is sent through the today list page and is refused because the
            // booking is already cancelled.
            Assert.Equal("0|撤销失败：该单已经撤销过，不能再次撤销！", Callback(c, "bridedor/mainbiz/appointment_today_list.aspx", "CX|" + rid + "$顾客取消|1"));
            // Once cancelled, the booking drops out of the today list.
            Assert.DoesNotContain(name, Callback(c, "bridedor/mainbiz/appointment_today_list.aspx?pagesize=1000", "CompletePageTo||1"));
        }
    }
}
