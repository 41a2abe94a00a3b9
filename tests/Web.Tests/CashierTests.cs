/*
 * Drives the cashier, cashier-record and statistics pages of the running site over HTTP through
 * Site, then reads the database back with Site.Scalar to check what each page wrote. Item and
 * ChargeForm build the flat name/value list that a cashier page posts. Charge sends that list with
 * a query string, and BizNo checks the "ok|S…" answer and cuts it down to the bill number. Bill,
 * Row and Count then use that bill number to look up the rows the page wrote. AddTableOrder and
 * AddMember seed the rows that the ordering and wallet pages would leave, keyed by the
 * per-instance suffix t so that codes from different tests and runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using PRINENOR.Utils;
using Xunit;

namespace Web.Tests
{
    /// <summary>W18 cashier, W19 cashier records, W20 shift and day statistics.</summary>
    public class CashierTests
    {
        /// <summary>
        /// Path prefix, relative to the site, that every cashier, records and statistics page here
        /// shares; Charge and the tests append the page name to it.
        /// </summary>
        private const string Consume = "bridedor/consume/";
        /// <summary>
        /// Six hex characters from a fresh GUID. xUnit builds a new instance for each test, so
        /// every table, order, item and member code a test inserts gets its own suffix and unique
        /// keys.
        /// </summary>
        private readonly string t = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>An item row of a cashier page: type, category, code, name, unit, price, quantity, final price.</summary>
        private static string[] Item(string type, string code, string name, decimal price, decimal quantity, decimal finalPrice)
        {
            // ChargeForm reads this array by position: index 5 is the price, 6 the quantity and 7
            // the final price. The category and unit are fixed. For example,
            // Item("1","K…","…",28,2,28) posts price "28", quantity "2" and final price "28".
            return new[] { type, "0201", code, name, "份", price.ToString(), quantity.ToString(), finalPrice.ToString() };
        }

        /// <summary>The fields a cashier page posts (as pages.js sums them): the items, a walk-in or a member, one pay type.</summary>
        private static string[] ChargeForm(string payType, decimal paid, string[] member, params string[][] items)
        {
            // rblSettleType is "1" when a member array is passed and "2" for a walk-in.
            // hfTotalAmount is the sum of price × quantity and hfTotalCharges the sum of final
            // price × quantity. For example, items (10,3,9) and (2,3,2) give 30+6 = 36 and 27+6 =
            // 33, which become the costs 36, charges 33 and discount 3 checked in the by-order
            // test. The paid amount goes into hfPayAmount as given.
            var f = new List<string> { "rblSettleType", member == null ? "2" : "1", "ddlPayTypes", payType, "hfPayAmount", paid.ToString(),
                "hfTotalAmount", items.Sum(i => decimal.Parse(i[5]) * decimal.Parse(i[6])).ToString(),
                "hfTotalCharges", items.Sum(i => decimal.Parse(i[7]) * decimal.Parse(i[6])).ToString(), "txtRemark", "", "hfStrategyCode", "", "hfVoucherNo", "" };
            // The four member fields are always posted, empty for a walk-in. A member array must
            // be in the order name, ID, card, mobile, which is the order AddMember returns.
            string[] names = { "hfMemberName", "hfMemberID", "hfCardNo", "hfMobileNo" };
            for (int i = 0; i < names.Length; i++) { f.Add(names[i]); f.Add(member == null ? "" : member[i]); }
            // Each item repeats the same twelve field names in the same order. hfAmount is price ×
            // quantity, not final price × quantity, so a discounted line still posts its full
            // amount.
            foreach (var i in items)
            {
                f.AddRange(new[] { "hfItemType", i[0], "hfItemCategory", i[1], "hfItemCode", i[2], "hfItemName", i[3], "hfUnit", i[4], "hfPrice", i[5],
                    "txtQuantity", i[6], "txtFinalPrice", i[7], "hfAmount", (decimal.Parse(i[5]) * decimal.Parse(i[6])).ToString(),
                    "txtWaiterName", "", "hfWaiterCode", "", "hfDonate", "0" });
            }
            // The result alternates name and value. Callers that add fields (OrderForm, the debt
            // test) turn it into a list first, and the totals test overwrites the value that
            // follows a given name.
            return f.ToArray();
        }

        /// <summary>
        /// Each call uses a fresh client. The query always carries act=add plus the caller's sk
        /// (received), zl (change) and invoicegived values, and the page's answer text is returned
        /// unparsed.
        /// </summary>
        private static string Charge(string page, string query, IEnumerable<string> fields)
        {
            return Site.Post(Site.NewClient(), Consume + page + "?act=add&" + query, fields.ToArray());
        }

        /// <summary>A dine-in order on an occupied table of its own (as the ordering pages leave it), two lines.</summary>
        private string AddTableOrder()
        {
            // One batch inserts a busy table (Table_Biz_Status '2') that points at the order, an
            // order with sequence 0099 and costs 36, and two item lines: 3 × 10 = 30 and 3 × 2 =
            // 6. @p0..@p3 bind in turn to the table, order, first item and second item codes.
            // These are the same codes OrderForm posts, so settling by order matches these lines.
            Site.Scalar("INSERT INTO va_Tables(Table_No,Table_Name,Table_Status,Table_Biz_Status,Order_No,Zone_Code,Seating_Quantity,Table_Type,Shop_Code) VALUES (@p0,@p0,'1','2',@p1,'',4,'1','001');"
                + " INSERT INTO va_Orders(Order_No,Order_SequenceNo,Shop_Code,Shop_Name,Order_Type,Table_No,Sub_Table_Nos,Customer_Type,Customer_Quantity,Order_Costs,Appointment_DateTime,Order_Date,OrderMan_Code,OrderMan_Name,OrderMan_Type,Order_Status,Order_Biz_Status)"
                + " VALUES (@p1,'0099','001',N'总店','1',@p0,'','2',3,36,'1900-01-01',GETDATE(),'0000',N'系统管理员','1','1','2');"
                + " INSERT INTO va_Order_Items(Order_No,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Donate_Flag,Biz_Status,Post_Date) VALUES"
                + " (@p1,'1','0201',@p2,N'酸菜鱼',N'份',10,3,30,'0','1',GETDATE()), (@p1,'1','0201',@p3,N'茶位',N'位',2,3,6,'0','1',GETDATE())",
                "T" + t, "O" + t, "F" + t, "W" + t);
            // Only the order number is returned; tests rebuild the table number as "T" + t
            // themselves.
            return "O" + t;
        }

        /// <summary>
        /// Posts the seeded order's two lines with final prices 9 and 2, so charges are 27 + 6 = 33
        /// against costs 36. hfKey carries the order number, which tells the by-order page which
        /// order to settle.
        /// </summary>
        private string[] OrderForm(string payType, decimal paid)
        {
            var f = ChargeForm(payType, paid, null, Item("1", "F" + t, "酸菜鱼", 10, 3, 9), Item("1", "W" + t, "茶位", 2, 3, 2)).ToList();
            f.AddRange(new[] { "hfKey", "O" + t });
            return f.ToArray();
        }

        /// <summary>A member with a wallet balance whose verification code matches (as a wallet movement leaves it).</summary>
        private string[] AddMember(decimal balance)
        {
            // The verification code is the uppercase hex MD5 of the member ID, "|B|", the balance
            // with two decimals and a fixed key. For a balance of 100 the middle part is "100.00".
            // A zero balance stores NULL instead of a code. The wallet test shows that a balance
            // changed without updating this code is refused.
            string id = "M" + t, key = id + "|B|" + balance.ToString("F2") + "|<MEMBER_ACCOUNT_VERIFICATION_KEY>";
            string code = balance == 0 ? null : string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key)).Select(b => b.ToString("X2")));
            // The member gets level "L" + t, which the sale-strategy test uses as its level limit,
            // and card "C" + t. @p5 becomes DBNull when there is no code, because a bare null
            // cannot be bound.
            Site.Scalar("INSERT INTO va_Member_BasicInfo(MemberID,Member_Name,MobileNo,CardNo,Level_Code,Account_Balance,Account_Points,AccountBalance_Verification_Code,Status,Shop_Code,Shop_Name)"
                + " VALUES (@p0,@p1,'13900000009',@p2,@p3,@p4,0,@p5,'1','001',N'总店')", id, "会员" + t, "C" + t, "L" + t, balance, (object)code ?? DBNull.Value);
            // Returned in ChargeForm's member-field order (name, ID, card, mobile), so it can be
            // passed straight in as the member.
            return new[] { "会员" + t, id, "C" + t, "13900000009" };
        }

        /// <summary>The columns (comma separated) of the one row the query after them finds, joined by '|'.</summary>
        private static string Row(string columns, string fromWhere, params object[] values)
        {
            // Runs one scalar query per column, each with the same FROM/WHERE and parameters, and
            // joins the results with '|'. Every column must therefore come from the same single
            // row. Null or DBNull turns into "", and decimals print at their stored scale, e.g.
            // "36.00".
            return string.Join("|", columns.Split(',').Select(c => Convert.ToString(Site.Scalar("SELECT " + c + " " + fromWhere, values))));
        }

        private static object Bill(string column, string bizNo)
        {
            // Reads one column of the charge master row whose BizNo matches; callers convert the
            // object themselves.
            return Site.Scalar("SELECT " + column + " FROM va_Charge_Master WHERE BizNo=@p0", bizNo);
        }

        private static int Count(string sql, params object[] values)
        {
            // Converts the first column of the first row to int. Tests use it for COUNT(*) and
            // also to read a Charge_ID.
            return Convert.ToInt32(Site.Scalar(sql, values));
        }

        private static string BizNo(string answer)
        {
            // A successful charge answers "ok|" plus a bill number that starts with "S".
            // Substring(3) drops the "ok|". The reversal test relies on that leading S when it
            // builds the reversal number.
            Assert.StartsWith("ok|S", answer);
            return answer.Substring(3);
        }

        // ---- W18 cashier ----

        [Fact]
        public void ChargeByOrderSettlesTheTableOrder()
        {
            string orderNo = AddTableOrder();
            // Opening the page for the seeded order must show the table number and sequence 0099
            // in its heading, and carry the first item's code in a value attribute.
            string page = Site.Get(Site.NewClient(), Consume + "charge_by_order_v2.aspx?orderno=" + orderNo).Content.ReadAsStringAsync().Result;
            Assert.Contains("结账收银（台号：T" + t + "，序号：0099）", page);
            Assert.Contains("value=\"F" + t + "\"", page);

            // The fish at 9 instead of 10, paid by WeChat; 50 received, 17 change, invoice given.
            string bizNo = BizNo(Charge("charge_by_order_v2.aspx", "sk=50&zl=17&invoicegived=1", OrderForm("9", 33)));
            // Charge_ID, found by bill number, is the key that the item and payment rows hang
            // from.
            int id = Convert.ToInt32(Bill("Charge_ID", bizNo));
            // Discount 3.00 = costs 36 − charges 33. SK_Amount and ZL_Amount come from sk=50 and
            // zl=17 in the query, invoicegived=1 sets Invoice_Gived, and the table and order are
            // copied onto the bill.
            Assert.Equal("36.00|33.00|3.00|33.00|50.00|17.00|1|T" + t + "|" + orderNo + "|微信",
                Row("Costs,Charges,Discounts,PayAmount,SK_Amount,ZL_Amount,Invoice_Gived,Table_No,Order_No,PayType_Desc", "FROM va_Charge_Master WHERE Charge_ID=@p0", id));
            // Both posted lines become bill item rows under this master.
            Assert.Equal(2, Count("SELECT COUNT(*) FROM va_Charge_Items WHERE MasterID=@p0", id));
            // A single payment row for pay type 9 carries the whole 33.
            Assert.Equal(33m, Convert.ToDecimal(Site.Scalar("SELECT PayAmount FROM va_Charge_Payments WHERE MasterID=@p0 AND PayType_Code='9'", id)));

            // The order is checked out with the bill and the table is free again.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM va_Orders WHERE Order_No=@p0", orderNo));
            // Count is used here to read the linked Charge_ID, not a row count. The checked-out
            // copy has status '8' and points at the new bill.
            Assert.Equal(id, Count("SELECT Charge_ID FROM va_Orders_CheckedOut WHERE Order_No=@p0 AND Order_Biz_Status='8'", orderNo));
            // AddTableOrder left the table at '2'; settling sets it back to '1'.
            Assert.Equal("1", Site.Scalar("SELECT Table_Biz_Status FROM va_Tables WHERE Table_No=@p0", "T" + t));

            // Settling it again: the order is gone.
            Assert.Equal("该订单不存在或已删除", Charge("charge_by_order_v2.aspx", "sk=0&zl=0", OrderForm("9", 33)));
        }

        [Fact]
        public void CounterSaleRecordsTheBill()
        {
            // The counter-sale page must offer pay type 9 among its options before anything is
            // posted.
            Assert.Contains("<option value=\"9\">微信</option>", Site.Get(Site.NewClient(), Consume + "charge_kc_v2.aspx").Content.ReadAsStringAsync().Result);
            // Two items for 78.50, paid 76.50: each item row keeps its price and quantity, the 2.00 off is a row of its own.
            string bizNo = BizNo(Charge("charge_kc_v2.aspx", "sk=80&zl=3.5&invoicegived=0", ChargeForm("5", 76.5m, null, Item("1", "K" + t, "宫保鸡丁", 28, 2, 28), Item("1", "Y" + t, "鱼香肉丝", 22.5m, 1, 22.5m))));
            // A walk-in counter sale stores customer type 2 and order type 2. Costs are 28 × 2 +
            // 22.5 = 78.50, while charges and pay amount follow the paid 76.50 (sk 80 − zl 3.5).
            Assert.Equal("2|2|78.50|76.50|76.50|现金|散客|0", Row("Customer_Type,Order_Type,Costs,Charges,PayAmount,PayType_Desc,Name,Invoice_Gived", "FROM va_Charge_Master WHERE BizNo=@p0", bizNo));
            // Joins item rows to their master by MasterID and picks one row by bill number and
            // item name; reused below with different names.
            string items = "FROM va_Charge_Items i INNER JOIN va_Charge_Master m ON m.Charge_ID=i.MasterID WHERE m.BizNo=@p0 AND i.Item_Name=@p1";
            Assert.Equal("28.00|2.00|56.00|56.00", Row("i.Price,i.Quantity,i.Costs,i.Charges", items, bizNo, "宫保鸡丁"));
            Assert.Equal("22.50|1.00|22.50|22.50", Row("i.Price,i.Quantity,i.Costs,i.Charges", items, bizNo, "鱼香肉丝"));
            // The 78.50 − 76.50 gap is not spread over the lines; it appears as a separate item
            // row with charges −2.00.
            Assert.Equal("-2.00", Row("i.Charges", items, bizNo, "整体优惠项目"));
        }

        [Fact]
        public void FreeChargeSellsAStockManagedItemWhileStockManagementIsOff()
        {
            // A product is always stock-managed; the shop's switch (CHARGEITEM_APPLY_STOCKMANAGE) is off in the seed.
            Site.Scalar("INSERT INTO va_ChargeItem_Dict(Item_Type,Item_Code,Item_Name,Unit,Price,Category_Code,Is_StockManage,Status,Shop_Code) VALUES ('2',@p0,@p1,N'瓶',10,'0201','1','1','001')", "P" + t, "啤酒" + t);
            // Item type "2" marks the product. No stock row was inserted for it, so it starts at
            // zero, and two units are sold at 10.
            string bizNo = BizNo(Charge("charge_free_v2.aspx", "sk=20&zl=0&invoicegived=0", ChargeForm("5", 20, null, Item("2", "P" + t, "啤酒" + t, 10, 2, 10))));

            // Sold without stock: the issue bill is written and linked, the stock goes below zero.
            Assert.Equal(-2m, Convert.ToDecimal(Site.Scalar("SELECT Stock_Count FROM va_ChargeItem_Stock WHERE Item_Code=@p0", "P" + t)));
            // Exactly one issue bill exists and is tied to the sale through va_Charge_VS_Stock by
            // bill number.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM va_Charge_VS_Stock v INNER JOIN va_ChargeItem_Out_Master o ON o.Bill_No=v.Bill_No WHERE v.BizNo=@p0", bizNo));
        }

        [Fact]
        public void QuickChargeForAWalkInAndAMember()
        {
            // The quick-charge page takes a free-customer checkbox and two totals, with no item
            // rows.
            string walkIn = BizNo(Site.Post(Site.NewClient(), Consume + "quickcharge.aspx?act=add", "ckbIsFreeCustomer", "on", "txtTotalAmount", "100", "txtChargeAmount", "90", "ddlPayTypes", "5", "txtRemark", "q" + t));
            // Quick charges store Charge_Biz_Type 4 and customer type 2, and the discount is 100 −
            // 90 = 10.00.
            Assert.Equal("4|2|100.00|90.00|10.00", Row("Charge_Biz_Type,Customer_Type,Costs,Charges,Discounts", "FROM va_Charge_Master WHERE BizNo=@p0", walkIn));

            // A member earns the points of the amount (1 point a yuan in the seed) and the consumption total.
            string[] m = AddMember(0);
            // The member is identified by the four hidden fields alone. BizNo only checks the ok
            // answer, so its result is discarded.
            BizNo(Site.Post(Site.NewClient(), Consume + "quickcharge.aspx?act=add", "hfMemberName", m[0], "hfMemberID", m[1], "hfCardNo", m[2], "hfMobileNo", m[3],
                "txtTotalAmount", "50", "txtChargeAmount", "50", "ddlPayTypes", "9"));
            // A 50 charge adds 50 points and 50.00 of total consumption to a member who started at
            // zero.
            Assert.Equal("50|50.00", Row("Account_Points,Total_Consume_Amount", "FROM va_Member_BasicInfo WHERE MemberID=@p0", m[1]));

            // More received than the total is refused.
            Assert.Equal("01|[优惠金额]该项必须为大于或等于0的数字!", Site.Post(Site.NewClient(), Consume + "quickcharge.aspx?act=add", "ckbIsFreeCustomer", "on", "txtTotalAmount", "50", "txtChargeAmount", "60", "ddlPayTypes", "5"));
        }

        [Fact]
        public void SaleStrategyForAMembersAmount()
        {
            // Only the member's ID and level matter here; a zero balance is enough.
            AddMember(0);
            // The strategy is limited to customer type '1' and the member's level, with a date
            // range that covers the run. It has two tiers: 5000 earns 500 and 10000 earns 1500.
            Site.Scalar("INSERT INTO va_Sale_Strategies(Strategy_Code,Strategy_Name,Biz_Type,Limit_Age_Range,Limit_Sex,Limit_Customer_Type,Limit_Member_Level,Begin_Date,End_Date,Status,Is_Donate_Amount,Shop_Code)"
                + " VALUES (@p0,@p1,'1','','','1',@p2,'2020-01-01','2099-12-31','1','1','001');"
                + " INSERT INTO va_SS_DonateAmount_Rules(Strategy_Code,Charges,Donate_Amount) VALUES (@p0,5000,500), (@p0,10000,1500)", "S" + t, "充送" + t, "L" + t);
            string url = "bridedor/charge/apply_charge_salestategy.aspx?memberID=M" + t + "&chargeAmount=";
            // Appends the amount to the strategy URL and returns the page body as text.
            Func<string, string> ask = amount => Site.Get(Site.NewClient(), url + amount).Content.ReadAsStringAsync().Result;

            // 12000 reaches the 10000 tier, so the higher bonus 1500.00 comes back as JSON with
            // the strategy's code and name.
            Assert.Equal("{\"strategyCode\":\"S" + t + "\",\"strategyName\":\"充送" + t + "\",\"donateAmount\":\"1500.00\"}", ask("12000"));
            // 4999 is below the lowest tier of 5000, so no strategy is named.
            Assert.DoesNotContain("S" + t, ask("4999"));
            // An amount that is not a number answers the plain text "error".
            Assert.Equal("error", ask("abc"));
            // The strategy is limited to the member's level: another member gets none.
            Assert.DoesNotContain("S" + t, Site.Get(Site.NewClient(), "bridedor/charge/apply_charge_salestategy.aspx?memberID=X" + t + "&chargeAmount=12000").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void UniqueBizNoAndMemberPlatformPassword()
        {
            string a = Site.Get(Site.NewClient(), Consume + "get_unique_bizno.aspx").Content.ReadAsStringAsync().Result;
            string b = Site.Get(Site.NewClient(), Consume + "get_unique_bizno.aspx").Content.ReadAsStringAsync().Result;
            Guid g;
            // Each call must return a parseable GUID, and the two calls must differ.
            Assert.True(Guid.TryParse(a, out g) && Guid.TryParse(b, out g) && a != b);

            // The answer is a cipher that SecurityHelper decrypts with DES into password, shop
            // code and time, joined by '|'.
            string cipher = Site.Get(Site.NewClient(), Consume + "get_memberplat_interface_pwd.aspx?pwd=pw" + t + "&shopcode=001").Content.ReadAsStringAsync().Result;
            string[] parts = SecurityHelper.Decrypt(cipher, CryptProvider.DES).Split('|');
            Assert.Equal("pw" + t, parts[0]);
            Assert.Equal("001", parts[1]);
            // The third part is the time of the request, so it must parse and lie within two
            // minutes of the test clock.
            Assert.True(Math.Abs((DateTime.Parse(parts[2]) - DateTime.Now).TotalMinutes) < 2);
        }

        // ---- W19 cashier records ----

        [Fact]
        public void ChargeRecordsSearchTotalAndExport()
        {
            // Pay type 8 with price 50 and final price 45 gives costs 50, discount 5 and charges
            // 45. The query omits invoicegived.
            string bizNo = BizNo(Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("8", 45, null, Item("1", "R" + t, "烤鸭" + t, 50, 1, 45))));
            // Searches the records list for this bill number; the same query string is reused for
            // the callback, the totals page and the export.
            string query = "charge_editlist_kc.aspx?issearch=1&searchfield=4&searchtype=2&keywords=" + bizNo;
            var client = Site.NewClient();
            // Asks for page 1 of the list through the page's client callback. One client keeps the
            // session across the three calls that follow.
            string list = PageForm.Callback(client, Consume + query, "PageTo||1");
            var row = PageForm.Rows(list).Single(r => r.Contains(bizNo));
            // The row ends with the bill number, an empty column, then costs, discount, charges,
            // pay amount, pay type, the two walk-in labels and the operator.
            Assert.EndsWith("|" + bizNo + "||50.00|5.00|45.00|45.00|支付宝|散客|散客|系统管理员|", row);
            Assert.Contains("共1条记录", list);
            // Narrowing the same search to invoiced bills drops this bill, which has no invoice
            // flag set.
            Assert.DoesNotContain(bizNo, PageForm.Callback(client, Consume + query + "&invoicegived=1", "PageTo||1"));
            // A plain GET of the search prints the totals line for the matched bills: 50 costs, 5
            // discount, 45 receivable and received.
            Assert.Contains("合计：消费 50.00 优惠 5.00 应收 45.00 实收 45.00", Site.Get(client, Consume + query).Content.ReadAsStringAsync().Result);

            // Posts back the export link on a fresh client; PageForm.Excel reads the returned
            // sheet, whose columns are named by their headers.
            var sheet = PageForm.Excel(PageForm.PostBack(Site.NewClient(), Consume + query, "lbnExportToExcel"));
            Assert.Equal(bizNo + "|45.00|支付宝|散客", string.Join("|", sheet.Rows[0]["收银单号"], sheet.Rows[0]["实收金额"], sheet.Rows[0]["付款方式"], sheet.Rows[0]["顾客类型"]));
            // The search matched only this bill, so the sheet holds one row.
            Assert.Equal(1, sheet.Rows.Count);
        }

        [Fact]
        public void ChargeViewShowsTheBillAndSetsTheInvoiceFlag()
        {
            // Pay type 9, 15 × 2 = 30, with no invoice given.
            string bizNo = BizNo(Charge("charge_kc_v2.aspx", "sk=30&zl=0&invoicegived=0", ChargeForm("9", 30, null, Item("1", "V" + t, "面条" + t, 15, 2, 15))));
            int id = Convert.ToInt32(Bill("Charge_ID", bizNo));
            var client = Site.NewClient();
            // The view page is addressed by Charge_ID, not by bill number.
            string view = Site.Get(client, Consume + "charge_view.aspx?chargeid=" + id).Content.ReadAsStringAsync().Result;
            Assert.Contains("单号 " + bizNo, view);
            Assert.Contains("面条" + t, view);
            Assert.Contains("<tr><td>微信</td><td>30.00</td>", view);
            // invoicegived=0 at charge time shows as not yet invoiced.
            Assert.Contains("发票 未开", view);

            // The flag post carries the charge ID both in the query and in hfChargeID and answers
            // "ok".
            Assert.Equal("ok", Site.Post(client, Consume + "charge_view.aspx?act=setinvoicegivedflag&invoicegivedflag=1&chargeid=" + id, "hfChargeID", id.ToString()));
            Assert.Equal("1", Bill("Invoice_Gived", bizNo));
            Assert.Contains("发票 已开", Site.Get(client, Consume + "charge_view.aspx?chargeid=" + id).Content.ReadAsStringAsync().Result);
            // An ID with no bill answers the not-found message instead of a page.
            Assert.Equal("该记录不存在或已删除！", Site.Get(client, Consume + "charge_view.aspx?chargeid=999999").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ChargeCxReversesByBillNumberWithAReason()
        {
            // A cash bill of 12 × 2 = 24 to reverse.
            string bizNo = BizNo(Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("5", 24, null, Item("1", "X" + t, "饺子" + t, 12, 2, 12))));
            string id = Bill("Charge_ID", bizNo).ToString();
            var client = Site.NewClient();
            // checkbizno echoes the bill number while the bill can still be reversed; after
            // reversal it answers "".
            Assert.Equal(bizNo, Site.Get(client, Consume + "charge_cx.aspx?act=checkbizno&bizno=" + bizNo).Content.ReadAsStringAsync().Result);
            Assert.Contains("饺子" + t, Site.Get(client, Consume + "charge_cx.aspx?bizno=" + bizNo).Content.ReadAsStringAsync().Result);

            // The reversal takes the charge ID and a reason text.
            Assert.Equal("ok", Site.Post(client, Consume + "charge_cx.aspx?act=cxbill", "hfChargeID", id, "hfReasonContent", "顾客退单"));
            // The reversal's number is the original's with the leading "S" replaced by "T"; BizNo
            // has already checked that the "S" is there.
            string cxNo = "T" + bizNo.Substring(1);
            // The original bill moves to status 2 and records the reversal's number.
            Assert.Equal("2|" + cxNo, Row("Bill_Status,CX_BizNo", "FROM va_Charge_Master WHERE Charge_ID=@p0", id));
            // The reversal is bill type 2, status 1, with the negated pay amount, the reason as
            // its remark and a link back to the original.
            Assert.Equal("2|1|-24.00|顾客退单|" + bizNo, Row("Bill_Type,Bill_Status,PayAmount,Remark,BCX_BizNo", "FROM va_Charge_Master WHERE BizNo=@p0", cxNo));
            // The reversal's item line carries the negated quantity, −2.
            Assert.Equal(-2m, Convert.ToDecimal(Site.Scalar("SELECT i.Quantity FROM va_Charge_Items i INNER JOIN va_Charge_Master m ON m.Charge_ID=i.MasterID WHERE m.BizNo=@p0", cxNo)));

            // A reversed bill is no longer offered, and reversing it again is refused.
            Assert.Equal("", Site.Get(client, Consume + "charge_cx.aspx?act=checkbizno&bizno=" + bizNo).Content.ReadAsStringAsync().Result);
            Assert.Equal("该单已经撤销过，不能再次撤销！", Site.Post(client, Consume + "charge_cx.aspx?act=cxbill", "hfChargeID", id, "hfReasonContent", "x"));
            // The reversal bill itself cannot be reversed either; its own Charge_ID is looked up
            // by the T number.
            Assert.Equal("该单为撤单记录，不能撤销！", Site.Post(client, Consume + "charge_cx.aspx?act=cxbill", "hfChargeID", Bill("Charge_ID", cxNo).ToString(), "hfReasonContent", "x"));
        }

        [Fact]
        public void ReversingATableBillFromTheListReopensTheOrder()
        {
            string orderNo = AddTableOrder();
            // Settles the seeded table order in cash, 33.
            string bizNo = BizNo(Charge("charge_by_order_v2.aspx", "sk=0&zl=0", OrderForm("5", 33)));
            string id = Bill("Charge_ID", bizNo).ToString();

            // The list's reversal callback packs "CX|", the charge ID, "$", the reason and "|1"
            // into one parameter.
            string answer = PageForm.Callback(Site.NewClient(), Consume + "charge_editlist_kc.aspx", "CX|" + id + "$收银错误|1");
            Assert.Contains("撤单成功！", answer);
            // From this list the reversal's remark gets a reason label in front of the reason
            // text.
            Assert.Equal("撤单原因：收银错误", Bill("Remark", "T" + bizNo.Substring(1)));
            // The order is back in va_Orders with status 5, and its table is busy ('2') and points
            // at it again.
            Assert.Equal("5|2|" + orderNo, Row("o.Order_Biz_Status,t.Table_Biz_Status,t.Order_No", "FROM va_Orders o INNER JOIN va_Tables t ON t.Table_No=o.Table_No WHERE o.Order_No=@p0", orderNo));
            // The checked-out copy is removed once the order is back in va_Orders.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM va_Orders_CheckedOut WHERE Order_No=@p0", orderNo));
        }

        // ---- W20 shift and day statistics ----

        [Theory]
        [InlineData("get-dayaccount-statdata.aspx")]
        [InlineData("getstatdata.aspx?shopcode=001&begindate=2024-01-01&enddate=2024-12-31")]
        public void StatisticsRefuseAtTheLowestSoftLevel(string page)
        {
            // Both statistics pages refuse at the lowest software level with HTTP 500 and an
            // upgrade message in the body.
            var response = Site.Get(Site.NewClient(), Consume + page);
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.Contains("免费版软件不支持该功能，请升级到更高级别的版本！", response.Content.ReadAsStringAsync().Result);
        }

        // ---- rules the cashier rests on ----

        [Fact]
        public void MemberWalletPaysWhileItsBalanceLastsAndAReversalPaysItBack()
        {
            // Balance 100 with a matching verification code; pay type "1" spends the wallet.
            string[] m = AddMember(100);
            string bizNo = BizNo(Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("1", 40, m, Item("1", "Y" + t, "火锅" + t, 40, 1, 40))));
            // 100 − 40 leaves 60.00, and the 40 spent earns 40 points.
            Assert.Equal("60.00|40", Row("Account_Balance,Account_Points", "FROM va_Member_BasicInfo WHERE MemberID=@p0", m[1]));
            // The wallet ledger records the spend as −40.
            Assert.Equal(-40m, Convert.ToDecimal(Site.Scalar("SELECT This_Amount FROM va_Member_AccountBook WHERE MemberID=@p0", m[1])));

            // 80 is more than the 60 left, so the charge is refused with the balance in the
            // message.
            Assert.Equal("会员账户余额（60.00）不足！", Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("1", 80, m, Item("1", "Y" + t, "火锅" + t, 80, 1, 80))));
            // An empty card number is refused as a required field with code 01.
            Assert.Equal("01|[会员卡号]该项不能为空!", Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("1", 40, new[] { m[0], m[1], "", m[3] }, Item("1", "Y" + t, "火锅" + t, 40, 1, 40))));

            string id = Bill("Charge_ID", bizNo).ToString();
            // Reversing the wallet bill gives the 40 back and removes the points: 100.00 and 0.
            Assert.Equal("ok", Site.Post(Site.NewClient(), Consume + "charge_cx.aspx?act=cxbill", "hfChargeID", id, "hfReasonContent", "r"));
            Assert.Equal("100.00|0", Row("Account_Balance,Account_Points", "FROM va_Member_BasicInfo WHERE MemberID=@p0", m[1]));

            // A balance changed behind the ledger's back (its code no longer matches) is not spent.
            Site.Scalar("UPDATE va_Member_BasicInfo SET Account_Balance=500 WHERE MemberID=@p0", m[1]);
            // The balance is now 500 but the stored code was made for 100, so wallet payment is
            // refused.
            Assert.Equal("该会员账户余额异常，暂时不能使用账户余额进行消费！", Charge("charge_free_v2.aspx", "sk=0&zl=0", ChargeForm("1", 40, m, Item("1", "Y" + t, "火锅" + t, 40, 1, 40))));
        }

        [Fact]
        public void DebtNeedsANameAndAPhoneAndIsRecorded()
        {
            // Pay type "4" is debt on account; without the debtor fields the charge is refused.
            var form = ChargeForm("4", 60, null, Item("1", "D" + t, "包席" + t, 60, 1, 60)).ToList();
            Assert.Equal("当支付方式为“欠费记账”时，必须填写“姓名”和“手机号”！", Charge("charge_free_v2.aspx", "sk=0&zl=0", form));

            // Adding the debtor's name and mobile to the same list lets the second post go
            // through.
            form.AddRange(new[] { "txtDebtCustomerName", "欠" + t, "txtDebtMobileNo", "13700000000" });
            string bizNo = BizNo(Charge("charge_free_v2.aspx", "sk=0&zl=0", form));
            // The debt row is keyed by the bill number and name and holds the full 60.
            Assert.Equal(60m, Convert.ToDecimal(Site.Scalar("SELECT Consume_Amount FROM va_Customer_Debts WHERE Consume_BizNo=@p0 AND Customer_Name=@p1", bizNo, "欠" + t)));
        }

        [Fact]
        public void TotalsThatDisagreeWithTheItemsAreRefused()
        {
            var form = ChargeForm("5", 20, null, Item("1", "E" + t, "汤" + t, 10, 2, 10));
            // hfTotalCharges is changed to 21 while the item line still gives 10 × 2 = 20.
            form[Array.IndexOf(form, "hfTotalCharges") + 1] = "21";
            // The page compares its own sum with the posted one and refuses any difference with
            // the totals-mismatch message.
            Assert.Equal("服务前端计算的总金额与客户端计算的总金额不相等，暂时不能结算！这可能是由于四舍五入的误差导致的！", Charge("charge_free_v2.aspx", "sk=0&zl=0", form));
            // Nothing is written for the refused charge.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM va_Charge_Items WHERE Item_Code=@p0", "E" + t));
        }

        [Fact]
        public void ShortStockIsRefusedOnlyWhileTheShopManagesStock()
        {
            // A stock-managed product at 8 with no stock row, so its stock counts as zero.
            Site.Scalar("INSERT INTO va_ChargeItem_Dict(Item_Type,Item_Code,Item_Name,Unit,Price,Category_Code,Is_StockManage,Status,Shop_Code) VALUES ('2',@p0,@p1,N'瓶',8,'0201','1','1','001')", "Q" + t, "可乐" + t);
            var form = ChargeForm("5", 24, null, Item("2", "Q" + t, "可乐" + t, 8, 3, 8));
            string answer;
            // Switches the shop's stock management on. The finally block sets it back to '0' even
            // if the post throws, so tests that expect the seed value still see it.
            Site.Scalar("UPDATE va_System_Params SET ConfigValue='1' WHERE ConfigKey='CHARGEITEM_APPLY_STOCKMANAGE'");
            try
            {
                answer = Charge("charge_free_v2.aspx", "sk=0&zl=0", form);
            }
            finally
            {
                Site.Scalar("UPDATE va_System_Params SET ConfigValue='0' WHERE ConfigKey='CHARGEITEM_APPLY_STOCKMANAGE'");
            }
            // Three are needed and none are in stock, so the message shows 0.00 held and 3.00
            // wanted.
            Assert.Equal("[可乐" + t + "]库存不足（现有库存：0.00，需出库：3.00）！", answer);
            // The refused sale leaves no item rows.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM va_Charge_Items WHERE Item_Code=@p0", "Q" + t));
        }
    }
}
