/*
 * Exercises the basic-data pages of the web site over HTTP: employees, member levels, shops,
 * system settings, dining zones with their tables, and units. Each test posts forms through Site,
 * reads the database back with Site.Scalar, and works list pages through their client callback.
 * Hidden, Callback and List build that callback from the page's own hidden fields. Names carry the
 * suffix t so that tests and runs do not collide. Tests that change shared rows put them back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Web.Tests
{
    /// <summary>W3-W8: employees, member levels, shops, system settings, dining zones and tables, units (005 basic/).</summary>
    public class BasicDataTests
    {
        private const string Basic = "bridedor/basic/";
        /// <summary>
        /// The last digits of the current tick count, read once per instance; xUnit makes a new
        /// instance for each test, so each test gets its own suffix. An 18-digit tick count keeps
        /// its last 9 digits, e.g. ...123456789 gives "123456789".
        /// </summary>
        private readonly string t = DateTime.Now.Ticks.ToString().Substring(9);

        /// <summary>
        /// Convert.ToString gives "" for null and for DBNull, so a missing row or a NULL column
        /// compares as an empty string.
        /// </summary>
        private static string Text(object o) { return Convert.ToString(o); }

        /// <summary>The columns of the first row, joined by '|'.</summary>
        private static string Row(string columns, string fromWhere, params object[] values)
        {
            // One query per column, each returning the first row's value, e.g. Row("A,B", "FROM x
            // WHERE k=@p0", v) gives "a|b". The column names and the FROM text go into the SQL as
            // written; only the values are parameters.
            return string.Join("|", columns.Split(',').Select(col => Text(Site.Scalar("SELECT " + col + " " + fromWhere, values))));
        }

        /// <summary>The hidden fields of the page (view state and the like), name, value, name, value, ...</summary>
        private static List<string> Hidden(HttpClient c, string path)
        {
            string html = Site.Get(c, path).Content.ReadAsStringAsync().Result;
            var f = new List<string>();
            // Matches every hidden input whatever its attribute order; name and value are then
            // read separately, and both are expected in double quotes.
            foreach (Match input in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                Match name = Regex.Match(input.Value, "name=\"([^\"]*)\""), value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
                // Inputs without a name are skipped, and a missing value becomes "" so the list
                // stays in name, value pairs. Values are HTML-decoded because the page encodes
                // entities inside attributes.
                if (name.Success) { f.Add(name.Groups[1].Value); f.Add(value.Success ? HttpUtility.HtmlDecode(value.Groups[1].Value) : ""); }
            }
            return f;
        }

        /// <summary>The list page's client callback ("act|ids$arg|page"), as pages.js sends it; the answer without the "0|" frame.</summary>
        private static string Callback(string path, string param)
        {
            var c = Site.NewClient();
            var f = Hidden(c, path);
            // The callback fields ride on the hidden fields of a fresh GET; __Page targets the
            // page itself, and the param follows act|ids$arg|page, e.g. "Del|B1$|1" deletes B1 on
            // page 1.
            f.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", param });
            string r = Site.Post(c, path, f.ToArray());
            // A successful answer is framed as "0|..."; anything else is returned whole, so a
            // failing assertion shows it.
            return r.StartsWith("0|") ? r.Substring(2) : r;
        }

        /// <summary>
        /// An empty id list and page 1: the first page of the list, as the browser fetches it after
        /// loading.
        /// </summary>
        private static string List(string path) { return Callback(path, "CompletePageTo||1"); }

        [Fact]
        public void W3_EmployeeIsAddedEditedSearchedAndSetOffAndOnTheJob()
        {
            var c = Site.NewClient();
            Assert.Equal("01|[姓名]该项不能为空!", Site.Post(c, Basic + "employee_edit.aspx?act=add",
                "ddlShops", "001", "txtEmployeeName", "", "txtInputCode", "x", "ddlEmployeeType", "1"));
            Assert.Equal("ok", Site.Post(c, Basic + "employee_edit.aspx?act=add",
                "ddlShops", "001", "txtEmployeeName", "员工" + t, "txtInputCode", "yg" + t, "ddlEmployeeType", "2"));
            string code = Text(Site.Scalar("SELECT Employee_Code FROM va_Employees WHERE Employee_Name=@p0", "员工" + t));
            // The input code comes back upper-cased ("yg"+t is stored as "YG"+t), and the new
            // employee starts with Status 1 and Is_Show 1.
            Assert.Equal("YG" + t + "|2|1|1", Row("Input_Code,Employee_Type,Status,Is_Show", "FROM va_Employees WHERE Employee_Code=@p0", code));

            Assert.Equal("ok", Site.Post(c, Basic + "employee_edit.aspx?act=update",
                "hfKey", code, "ddlShops", "001", "txtEmployeeName", "厨师" + t, "txtInputCode", "cs", "ddlEmployeeType", "3"));
            Assert.Equal("厨师" + t + "|3", Row("Employee_Name,Employee_Type", "FROM va_Employees WHERE Employee_Code=@p0", code));

            // The search keeps status=1 and employeetype=3; the set-off below relies on status=1
            // to make the employee drop out of it.
            string search = Basic + "employee_editlist.aspx?issearch=1&status=1&employeetype=3&shopcode=001&keywords=" + HttpUtility.UrlEncode("厨师" + t);
            string list = List(search);
            Assert.Contains("厨师" + t, list);
            // The list shows employee type 3 by its label, not by the digit.
            Assert.Contains("后厨", list);

            // Each selected code is updated on its own; one that does not exist counts as a failure.
            Assert.Contains("更新成功 1 条，失败 1 条", Callback(search, "SetDimission|" + code + ",nobody" + t + "$|1"));
            // Setting the employee off the job writes Status 2, so the status=1 search no longer
            // finds them.
            Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_Employees WHERE Employee_Code=@p0", code)));
            Assert.Contains("没有找到符合查询条件的记录", List(search));
            Assert.Contains("更新成功 1 条", Callback(search, "SetOnTheJob|" + code + "$|1"));
            Assert.Equal("1", Text(Site.Scalar("SELECT Status FROM va_Employees WHERE Employee_Code=@p0", code)));
        }

        [Fact]
        public void W3_ExcelExportNamesTheShopOfEachEmployee()
        {
            var c = Site.NewClient();
            Site.Post(c, Basic + "employee_edit.aspx?act=add", "ddlShops", "001", "txtEmployeeName", "导出" + t, "txtInputCode", "", "ddlEmployeeType", "1");
            string path = Basic + "employee_editlist.aspx?issearch=1&keywords=" + HttpUtility.UrlEncode("导出" + t);
            var f = Hidden(c, path);
            // Pointing __EVENTTARGET at the export link turns the postback into the export; all
            // the other hidden fields are sent unchanged.
            f[f.IndexOf("__EVENTTARGET") + 1] = "lbnExportToExcel";
            // The body is built by hand and sent with HttpClient because the answer is a binary
            // workbook, not the text Site.Post returns.
            var body = string.Join("&", Enumerable.Range(0, f.Count / 2).Select(i => Uri.EscapeDataString(f[2 * i]) + "=" + Uri.EscapeDataString(f[2 * i + 1])));
            var response = c.PostAsync(path, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;

            // HSSFWorkbook reads the .xls answer; the keyword matches one employee, so the last
            // row is theirs.
            var sheet = new HSSFWorkbook(new MemoryStream(response.Content.ReadAsByteArrayAsync().Result)).GetSheetAt(0);
            var row = sheet.GetRow(sheet.LastRowNum);
            Assert.Equal("员工列表", sheet.SheetName);
            // Cells 0, 2, 3 and 4 hold the type label, the name, the on-the-job label and the shop
            // name; the shop name is read from va_Shop_Dict rather than fixed.
            Assert.Equal(new[] { "收银", "导出" + t, "在职", Text(Site.Scalar("SELECT Shop_Name FROM va_Shop_Dict WHERE Shop_Code='001'")) },
                new[] { row.GetCell(0).ToString(), row.GetCell(2).ToString(), row.GetCell(3).ToString(), row.GetCell(4).ToString() });
        }

        [Fact]
        public void W3_DefaultListShowsTheUsersOwnShopAndHidesTheSystemEmployee()
        {
            // Site.Scalar also runs statements that return nothing. One employee belongs to shop
            // 998; the other belongs to 001 but has Is_Show 0.
            Site.Scalar("INSERT INTO va_Employees(Employee_Code,Employee_Name,Shop_Code,Employee_Type,Status,Is_Show) VALUES (@p0,@p1,'998','1','1','1'),(@p2,@p3,'001','1','1','0')",
                "E" + t, "外店" + t, "H" + t, "隐藏" + t);
            string list = List(Basic + "employee_editlist.aspx");
            Assert.DoesNotContain("外店" + t, list);
            Assert.DoesNotContain("隐藏" + t, list);
            // No cell of the default list may hold the code 0000.
            Assert.DoesNotContain(">0000<", list);
            // An explicit shopcode search does list the other shop's employee, so only the default
            // list filters by shop.
            Assert.Contains("外店" + t, List(Basic + "employee_editlist.aspx?issearch=1&shopcode=998"));
        }

        [Fact]
        public void W4_MemberLevelSaveIsRefusedByTheLicenceAndTheListActionsWork()
        {
            // The two levels are inserted directly, with A as the default, because the edit page
            // refuses to save in this licence.
            Site.Scalar("INSERT INTO va_Member_Level_Dict(Level_Code,Level_Name,Level_Value,Is_Default,Status) VALUES (@p0,@p1,1,'1','1'),(@p2,@p3,2,'0','1')",
                "A" + t, "金卡" + t, "B" + t, "银卡" + t);
            var c = Site.NewClient();
            Assert.Equal("提示：免费版不支持该功能，请升级到更高级别的版本！", Site.Post(c, Basic + "memberlevel_edit.aspx?act=add",
                "txtLevelCode", "C" + t, "txtLevelName", "铜卡" + t, "txtLevelValue", "3"));
            // The refused add leaves no C row, and the refused update leaves A's name as it was.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Member_Level_Dict WHERE Level_Code=@p0", "C" + t)));
            Assert.Equal("提示：免费版不支持该功能，请升级到更高级别的版本！", Site.Post(c, Basic + "memberlevel_edit.aspx?act=update",
                "hfKey", "A" + t, "txtLevelName", "白金" + t, "txtLevelValue", "1"));
            Assert.Equal("金卡" + t, Text(Site.Scalar("SELECT Level_Name FROM va_Member_Level_Dict WHERE Level_Code=@p0", "A" + t)));

            string page = Basic + "memberlevel_editlist.aspx";
            Assert.Contains("金卡" + t, List(page));
            // Enable and Disable take a list of ids and count each update; Del refuses more than
            // one id and deletes a single one.
            Assert.Contains("更新成功 2 条", Callback(page, "Disable|A" + t + ",B" + t + "$|1"));
            Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_Member_Level_Dict WHERE Level_Code=@p0", "B" + t)));
            Assert.Contains("更新成功 1 条", Callback(page, "Enable|B" + t + "$|1"));
            Assert.Equal("1", Text(Site.Scalar("SELECT Status FROM va_Member_Level_Dict WHERE Level_Code=@p0", "B" + t)));
            Assert.Equal("每次只能选中一项进行删除！", Callback(page, "Del|A" + t + ",B" + t + "$|1"));
            Assert.Equal("删除成功！", Callback(page, "Del|B" + t + "$|1"));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Member_Level_Dict WHERE Level_Code=@p0", "B" + t)));
        }

        [Fact]
        public void W4_MemberLevelHeldByAMemberIsNotDeleted()
        {
            // Two statements in one batch; @p1 serves as both the level name and the member name,
            // and the member holds level M.
            Site.Scalar("INSERT INTO va_Member_Level_Dict(Level_Code,Level_Name,Level_Value,Is_Default,Status) VALUES (@p0,@p1,1,'0','1');"
                + " INSERT INTO va_Member_BasicInfo(MemberID,Member_Name,Level_Code,Shop_Code,Status) VALUES (@p2,@p1,@p0,'001','1')", "M" + t, "会员级" + t, "J6M" + t);
            Assert.Equal("删除失败：存在属于该级别的会员！", Callback(Basic + "memberlevel_editlist.aspx", "Del|M" + t + "$|1"));
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Member_Level_Dict WHERE Level_Code=@p0", "M" + t)));
        }

        [Fact]
        public void W5_ShopIsEditedSearchedDisabledAndEnabledButNotAddedPastTheLicenceLimit()
        {
            // A shop code of "9" plus the last 4 digits of t, five characters in all.
            string code = "9" + t.Substring(t.Length - 4);
            // The shop is inserted directly because the add page is refused at the licence limit;
            // finally removes it even when an assertion fails.
            Site.Scalar("INSERT INTO va_Shop_Dict(Shop_Code,Shop_Name,Input_Code,Status) VALUES (@p0,@p1,'MD','1')", code, "门店" + t);
            try
            {
                var c = Site.NewClient();
                // The count before the add attempt; it must be the same afterwards.
                int shops = Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Shop_Dict"));
                Assert.Equal("该版本的软件最多只能添加 1 个门店！", Site.Post(c, Basic + "shop_edit.aspx?act=add", "txtShopName", "新店" + t));
                Assert.Equal(shops, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Shop_Dict")));

                Assert.Contains("门店" + t, Site.Get(c, Basic + "shop_edit.aspx?shopcode=" + code).Content.ReadAsStringAsync().Result);
                Assert.Equal("01|[门店名称]该项不能为空!", Site.Post(c, Basic + "shop_edit.aspx?act=update", "hfKey", code, "txtShopName", ""));
                Assert.Equal("ok", Site.Post(c, Basic + "shop_edit.aspx?act=update", "hfKey", code, "txtShopName", "分店" + t));
                Assert.Equal("分店" + t, Text(Site.Scalar("SELECT Shop_Name FROM va_Shop_Dict WHERE Shop_Code=@p0", code)));

                string search = Basic + "shop_editlist.aspx?keywords=" + HttpUtility.UrlEncode("分店" + t);
                Assert.Contains("更新成功 1 条", Callback(search, "Disable|" + code + "$|1"));
                Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_Shop_Dict WHERE Shop_Code=@p0", code)));
                // With status=2 the disabled shop is listed under its disabled label; with
                // status=1 it is not listed.
                Assert.Contains("停用", List(search + "&status=2"));
                Assert.Contains("没有找到符合查询条件的记录", List(search + "&status=1"));
                Assert.Contains("更新成功 1 条", Callback(search, "Enable|" + code + "$|1"));
                Assert.Equal("1", Text(Site.Scalar("SELECT Status FROM va_Shop_Dict WHERE Shop_Code=@p0", code)));
            }
            finally
            {
                Site.Scalar("DELETE FROM va_Shop_Dict WHERE Shop_Code=@p0", code);
            }
        }

        // Form field -> setting, as system_config(_kc) post them.
        private static readonly string[,] Settings =
        {
            { "txtCompanyName", "COMPANY_NAME" }, { "txtCompanyPhone", "COMPANY_PHONE" }, { "txtCompanyAddress", "COMPANY_ADDRESS" },
            { "txtPointXSConsumeDonate", "POINT_XS_CONSUME_DONATE" }, { "txtPointXSEqualMoney", "POINT_XS_EQUAL_MONEY" },
            { "txtConsumeChargeCxTimeLimit", "CONSUMECHARGE_CX_TIMELIMIT" }, { "txtWalletChargeCxTimeLimit", "WALLETCHARGE_CX_TIMELIMIT" },
            { "txtOrderRemindFirstTimespan", "ORDERREMIND_FIRST_TIMESPAN" }, { "txtOrderRemindMinTimespan", "ORDERREMIND_MIN_TIMESPAN" },
            { "ddlChargeItemDisplayMode", "CHARGEITEM_DISPLAY_MODE" },
            { "ddlChargeItem_Apply_StockManage", "CHARGEITEM_APPLY_STOCKMANAGE" }, { "ddlGift_Apply_StockManage", "GIFT_APPLY_STOCKMANAGE" },
            { "ddlPrintWalletChargeBill", "PRINT_WALLET_CHARGE_BILL" }, { "ddlPrintConsumeChargeBill", "PRINT_CONSUME_CHARGE_BILL" },
            { "ddlNotifyMemberWhenCharged", "NOTIFY_MEMBER_WHEN_CHARGED" }, { "ddlNotifyMemberWhenWithdrawed", "NOTIFY_MEMBER_WHEN_WITHDRAWED" },
            { "ddlNotifyMemberWhenConsumed", "NOTIFY_MEMBER_WHEN_CONSUMED" }
        };

        /// <summary>
        /// An unknown key gives "", since Text turns a missing row into an empty string.
        /// </summary>
        private static string Setting(string key) { return Text(Site.Scalar("SELECT ConfigValue FROM va_System_Params WHERE ConfigKey=@p0", key)); }

        /// <summary>Saves the settings page with the stored values, some of them changed (field, value, ...).</summary>
        private static string SaveSettings(string page, params string[] changes)
        {
            var f = new List<string>();
            // Every field in Settings is posted because the page saves the whole form; a field not
            // named in changes is posted with its stored value.
            for (int i = 0; i < Settings.GetLength(0); i++)
            {
                // IndexOf finds the field in changes, and an even index makes sure the match is a
                // field name rather than a value; e.g. changes {"txtCompanyAddress","X"} gives at
                // 0, so "X" is posted.
                int at = Array.IndexOf(changes, Settings[i, 0]);
                f.Add(Settings[i, 0]);
                f.Add(at >= 0 && at % 2 == 0 ? changes[at + 1] : Setting(Settings[i, 1]));
            }
            // Each save uses a fresh client and posts to page?act=save; the answer text is
            // returned, "ok" on success.
            return Site.Post(Site.NewClient(), Basic + page + "?act=save", f.ToArray());
        }

        [Fact]
        public void W6_SettingsAreReadSavedAndCheckedOnBothPages()
        {
            // Both values the loop changes are kept so the finally block can write them back.
            string address = Setting("COMPANY_ADDRESS"), money = Setting("POINT_XS_EQUAL_MONEY");
            try
            {
                foreach (string page in new[] { "system_config.aspx", "system_config_kc.aspx" })
                {
                    Assert.Contains("value=\"" + Setting("COMPANY_NAME") + "\"", Site.Get(Site.NewClient(), Basic + page).Content.ReadAsStringAsync().Result);
                    // A negative donate value refuses the whole save: the address sent with it is
                    // not stored.
                    Assert.Equal("“积分兑换系系数1”必须大于或等于0.", SaveSettings(page, "txtCompanyAddress", "地址" + t, "txtPointXSConsumeDonate", "-1"));
                    Assert.DoesNotContain("地址" + t, Setting("COMPANY_ADDRESS"));

                    // A value that is not a number is saved as the default.
                    Assert.Equal("ok", SaveSettings(page, "txtCompanyAddress", page + t, "txtPointXSEqualMoney", "abc"));
                    Assert.Equal(page + t, Setting("COMPANY_ADDRESS"));
                    // "abc" for the money factor is stored as 10.
                    Assert.Equal("10", Setting("POINT_XS_EQUAL_MONEY"));
                    // The page field then shows the saved address, so the page reads the stored
                    // value.
                    Assert.Contains("value=\"" + page + t + "\"", Site.Get(Site.NewClient(), Basic + page).Content.ReadAsStringAsync().Result);
                }
            }
            finally
            {
                // The restore goes through system_config.aspx, and every other field is posted
                // with its stored value.
                SaveSettings("system_config.aspx", "txtCompanyAddress", address, "txtPointXSEqualMoney", money);
            }
        }

        [Fact]
        public void W6_SavingClearsTheCachedSettings()
        {
            // other flips the display mode between 1 and 2.
            string mode = Setting("CHARGEITEM_DISPLAY_MODE"), other = mode == "1" ? "2" : "1";
            // The path the response's request ended at: if the list page leads elsewhere under
            // another display mode, the path changes, which shows whether the new setting is in
            // force.
            Func<string> shown = () => Site.Get(Site.NewClient(), "bridedor/kc/chargeitem_list.aspx").RequestMessage.RequestUri.AbsolutePath;
            string before = shown();
            try
            {
                Assert.Equal("ok", SaveSettings("system_config_kc.aspx", "ddlChargeItemDisplayMode", other));
                Assert.Equal(other, Setting("CHARGEITEM_DISPLAY_MODE"));
                // If saving left the cached setting in place, the page would behave as before and
                // this assertion would fail.
                Assert.NotEqual(before, shown());
            }
            finally
            {
                SaveSettings("system_config_kc.aspx", "ddlChargeItemDisplayMode", mode);
            }
            // After the old mode is saved back, the page behaves as it did at the start.
            Assert.Equal(before, shown());
        }

        [Fact]
        public void W7_ZonesAndTablesAreAddedEditedAndTheZoneListFeedsTheTableForm()
        {
            var c = Site.NewClient();
            Assert.Equal("01|[餐区名称]该项不能为空!", Site.Post(c, Basic + "tablezone_edit.aspx?act=add", "txtZoneName", ""));
            Assert.Equal("ok", Site.Post(c, Basic + "tablezone_edit.aspx?act=add", "txtZoneName", "大厅" + t));
            // A second add with the same zone name is refused with a message naming the zone.
            Assert.Equal("系统中已经存在名称为[大厅" + t + "]的餐区！", Site.Post(c, Basic + "tablezone_edit.aspx?act=add", "txtZoneName", "大厅" + t));
            // The zone code is assigned by the page, so it is read back by name.
            string zone = Text(Site.Scalar("SELECT Zone_Code FROM va_Table_Zones WHERE Zone_Name=@p0", "大厅" + t));
            Assert.Equal("ok", Site.Post(c, Basic + "tablezone_edit.aspx?act=update", "hfKey", zone, "txtZoneName", "雅座" + t));
            Assert.Contains("雅座" + t, List(Basic + "tablezone_editlist.aspx"));

            Assert.Contains("雅座" + t, Site.Get(c, Basic + "table_edit.aspx").Content.ReadAsStringAsync().Result);
            string no = "T" + t;
            Assert.Equal("01|[台号]该项不能为空!", Site.Post(c, Basic + "table_edit.aspx?act=add",
                "ddlTableZone", zone, "txtTableNo", "", "txtTableName", "台" + t, "txtSeatingQuantity", "4", "ddlTableType", "1"));
            Assert.Equal("ok", Site.Post(c, Basic + "table_edit.aspx?act=add",
                "ddlTableZone", zone, "txtTableNo", no, "txtTableName", "台" + t, "txtSeatingQuantity", "4", "ddlTableType", "1"));
            Assert.Equal("ok", Site.Post(c, Basic + "table_edit.aspx?act=update",
                "hfKey", no, "ddlTableZone", zone, "txtTableNo", no, "txtTableName", "大台" + t, "txtSeatingQuantity", "8", "ddlTableType", "2"));
            // Table_Status and Table_Biz_Status are both 1 after the add, while the update changed
            // the name, seats and type.
            Assert.Equal("大台" + t + "|8|2|1|1|" + zone, Row("Table_Name,Seating_Quantity,Table_Type,Table_Status,Table_Biz_Status,Zone_Code", "FROM va_Tables WHERE Shop_Code='001' AND Table_No=@p0", no));

            // A disabled zone is no longer offered to the table form.
            Assert.Contains("更新成功 1 条", Callback(Basic + "tablezone_editlist.aspx", "Disable|" + zone + "$|1"));
            Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_Table_Zones WHERE Zone_Code=@p0", zone)));
            Assert.DoesNotContain("雅座" + t, Site.Get(c, Basic + "table_edit.aspx").Content.ReadAsStringAsync().Result);

            // A zone that still holds a table cannot be deleted; removing the table row directly
            // clears the way for the delete.
            Assert.Equal("删除失败：存在隶属于该餐区的餐台！", Callback(Basic + "tablezone_editlist.aspx", "Del|" + zone + "$|1"));
            Site.Scalar("DELETE FROM va_Tables WHERE Shop_Code='001' AND Table_No=@p0", no);
            Assert.Equal("删除成功！", Callback(Basic + "tablezone_editlist.aspx", "Del|" + zone + "$|1"));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Table_Zones WHERE Zone_Code=@p0", zone)));
        }

        [Fact]
        public void W8_UnitIsAddedEditedSearchedAndDeleted()
        {
            var c = Site.NewClient();
            Assert.Equal("01|[单位名称]该项不能为空!", Site.Post(c, Basic + "unit_edit.aspx?act=add", "txtUnitName", "", "txtInputCode", ""));
            // The input code is upper-cased, as for employees.
            Assert.Equal("ok", Site.Post(c, Basic + "unit_edit.aspx?act=add", "txtUnitName", "份" + t, "txtInputCode", "f" + t));
            // A duplicate unit name is refused even with an empty input code.
            Assert.Equal("系统中已经存在名称为[份" + t + "]的计价单位！", Site.Post(c, Basic + "unit_edit.aspx?act=add", "txtUnitName", "份" + t, "txtInputCode", ""));
            // Units are keyed by RID, which the update and the delete pass as hfKey and as the
            // callback id.
            string rid = Text(Site.Scalar("SELECT RID FROM va_Unit_Dict WHERE Unit_Name=@p0", "份" + t));
            Assert.Equal("F" + t, Text(Site.Scalar("SELECT Input_Code FROM va_Unit_Dict WHERE RID=@p0", rid)));

            Assert.Equal("ok", Site.Post(c, Basic + "unit_edit.aspx?act=update", "hfKey", rid, "txtUnitName", "盒" + t, "txtInputCode", "h" + t));
            Assert.Equal("盒" + t + "|H" + t, Row("Unit_Name,Input_Code", "FROM va_Unit_Dict WHERE RID=@p0", rid));

            // The keyword matches the new input code "H"+t.
            string search = Basic + "unit_editlist.aspx?keywords=" + HttpUtility.UrlEncode("H" + t);
            Assert.Contains("盒" + t, List(search));
            Assert.Equal("删除成功！", Callback(search, "Del|" + rid + "$|1"));
            Assert.Contains("没有找到符合查询条件的记录", List(search));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_Unit_Dict WHERE RID=@p0", rid)));
        }
    }
}
