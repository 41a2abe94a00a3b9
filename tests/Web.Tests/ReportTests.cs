using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace Web.Tests
{
    /// <summary>
    /// One day of business, made through the site: a free bill, a dine-in order (confirmed, commented on by the
    /// customer, then charged), a larger bill and a reversed bill, plus a stock-in bill (written to the tables: its
    /// import page is licence-gated at this level). All of it is moved to a day no other data uses, so the reports
    /// over that day show only these rows.
    /// </summary>
    public class SalesDay
    {
        public readonly string T = Guid.NewGuid().ToString("N").Substring(0, 6);
        public readonly DateTime Day = new DateTime(2001, 1, 1).AddDays(new Random().Next(0, 7000));
        public readonly string FoodCategory, DrinkCategory, Dish, Drink, Meat, DishName, DrinkName, MeatName;
        public readonly string OrderNo, FreeBill, OrderBill, BigBill, ReversedBill, EarlyComment, SecondComment;

        public SalesDay()
        {
            var c = Site.NewClient();
            // Category codes are all digits (the pages put them unquoted into their filters), far above the
            // generated ones (the highest so far plus one).
            FoodCategory = new Random().Next(7000000, 7999990).ToString();
            DrinkCategory = (long.Parse(FoodCategory) - 1).ToString();
            Site.Scalar("INSERT INTO va_ChargeItem_Category_Dict(Category_Code,Category_Name,Item_Type,Is_SysDefine,Status) VALUES (@p0,@p1,'3','0','1'),(@p2,@p3,'2','0','1')",
                FoodCategory, "热菜" + T, DrinkCategory, "酒水" + T);
            Dish = "D" + T; Drink = "P" + T; Meat = "M" + T;
            DishName = "宫保鸡丁" + T; DrinkName = "可乐" + T; MeatName = "鸡肉" + T;
            Site.Scalar("INSERT INTO va_ChargeItem_Dict(Item_Type,Item_Code,Item_Name,Unit,Price,Purchase_Price,Category_Code,Is_StockManage,Min_Level_Number,Status,Shop_Code) VALUES"
                + " ('3',@p0,@p1,N'份',38,0,@p6,'0',0,'1','001'),('2',@p2,@p3,N'瓶',5,2,@p7,'1',16,'1','001'),('4',@p4,@p5,N'斤',0,20,@p6,'0',0,'1','001');"
                + " INSERT INTO va_ChargeItem_SubItems(Master_Item_Code,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Purchase_Price,Quantity,Costs) VALUES (@p0,'4',@p6,@p4,@p5,N'斤',20,0.5,10);"
                + " INSERT INTO va_ChargeItem_Stock(Shop_Code,Item_Code,Stock_Count) VALUES ('001',@p2,20);"
                + " INSERT INTO va_Tables(Table_No,Table_Name,Table_Status,Table_Biz_Status,Seating_Quantity,Table_Type,Shop_Code) VALUES (@p8,@p8,'1','1',4,'1','001')",
                Dish, DishName, Drink, DrinkName, Meat, MeatName, FoodCategory, DrinkCategory, "T" + T);

            FreeBill = Charge(c, "5", Line(Dish, 2), Line(Drink, 3));                       // 91.00 cash
            OrderNo = Ok(Site.Post(c, "bridedor/order/order_create_batchlly.aspx?act=add",
                Fields(new[] { "hfTableNo", "T" + T, "ddlCustomerQuantity", "3", "hfTotalAmount", "48.00", "txtRemark", "", "txtWaiter", "", "txtWaiter_hiddenValue", "" },
                    Line(Dish, 1), Line(Drink, 2))));
            EarlyComment = Comment(c, OrderNo);
            Ok(Site.Post(c, "bridedor/order/order_edit.aspx?act=check", "hfKey", OrderNo));
            Ok(Comment(c, OrderNo));
            SecondComment = Comment(c, OrderNo);
            OrderBill = Ok(Site.Post(c, "bridedor/consume/charge_by_order_v2.aspx?act=add&sk=50&zl=2&invoicegived=0",
                Fields(new[] { "hfKey", OrderNo, "rblSettleType", "2", "hfTotalAmount", "48.00", "hfTotalCharges", "48.00", "hfPayAmount", "48.00", "ddlPayTypes", "9" },
                    Line(Dish, 1), Line(Drink, 2))));                                           // 48.00 WeChat
            BigBill = Charge(c, "7", Line(Dish, 5));                                            // 190.00 debit card
            ReversedBill = Charge(c, "5", Line(Dish, 1), Line(Drink, 1));                       // 43.00 cash, then reversed
            string chargeId = Site.Scalar("SELECT Charge_ID FROM va_Charge_Master WHERE BizNo=@p0", ReversedBill).ToString();
            Ok(Site.Post(c, "bridedor/consume/charge_cx.aspx?act=cxbill&bizno=" + ReversedBill, "hfChargeID", chargeId, "hfReasonContent", "点错了"));
            string redBill = Site.Scalar("SELECT CX_BizNo FROM va_Charge_Master WHERE BizNo=@p0", ReversedBill).ToString();

            int id = Convert.ToInt32(Site.Scalar("INSERT INTO va_ChargeItem_In_Master(Bill_No,Shop_Code,Shop_Name,Bill_Status,Check_Date,Bill_Amount,Status) VALUES (@p0,'001',N'总店','1',@p1,48,'1'); SELECT SCOPE_IDENTITY()",
                "I" + T, At(9, 0)));
            Site.Scalar("INSERT INTO va_ChargeItem_In_Items(MasterID,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount) VALUES (@p0,'2',@p1,@p2,@p3,N'瓶',2,24,48)",
                id, DrinkCategory, Drink, DrinkName);

            MoveBill(FreeBill, At(12, 30)); MoveBill(BigBill, At(13, 10)); MoveBill(ReversedBill, At(14, 0)); MoveBill(redBill, At(14, 5));
            MoveBill(OrderBill, At(18, 45));
            Site.Scalar("UPDATE va_Orders_CheckedOut SET Order_Date=@p1,Charge_Date=@p2 WHERE Order_No=@p0", OrderNo, At(18, 0), At(18, 45));
            Site.Scalar("UPDATE va_Comment_Master SET Post_Date=@p1 WHERE Order_No=@p0", OrderNo, At(18, 40));
        }

        public string At(int hour, int minute)
        {
            return Day.AddHours(hour).AddMinutes(minute).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>The query string of a search over the day (the pages' date rule, begin and end dates).</summary>
        public string Query(string more = "")
        {
            return "?issearch=1&daterule=&begindate=" + Day.ToString("yyyy-MM-dd") + "&enddate=" + Day.ToString("yyyy-MM-dd") + more;
        }

        /// <summary>A line as the cashier and order pages post it (same-named fields, joined by commas on the server).</summary>
        public string[] Line(string code, int quantity)
        {
            bool dish = code == Dish;
            string price = dish ? "38" : "5";
            return new[] { "hfItemType", dish ? "3" : "2", "hfItemCategory", dish ? FoodCategory : DrinkCategory, "hfItemCode", code,
                "hfItemName", dish ? DishName : DrinkName, "hfUnit", dish ? "份" : "瓶", "hfPrice", price, "txtFinalPrice", price,
                "txtQuantity", quantity.ToString(), "hfAmount", ((dish ? 38 : 5) * quantity).ToString("F2"), "txtWaiterName", "",
                "hfWaiterCode", "", "hfDonate", "0", "txtZuofa", "" };
        }

        private string Charge(HttpClient c, string payType, params string[][] lines)
        {
            string total = lines.Sum(l => decimal.Parse(l[Array.IndexOf(l, "hfAmount") + 1])).ToString("F2");
            return Ok(Site.Post(c, "bridedor/consume/charge_free_v2.aspx?act=add&sk=" + total + "&zl=0&invoicegived=0",
                Fields(new[] { "rblSettleType", "2", "hfTotalAmount", total, "hfTotalCharges", total, "hfPayAmount", total, "ddlPayTypes", payType }, lines)));
        }

        /// <summary>The customer's comment on the order (007 customer_comment): dish quality good, price fair, portion small;
        /// drink quality fair, price and portion good; service good, waiting time fair.</summary>
        private string Comment(HttpClient c, string orderNo)
        {
            var f = new List<string> { "hfKey", orderNo, "hfOrderSequenceNo", "", "hfTableNo", "T" + T, "txtCustomerName", "赵", "txtMobileNo", "139",
                "rdScore", "5", "rdService", "1", "rdWaittime", "2", "txtRemark", "好吃" + T };
            foreach (var item in new[] { new[] { "3", FoodCategory, Dish, DishName, "份", "38", "1", "2", "3" }, new[] { "2", DrinkCategory, Drink, DrinkName, "瓶", "5", "2", "1", "1" } })
            {
                f.AddRange(new[] { "hfItemType", item[0], "hfItemCategory", item[1], "hfItemCode", item[2], "hfItemName", item[3], "hfUnit", item[4],
                    "hfPrice", item[5], "hfQuantity", "1", "hfAmount", item[5], "ddlQuality", item[6], "ddlPrice", item[7], "ddlFenliang", item[8] });
            }
            return Site.Post(c, "garnelor/mainbiz/customer_comment.aspx?act=add", f.ToArray());
        }

        private static string[] Fields(string[] head, params string[][] lines)
        {
            return head.Concat(lines.SelectMany(l => l)).ToArray();
        }

        /// <summary>The answer "ok" or "ok|x": x (the new number); anything else fails the set-up.</summary>
        private static string Ok(string answer)
        {
            Assert.StartsWith("ok", answer);
            return answer.Length > 3 ? answer.Substring(3) : answer;
        }

        /// <summary>A bill with its stock issue and ingredient rows to another time.</summary>
        private static void MoveBill(string bizNo, string at)
        {
            Site.Scalar("UPDATE va_Charge_Master SET Operate_Date=@p1 WHERE BizNo=@p0;"
                + " UPDATE va_ChargeItem_Out_Master SET Check_Date=@p1 WHERE Remark=@p2;"
                + " UPDATE va_Material_Cost SET Cost_Date=@p1 WHERE Charge_BizNo=@p0", bizNo, at, "收银单号：" + bizNo);
        }
    }

    /// <summary>W24-W26: the sales, stock and comment reports over a day of bills made through the cashier pages.</summary>
    public class ReportTests : IClassFixture<SalesDay>
    {
        private readonly SalesDay d;

        public ReportTests(SalesDay day)
        {
            d = day;
        }

        private List<string> Report(string path, string more = "")
        {
            return PageForm.Rows(Site.Get(Site.NewClient(), path + d.Query(more)).Content.ReadAsStringAsync().Result);
        }

        private List<string> List(string path, string more = "", string act = "CompletePageTo")
        {
            return PageForm.Rows(PageForm.Callback(Site.NewClient(), path + d.Query(more), act + "||1"));
        }

        // W24 sales analysis: the three valid bills (91 + 48 + 190); the reversed bill and its red bill are left out.

        [Fact]
        public void SalesByCategory()
        {
            var rows = Report("bridedor/leaderquery/sale_analysis_fenleixiaoshou.aspx");
            Assert.Equal(new[] { "分类|销售金额", "热菜" + d.T + "|304.00", "酒水" + d.T + "|25.00" }, rows);
        }

        [Fact]
        public void SalesByPayType()
        {
            var rows = Report("bridedor/leaderquery/sale_analysis_fukuanfangshi.aspx");
            Assert.Equal(new[] { "PayType_Code|PayType_Name|TotalCharges|TotalCount", "7|借记卡|190.00|1", "5|现金|91.00|1", "9|微信|48.00|1" }, rows);
        }

        [Fact]
        public void SalesByItem()
        {
            var rows = List("bridedor/leaderquery/sale_analysis_xiangmuxiaoshou.aspx");
            Assert.Contains("热菜" + d.T + "|" + d.Dish + "|" + d.DishName + "|份|304.00|8.00", rows);
            Assert.Contains("酒水" + d.T + "|" + d.Drink + "|" + d.DrinkName + "|瓶|25.00|5.00", rows);
            Assert.Equal(3, rows.Count);
        }

        [Fact]
        public void TrendByDayAndByMonth()
        {
            string y = d.Day.Year.ToString(), m = d.Day.Month.ToString();
            Assert.Equal("|" + string.Join("|", d.Day.ToString("yyyy-MM-dd"), y, m, d.Day.Day.ToString(), "3", "329.00", "329.00", "0.00", "329.00"),
                "|" + Report("bridedor/leaderquery/sale_jingyingqushi_byday.aspx").Single(r => !r.StartsWith("Stat_")));
            Assert.Equal("|" + string.Join("|", d.Day.ToString("yyyy-MM"), y, m, "3", "329.00", "329.00", "0.00", "329.00"),
                "|" + Report("bridedor/leaderquery/sale_jingyingqushi_month.aspx").Single(r => !r.StartsWith("Stat_")));
        }

        [Fact]
        public void SpendBands()
        {
            var rows = Report("bridedor/leaderquery/sale_xiaofeidangci.aspx");
            Assert.Contains("1|50元以下|1|48.00", rows);
            Assert.Contains("2|50~100元|1|91.00", rows);
            Assert.Contains("3|100~200元|1|190.00", rows);
            Assert.Contains("4|200~500元|0|0", rows);
        }

        [Fact]
        public void TimeOfDayAndMealDuration()
        {
            Assert.Equal(new[] { "Shiduan_No|Shiduan_Name|TotalCount|TotalCustomers|TotalCosts", "18|18:00~19:00|1|3|48.00" },
                Report("bridedor/leaderquery/sale_xiaofeishiduan.aspx"));
            var rows = Report("bridedor/leaderquery/sale_yongcanshichang.aspx");
            Assert.Contains("1|30分钟以内|0|0", rows);
            Assert.Contains("2|30~60分钟|1|3", rows);
        }

        // W25 stock and material.

        [Fact]
        public void StockInAndStockOutSums()
        {
            Assert.Equal(new[] { "项目代码|项目名称|单位|入库数量|入库金额", d.Drink + "|" + d.DrinkName + "|瓶|24.00|48.00" },
                List("bridedor/leaderquery/chargeitem_stockinsum_list.aspx", "&category=" + d.DrinkCategory));
            // 3 + 2 sold; the reversed bill's 1 goes out and comes back.
            Assert.Equal(new[] { "项目代码|项目名称|单位|出库数量|出库金额", d.Drink + "|" + d.DrinkName + "|瓶|5.00|25.00" },
                List("bridedor/leaderquery/chargeitem_stockoutsum_list.aspx", "&category=" + d.DrinkCategory));
        }

        [Fact]
        public void InsufficientStock()
        {
            // 20 in stock - 5 sold = 15, at or below the warning line of 16.
            Assert.Equal(new[] { "所属分类|项目代码|项目名称|当前库存|低位警戒线", "酒水" + d.T + "|" + d.Drink + "|" + d.DrinkName + "|15.00|16.00" },
                List("bridedor/leaderquery/stock_material_insufficient_list.aspx", "&category=" + d.DrinkCategory));
            Assert.Equal(15M, Convert.ToDecimal(Site.Scalar("SELECT Stock_Count FROM va_ChargeItem_Stock WHERE Item_Code=@p0", d.Drink)));
        }

        [Fact]
        public void IngredientCostAndItsDetail()
        {
            // Half a jin of meat per dish: 2 + 1 + 5 dishes, the reversed dish out and back.
            Assert.Equal(new[] { "项目代码|项目名称|单位|数量|金额", d.Meat + "|" + d.MeatName + "|斤|4.00|80.00" },
                List("bridedor/leaderquery/supplies_cost_list.aspx", "&category=" + d.FoodCategory));
            var rows = List("bridedor/leaderquery/material_cost_detail_list.aspx", "&searchfield=3&searchtype=1&keywords=" + HttpUtility.UrlEncode(d.MeatName), "PageTo");
            Assert.Equal(6, rows.Count);
            Assert.EndsWith("|" + d.DishName + "|" + d.Meat + "|" + d.MeatName + "|斤|20.00|2.50|50.00", rows.Single(r => r.Contains(d.BigBill)));
        }

        // W26 comments and satisfaction, from the customer's comment on the order.

        [Fact]
        public void CommentList()
        {
            var rows = List("bridedor/leaderquery/comment_editlist.aspx", "&searchfield=2&searchtype=1&keywords=" + HttpUtility.UrlEncode(d.DishName), "PageTo");
            Assert.Equal(2, rows.Count);
            Assert.EndsWith("|" + d.OrderNo + "|T" + d.T + "|5|很好|一般|" + d.DishName + "|38.00|很好|一般|偏少|好吃" + d.T, rows[1]);
            // The dish's quality was rated good, so asking for poor leaves the header only.
            Assert.Single(List("bridedor/leaderquery/comment_editlist.aspx", "&quality=3&keywords=" + HttpUtility.UrlEncode(d.DishName) + "&searchfield=2", "PageTo"));
        }

        [Fact]
        public void DishSatisfaction()
        {
            string c = "&category=" + d.FoodCategory;
            Assert.Contains(d.Dish + "|" + d.DishName + "|1|100.00|0|0.00|0|0.00", List("bridedor/leaderquery/comment_quality_myd.aspx", c));
            Assert.Contains(d.Dish + "|" + d.DishName + "|0|0.00|1|100.00|0|0.00", List("bridedor/leaderquery/comment_price_myd.aspx", c));
            Assert.Contains(d.Dish + "|" + d.DishName + "|0|0.00|0|0.00|1|100.00", List("bridedor/leaderquery/comment_fenliang_myd.aspx", c));
            Assert.DoesNotContain(List("bridedor/leaderquery/comment_quality_myd.aspx", c), r => r.StartsWith(d.Drink));
        }

        [Fact]
        public void OverallServiceAndWaitingSatisfaction()
        {
            var overall = Report("bridedor/consume/comment_zonghe_myd.aspx");
            Assert.Contains(d.Dish + "|" + d.DishName + "|1|1|1|3|33.33|33.33|33.33", overall);
            Assert.Contains(d.Drink + "|" + d.DrinkName + "|2|1|0|3|66.67|33.33|0.00", overall);
            Assert.Equal(new[] { "A|B|C|TotalCount|AP|BP|CP", "1|0|0|1|100.00|0.00|0.00" }, Report("bridedor/consume/comment_service_myd.aspx"));
            Assert.Equal(new[] { "A|B|C|TotalCount|AP|BP|CP", "0|1|0|1|0.00|100.00|0.00" }, Report("bridedor/consume/comment_waittime_myd.aspx"));
        }

        // The rules these reports rest on.

        [Fact]
        public void ReversedBillStaysInTheBooksButLeavesTheSales()
        {
            Assert.Equal("2", Site.Scalar("SELECT Bill_Status FROM va_Charge_Master WHERE BizNo=@p0", d.ReversedBill));
            Assert.Equal(-43M, Convert.ToDecimal(Site.Scalar("SELECT Charges FROM va_Charge_Master WHERE BCX_BizNo=@p0", d.ReversedBill)));
            Assert.DoesNotContain("43.00", string.Join(",", Report("bridedor/leaderquery/sale_analysis_fukuanfangshi.aspx")));
        }

        [Fact]
        public void DateRuleTakesTheWholeEndDayAndIgnoresAnUnreadableDate()
        {
            string day = d.Day.ToString("yyyy-MM-dd"), next = d.Day.AddDays(1).ToString("yyyy-MM-dd");
            var c = Site.NewClient();
            string page = "bridedor/leaderquery/sale_analysis_fenleixiaoshou.aspx?issearch=1&daterule=";
            Assert.Empty(PageForm.Rows(Site.Get(c, page + "&begindate=" + next + "&enddate=" + next).Content.ReadAsStringAsync().Result));
            // An end date that is not a date sets no upper bound: the day still shows from its begin date on.
            string html = Site.Get(c, page + "&begindate=" + day + "&enddate=31-31-31").Content.ReadAsStringAsync().Result;
            Assert.Contains("热菜" + d.T + "|304.00", PageForm.Rows(html));
            Assert.Contains("value=\"" + day + "\"", html);
        }

        [Fact]
        public void OneCommentPerConfirmedOrder()
        {
            Assert.Equal("该单尚未确认，不能进行评论！", d.EarlyComment);
            Assert.Equal("本台客人已经提交过评论！", d.SecondComment);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Comment_Master WHERE Order_No=@p0", d.OrderNo)));
        }
    }

    /// <summary>The back office's pages as a browser drives them: their client callback (pages.js doCallBack),
    /// their postbacks, and what they show.</summary>
    internal static class PageForm
    {
        /// <summary>The hidden fields of the page's form (view state and the like), name, value, name, value, ...</summary>
        public static List<string> HiddenFields(string html)
        {
            var fields = new List<string>();
            foreach (Match input in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                Match name = Regex.Match(input.Value, "name=\"([^\"]*)\""), value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
                if (name.Success) { fields.Add(name.Groups[1].Value); fields.Add(value.Success ? HttpUtility.HtmlDecode(value.Groups[1].Value) : ""); }
            }
            return fields;
        }

        /// <summary>Opens the page and runs its client callback with the argument "act|arg|page"; the callback's answer.</summary>
        public static string Callback(HttpClient client, string path, string argument)
        {
            var fields = HiddenFields(Site.Get(client, path).Content.ReadAsStringAsync().Result);
            fields.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", argument });
            return Site.Post(client, path, fields.ToArray());
        }

        /// <summary>Opens the page and posts it back for the control target (a LinkButton), with more fields.</summary>
        public static HttpResponseMessage PostBack(HttpClient client, string path, string target, params string[] more)
        {
            var fields = HiddenFields(Site.Get(client, path).Content.ReadAsStringAsync().Result);
            fields[fields.IndexOf("__EVENTTARGET") + 1] = target;
            fields.AddRange(more);
            var body = string.Join("&", Enumerable.Range(0, fields.Count / 2).Select(i => Uri.EscapeDataString(fields[2 * i]) + "=" + Uri.EscapeDataString(fields[2 * i + 1])));
            return client.PostAsync(path, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        }

        /// <summary>The table rows in the html, each as its cell texts joined by '|'.</summary>
        public static List<string> Rows(string html)
        {
            return Regex.Matches(html, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(tr => string.Join("|", Regex.Matches(tr.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.Singleline).Cast<Match>()
                    .Select(td => HttpUtility.HtmlDecode(Regex.Replace(td.Groups[1].Value, "<[^>]*>", "")).Trim())))
                .ToList();
        }

        /// <summary>The first sheet of an exported workbook (the header row gives the column names).</summary>
        public static DataTable Excel(HttpResponseMessage response)
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, response.Content.ReadAsByteArrayAsync().Result);
                return PRINENOR.Utils.ExcelHelper.LoadExcelFileToDataTable(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
