/*
 * Exercises the member list, the point card sale pages, the point card rank report and the welcome
 * dashboard through the running site. Each test seeds its rows straight into the database with
 * Site.Scalar and tags codes and names with the random suffix t, so searches and assertions pick
 * out only that test's rows. List calls go through PageForm.Callback, which first opens the page
 * for its hidden fields and then posts the callback argument. The dashboard test snapshots the
 * figures before and after its own activity and compares the differences, so other rows in the
 * database do not disturb it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Web.Tests
{
    /// <summary>W21 members, W22 point cards, W2 dashboard figures.</summary>
    public class MemberTests
    {
        /// <summary>
        /// Six hex characters from a new GUID; xUnit builds a fresh instance for each test, so
        /// every test gets its own suffix.
        /// </summary>
        private readonly string t = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>A level and three members (no page in scope registers members; they come from the member platform).</summary>
        private void AddMembers()
        {
            // Parameters @p0..@p7 bind in order to the trailing arguments. A has no level, 100.50
            // and status 1; B has level L, 250.00, 300 points and joins 2024-02-10; C has level L,
            // a balance of 0, status 2 and a birthday of 25 December.
            Site.Scalar("INSERT INTO va_Member_Level_Dict(Level_Code,Level_Name,Level_Value,Is_Default,Status) VALUES (@p0,@p1,9,'0','1');"
                + " INSERT INTO va_Member_BasicInfo(MemberID,Member_Name,MobileNo,CardNo,Level_Code,Account_Balance,Account_Points,Create_Date,Shop_Code,Status,BirthDate) VALUES"
                + " (@p2,@p5,'13900000001','C1',NULL,100.50,10,'2024-01-05','001','1','1990-03-04'),"
                + " (@p3,@p6,'13900000002','C2',@p0,250.00,300,'2024-02-10','001','1','1985-07-08'),"
                + " (@p4,@p7,'13900000003','C3',@p0,0,0,'2024-03-15','001','2','1992-12-25')",
                "L" + t, "金卡" + t, "A" + t, "B" + t, "C" + t, "张三" + t, "李四" + t, "王五" + t);
        }

        /// <summary>
        /// The default argument has the form act|arg|page and asks the callback for page 1 of the
        /// search given by issearch=1 plus the query.
        /// </summary>
        private static string MemberList(string query, string argument = "CompletePageTo||1")
        {
            return PageForm.Callback(Site.NewClient(), "bridedor/member/member_editlist.aspx?issearch=1" + query, argument);
        }

        private string Named()
        {
            // Keyword search on the suffix with searchfield 3; the first test shows that this
            // matches all three seeded members and nothing else.
            return "&searchfield=3&keywords=" + HttpUtility.UrlEncode(t);
        }

        [Fact]
        public void MemberListSearchesAndTotalsTheBalance()
        {
            AddMembers();
            string all = MemberList(Named());
            // The total is 100.50 + 250.00 + 0 = 350.50 over every listed row, including C, which
            // has status 2 and shows as 冻结.
            Assert.Contains("余额合计：350.50", all);
            Assert.Contains("<td>冻结</td>", all);
            Assert.Contains("共3条记录", all);

            // Level, status, balance >= 100, points > 50 and joined in February: only B.
            string one = MemberList(Named() + "&status=1&level=L" + t + "&accopr=%3E%24&accbalance=100&pointopr=%3E&points=50&begindate=2024-02-01&enddate=2024-02-10");
            // B's join date of 2024-02-10 is also the end date, so a match shows that the end date
            // is inclusive; A drops out on level and C on status.
            Assert.Contains("<td>B" + t + "</td>", one);
            Assert.Contains("余额合计：250.00", one);
            Assert.Contains("共1条记录", one);

            // Balance <= 100.50 and birthday on 25 December: only C.
            string c = MemberList("&accopr=%3C%24&accbalance=100.5&searchfield=5&keywords=2000-12-25");
            // No Named() filter here, so rows from other tests may also appear. A's 100.50 passes
            // the balance bound, so only its 4 March birthday keeps it out; the birthday search
            // matches C's 1992 birthday with the keyword year 2000, so only month and day count.
            Assert.Contains("<td>C" + t + "</td>", c);
            Assert.DoesNotContain("<td>A" + t + "</td>", c);
        }

        [Fact]
        public void MemberListSortsAndExportsWhatItShows()
        {
            AddMembers();
            string sorted = MemberList(Named() + "&orderby=Account_Balance|DESC");
            // Descending balance gives B (250) before A (100.50) before C (0); the check compares
            // where each ID first appears in the returned html.
            Assert.True(sorted.IndexOf("B" + t) < sorted.IndexOf("A" + t) && sorted.IndexOf("A" + t) < sorted.IndexOf("C" + t));

            // The export posts back the page with its level filter in the URL, so only B and C are
            // exported.
            var response = PageForm.PostBack(Site.NewClient(), "bridedor/member/member_editlist.aspx?issearch=1&level=L" + t, "lbnExportToExcel");
            Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
            DataTable sheet = PageForm.Excel(response);
            // Rows are sorted before comparing, so the export's own row order does not matter; a
            // zero balance comes out as 0.00 and the status as its text.
            Assert.Equal(new[] { "B" + t + ":250.00:正常", "C" + t + ":0.00:冻结" },
                sheet.Rows.Cast<DataRow>().Select(r => r["会员ID"] + ":" + r["账户余额"] + ":" + r["会员状态"]).OrderBy(s => s));
        }

        [Fact]
        public void MemberListRowActions()
        {
            AddMembers();
            // The argument reads act|ids$status|page; the answer echoes the status and the ids.
            Assert.Equal("0|Server:SetStatus:2:A" + t, MemberList("", "SetStatus|A" + t + "$2|1"));
            // An empty id list before the $ is reported as an error rather than ignored.
            Assert.Contains("ERROR|参数[ids]的长度为0!", MemberList("", "SetStatus|$2|1"));
            Assert.Contains("会员不允许删除", MemberList("", "Del|A" + t + "$|1"));
            // After the refused delete, A's row must still exist.
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Member_BasicInfo WHERE MemberID=@p0", "A" + t)));
        }

        [Fact]
        public void MemberListIgnoresABalanceOrPointsThatIsNotANumber()
        {
            AddMembers();
            // Had the points bound of 1.5 been applied, C with 0 points would drop out; a count of
            // 3 shows that both unreadable bounds are skipped.
            string all = MemberList(Named() + "&accopr=%3E&accbalance=abc&pointopr=%3E&points=1.5");
            Assert.Contains("共3条记录", all);
        }

        [Fact]
        public void PointCardSalesAreRefusedAtTheLowestLevel()
        {
            AddMembers();
            // F is type '2' at 300 with 10 services; R is type '1' at 500.
            Site.Scalar("INSERT INTO va_PointCards(PointCard_ID,PointCard_Type,PointCard_Name,PointCard_Price,PointCard_SrvCount,Status,Shop_Code) VALUES"
                + " (@p0,'2',@p1,300,10,'1','001'),(@p2,'1',@p3,500,0,'1','001')", "F" + t, "十次卡" + t, "R" + t, "月卡" + t);
            var c = Site.NewClient();
            string fixedPage = Site.Get(c, "bridedor/pointcard/pointcard_sale_fixed.aspx").Content.ReadAsStringAsync().Result;
            string freePage = Site.Get(c, "bridedor/pointcard/pointcard_sale_free.aspx").Content.ReadAsStringAsync().Result;
            // The fixed sale page offers only type 2 cards and the free sale page type 1, as the
            // next two asserts show.
            Assert.Contains("<option value=\"F" + t + "\">十次卡" + t + "</option>", fixedPage);
            Assert.DoesNotContain("R" + t, fixedPage);
            Assert.Contains("<option value=\"R" + t + "\">月卡" + t + "</option>", freePage);

            const string refusal = "提示：免费版不支持该功能，请升级到更高级别的版本！";
            // Both sale pages answer with the same refusal text, whichever card or form is posted.
            Assert.Equal(refusal, Site.Post(c, "bridedor/pointcard/pointcard_sale_fixed.aspx?act=add", "hfMemberID", "A" + t, "hfMemberName", "张三" + t,
                "hfCardNo", "C1", "hfMobileNo", "13900000001", "ddlPointCards", "F" + t, "ddlPayTypes", "9", "terms", "2026-01", "txtRemark", ""));
            Assert.Equal(refusal, Site.Post(c, "bridedor/pointcard/pointcard_sale_free.aspx?act=add", "hfMemberID", "A" + t, "hfMemberName", "张三" + t,
                "hfCardNo", "C1", "hfMobileNo", "13900000001", "ddlPointCards", "R" + t, "ddlPayTypes", "9", "txtRemark", ""));
            // No charge row for A may exist after the refused sales.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Member_PointCardCharges WHERE MemberID=@p0", "A" + t)));
        }

        [Fact]
        public void PointCardRankIsGatedOnScreenButNotInItsExport()
        {
            // Sales written to the table (the sale pages refuse at this level), in a month no other data uses.
            DateTime day = new DateTime(1990, 1, 10).AddMonths(new Random().Next(0, 120));
            // Two charges of 300 for the card, for members 'A' and 'B' (without the suffix) and
            // sharing BizNo X+t, both at ten o'clock on the chosen day.
            Site.Scalar("INSERT INTO va_PointCards(PointCard_ID,PointCard_Type,PointCard_Name,PointCard_Price,Status,Shop_Code) VALUES (@p0,'2',@p1,300,'1','001');"
                + " INSERT INTO va_Member_PointCardCharges(MemberID,BizNo,Charge_Date,Shop_Code,Pay_Amount,PointCard_ID,PointCard_Name,Bill_Status,Bill_Type) VALUES"
                + " ('A',@p2,@p3,'001',300,@p0,@p1,'1','1'),('B',@p2,@p3,'001',300,@p0,@p1,'1','1')", "K" + t, "卡" + t, "X" + t, day.ToString("yyyy-MM-dd 10:00:00"));
            // The chosen day is always the 10th, so the range from the 1st to the 28th covers it.
            string page = "bridedor/leaderquery/pointcard_salerank_list.aspx?issearch=1&daterule=&begindate=" + day.ToString("yyyy-MM-01")
                + "&enddate=" + day.ToString("yyyy-MM-28");

            // On screen the card's sales amount shows as 0.00.
            Assert.Contains("卡" + t + "|0.00", PageForm.Rows(PageForm.Callback(Site.NewClient(), page, "CompletePageTo||1")));
            DataTable sheet = PageForm.Excel(PageForm.PostBack(Site.NewClient(), page, "lbnExportToExcel"));
            // The export shows the real sum: 300 + 300 = 600.00.
            Assert.Equal("600.00", sheet.Rows.Cast<DataRow>().Single(r => (string)r["计次卡ID"] == "K" + t)["销售金额"]);
        }

        private static Dictionary<string, decimal> Dashboard()
        {
            string json = Site.Get(Site.NewClient(), "bridedor/welcome/get_welcome_statdata.aspx").Content.ReadAsStringAsync().Result;
            // Collects every "key":"number" pair whose number is written as a string; ToDictionary
            // throws if a key appears twice.
            return Regex.Matches(json, "\"(\\w+)\":\"([-0-9.]+)\"").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => decimal.Parse(m.Groups[2].Value));
        }

        [Fact]
        public void DashboardFiguresOfYesterdayAndTheDayBefore()
        {
            // Snapshot taken before any of this test's data is written.
            var before = Dashboard();
            var c = Site.NewClient();
            string yesterday = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), dayBefore = DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd");
            // One line of two portions at 30, 60.00 in all, shared by the free bill, the order and
            // the order's bill.
            string[] line = { "hfItemType", "3", "hfItemCategory", "", "hfItemCode", "W" + t, "hfItemName", "菜" + t, "hfUnit", "份", "hfPrice", "30",
                "txtFinalPrice", "30", "txtQuantity", "2", "hfAmount", "60.00", "txtWaiterName", "", "hfWaiterCode", "", "hfDonate", "0", "txtZuofa", "" };

            Site.Scalar("INSERT INTO va_ChargeItem_Dict(Item_Type,Item_Code,Item_Name,Unit,Price,Status,Shop_Code) VALUES ('3',@p0,@p1,N'份',30,'1','001')", "W" + t, "菜" + t);
            // A bill without an order (free cashier), paid in cash, yesterday.
            string free = Site.Post(c, "bridedor/consume/charge_free_v2.aspx?act=add&sk=60&zl=0&invoicegived=0",
                new[] { "rblSettleType", "2", "hfTotalAmount", "60.00", "hfTotalCharges", "60.00", "hfPayAmount", "60.00", "ddlPayTypes", "5" }.Concat(line).ToArray());
            // A dine-in order paid by WeChat, the day before.
            Site.Scalar("INSERT INTO va_Tables(Table_No,Table_Name,Table_Status,Table_Biz_Status,Seating_Quantity,Table_Type,Shop_Code) VALUES (@p0,@p0,'1','1',4,'1','001')", "W" + t);
            string order = Site.Post(c, "bridedor/order/order_create_batchlly.aspx?act=add",
                new[] { "hfTableNo", "W" + t, "ddlCustomerQuantity", "2", "hfTotalAmount", "60.00", "txtRemark", "", "txtWaiter", "", "txtWaiter_hiddenValue", "" }.Concat(line).ToArray());
            // order.Substring(3) drops the leading "ok|" to give the new order number as hfKey.
            string dineIn = Site.Post(c, "bridedor/consume/charge_by_order_v2.aspx?act=add&sk=60&zl=0&invoicegived=0",
                new[] { "hfKey", order.Substring(3), "rblSettleType", "2", "hfTotalAmount", "60.00", "hfTotalCharges", "60.00", "hfPayAmount", "60.00", "ddlPayTypes", "9" }.Concat(line).ToArray());
            Assert.StartsWith("ok|", free);
            Assert.StartsWith("ok|", dineIn);
            // Both bills are moved off today: the free bill to noon yesterday and the dine-in bill
            // to the evening of the day before.
            Site.Scalar("UPDATE va_Charge_Master SET Operate_Date=@p1 WHERE BizNo=@p0; UPDATE va_Charge_Master SET Operate_Date=@p3 WHERE BizNo=@p2",
                free.Substring(3), yesterday + " 12:00:00", dineIn.Substring(3), dayBefore + " 19:00:00");
            // The dine-in bill was paid 40 by WeChat and 20 in cash: two payment rows, one order.
            Site.Scalar("UPDATE va_Charge_Payments SET PayAmount=40 WHERE MasterID=(SELECT Charge_ID FROM va_Charge_Master WHERE BizNo=@p0);"
                + " INSERT INTO va_Charge_Payments(MasterID,PayType_Code,PayType_Name,PayAmount) SELECT Charge_ID,'5',N'现金',20 FROM va_Charge_Master WHERE BizNo=@p0", dineIn.Substring(3));
            // Yesterday: a new member, a cash top-up of 200 (20 given on top), a point card sold for 300 by WeChat, a cash
            // withdrawal of 50; and a member whose birthday is today.
            Site.Scalar("INSERT INTO va_Member_BasicInfo(MemberID,Member_Name,Operate_Date,Shop_Code,Status,BirthDate) VALUES (@p0,@p0,@p1,'001','1',@p2);"
                + " INSERT INTO va_Member_WalletCharges(MemberID,BizNo,Charge_Date,Shop_Code,PayType_Code,Pay_Amount,Donate_Amount) VALUES (@p0,@p0,@p1,'001','5',200,20);"
                + " INSERT INTO va_Member_PointCardCharges(MemberID,BizNo,Charge_Date,Shop_Code,PayType_Code,Pay_Amount,Bill_Status,Bill_Type) VALUES (@p0,@p0,@p1,'001','9',300,'1','1');"
                + " INSERT INTO va_Member_WalletWithdraws(MemberID,BizNo,Withdraw_Date,Withdraw_Amount,Shop_Code,PayType_Code) VALUES (@p0,@p0,@p1,50,'001','5')",
                "N" + t, yesterday + " 10:00:00", DateTime.Today.AddYears(-30).ToString("yyyy-MM-dd"));

            var after = Dashboard();
            // Keys left out are expected not to change. 210 is the 60 cash bill plus the 200 cash
            // top-up less the 50 cash withdrawal; the 20 given on top and the WeChat point card
            // sale are not in it. qr_xyjy's 20 is the cash share of the split payment.
            var expected = new Dictionary<string, decimal>
            {
                { "zr_zysyje", 60 }, { "zr_xfsk", 60 }, { "zr_xzhy", 1 }, { "zr_czsk", 200 }, { "zr_ccsk", 300 }, { "zr_hytx", 50 },
                { "zr_xyjy", 60 + 200 - 50 }, { "qr_dnkdbs", 1 }, { "qr_dnsyje", 60 }, { "qr_xfsk", 60 }, { "qr_xyjy", 20 }, { "hysrsl", 1 }
            };
            // The endpoint must return exactly 23 figures.
            Assert.Equal(23, after.Count);
            foreach (var key in after.Keys)
            {
                // Every figure's change must equal its expected value, or 0 for keys not listed;
                // the message shows the figure before and after.
                Assert.True((expected.ContainsKey(key) ? expected[key] : 0) == after[key] - before[key], key + ": " + before[key] + " -> " + after[key]);
            }
        }
    }
}
