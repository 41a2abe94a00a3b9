/*
 * Drives the web app's category, item, dish, import, sold-out and drop-down pages over HTTP, then
 * reads the database back through Site.Scalar to check what each page stored or answered. The
 * helpers imitate ASP.NET forms. Hidden scrapes a fetched page's hidden inputs, PostBack and
 * Upload send them back together with the test's own fields, and Callback sends a client-callback
 * request and strips the length prefix from the answer. Workbook builds Excel files in memory with
 * NPOI. Import runs a page's check step and submit step on one client, so the submit carries the
 * state of the checked page. Every name a test creates ends with the per-instance suffix t, and
 * rows are later found by that name.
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
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Web.Tests
{
    /// <summary>W9-W13: item categories, items and dishes, Excel imports, sold-out items, pickers and drop-down sources.</summary>
    public class ItemTests
    {
        /// <summary>
        /// Paths are relative to the site's /modules/ folder, as the dish search test shows when it
        /// strips that prefix from a redirected URI.
        /// </summary>
        private const string Goods = "bridedor/goods/", Mainbiz = "bridedor/mainbiz/";
        /// <summary>
        /// Random is not thread-safe, so every use of this shared instance locks on it, both in the
        /// constructor and in NewCategory.
        /// </summary>
        private static readonly Random Rnd = new Random();
        private readonly string t;

        public ItemTests()
        {
            // The suffix is the clock time plus three random digits, so 14:05:09 with Next
            // returning 7 gives "140509007". It keeps names unique across instances and runs,
            // because Rid, Code and Row look rows up by name.
            lock (Rnd) { t = DateTime.Now.ToString("HHmmss") + Rnd.Next(1000).ToString("D3"); }
        }

        /// <summary>
        /// Convert.ToString gives an empty string for null, and DBNull also converts to an empty
        /// string, so a missing row compares as "" rather than throwing.
        /// </summary>
        private static string Text(object o) { return Convert.ToString(o); }

        private static string Row(string columns, string fromWhere, params object[] values)
        {
            // Runs one scalar query per column and joins the answers with '|', so
            // "Item_Type,Status" might give "3|1". Columns are split on commas, so a column
            // expression must not contain one; COUNT(*) and MIN(x) are fine. Decimals keep their
            // database scale, which is why prices compare as "8.00".
            return string.Join("|", columns.Split(',').Select(col => Text(Site.Scalar("SELECT " + col + " " + fromWhere, values))));
        }

        private static string Html(HttpClient c, string path) { return Site.Get(c, path).Content.ReadAsStringAsync().Result; }

        /// <summary>The hidden fields of a page (view state, event validation), name, value, ..., less those the fields set.</summary>
        private static List<string> Hidden(string html, params string[] fields)
        {
            // The fields alternate name, value, so the even positions are the names the caller
            // sets. Those names are dropped from the page's hidden fields, so each is sent once,
            // with the caller's value.
            var set = new HashSet<string>(fields.Where((x, i) => i % 2 == 0));
            var f = new List<string>();
            foreach (Match input in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>"))
            {
                // The patterns need double-quoted attributes. A hidden input without a value
                // attribute is sent with an empty value.
                Match name = Regex.Match(input.Value, "name=\"([^\"]*)\""), value = Regex.Match(input.Value, "value=\"([^\"]*)\"");
                // Attribute values are HTML-encoded in the page, so they are decoded back before
                // being posted.
                if (name.Success && !set.Contains(name.Groups[1].Value)) { f.Add(name.Groups[1].Value); f.Add(value.Success ? HttpUtility.HtmlDecode(value.Groups[1].Value) : ""); }
            }
            return f;
        }

        /// <summary>Posts the page (html) back to itself with its hidden fields and the given fields, as its form does.</summary>
        private static HttpResponseMessage PostBack(HttpClient c, string path, string html, params string[] fields)
        {
            // The page's hidden fields come first and the caller's fields follow. A trailing name
            // without a value is dropped by the pairing loop.
            var f = Hidden(html, fields).Concat(fields).ToList();
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < f.Count; i += 2) { pairs.Add(new KeyValuePair<string, string>(f[i], f[i + 1])); }
            return c.PostAsync(path, new FormUrlEncodedContent(pairs)).Result;
        }

        /// <summary>A multipart post of the page (html) with one file, as its upload form does.</summary>
        private static string Upload(HttpClient c, string path, string html, string fileField, string fileName, byte[] file, params string[] fields)
        {
            var content = new MultipartFormDataContent();
            var f = Hidden(html, fields).Concat(fields).ToList();
            // Each text field becomes its own UTF-8 part named after the field.
            for (int i = 0; i + 1 < f.Count; i += 2) { content.Add(new StringContent(f[i + 1], Encoding.UTF8), f[i]); }
            // The file part goes last under the given file name. The pages judge the format by
            // that name, as the picture and import tests show by sending the same bytes under
            // other extensions.
            content.Add(new ByteArrayContent(file), fileField, fileName);
            return c.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>The list page's client callback ("act|ids$arg|page"), the answer without its "n|" frame.</summary>
        private static string Callback(string path, string param)
        {
            // A fresh client fetches the page first, so the callback carries that page's view
            // state and validation fields.
            var c = Site.NewClient();
            var f = Hidden(Html(c, path));
            // __CALLBACKID names the page itself, and __CALLBACKPARAM carries the action string.
            f.AddRange(new[] { "__CALLBACKID", "__Page", "__CALLBACKPARAM", param });
            string r = Site.Post(c, path, f.ToArray());
            int bar = r.IndexOf('|');
            // The answer starts with a number n and a bar, and the text after the bar is skipped
            // by n more characters. For "2|okresult", bar is 1 and n is 2, so Substring(4) gives
            // "result".
            return r.Substring(bar + 1 + int.Parse(r.Substring(0, bar)));
        }

        /// <summary>
        /// Asks for page 1 with no ids, which returns the first page of the list's rows.
        /// </summary>
        private static string List(string path) { return Callback(path, "CompletePageTo||1"); }

        /// <summary>A workbook (.xls or .xlsx) whose rows are given as "cell|cell|...", the first row the header.</summary>
        private static byte[] Workbook(bool xlsx, params string[] rows)
        {
            // A true value builds an .xlsx workbook through XSSF, and false builds a binary .xls
            // through HSSF, so the same rows can test both import formats.
            IWorkbook wb = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
            ISheet sheet = wb.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                string[] cells = rows[r].Split('|');
                IRow row = sheet.CreateRow(r);
                // Every cell is written as text, numbers included, so the import pages must accept
                // numeric strings. An empty cell from "||" is still created, as an empty string.
                for (int col = 0; col < cells.Length; col++) { row.CreateCell(col).SetCellValue(cells[col]); }
            }
            using (var ms = new MemoryStream()) { wb.Write(ms); return ms.ToArray(); }
        }

        /// <summary>Checks the file on the import page, then imports it with the option (1 global, 2 this shop).</summary>
        private static string Import(string page, string option, string fileName, byte[] file)
        {
            var c = Site.NewClient();
            // The check post sends the file with btnCheckData set.
            string check = Upload(c, page, Html(c, page), "fuFile", fileName, file, "btnCheckData", "x");
            // If the check's pass message is missing, the check page is returned as it is, so
            // callers can assert on its error text.
            if (!check.Contains("数据校验通过")) { return check; }
            // The submit posts back the check page itself on the same client, with the import
            // option and btnSubmit set.
            return PostBack(c, page, check, "ddlImportOption", option, "btnSubmit", "x").Content.ReadAsStringAsync().Result;
        }

        /// <summary>A new goods category (typed code with a leading zero) of the item type, through its edit page.</summary>
        private static string NewCategory(string itemType, string name)
        {
            string code;
            // The code is "0" plus five digits, such as "012345". The loop draws again while that
            // code already exists. The leading zero is what the unquoted-code test relies on.
            do { lock (Rnd) { code = "0" + Rnd.Next(10000, 99999); } }
            while (Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", code)) > 0);
            // Asserts "ok" here, so any test that builds on a category fails at the point the
            // category could not be created.
            Assert.Equal("ok", Site.Post(Site.NewClient(), Goods + "chargeitem_category_edit.aspx?act=add",
                "txtCategoryCode", code, "txtCategoryName", name, "ddlItemType", itemType));
            return code;
        }

        private static string ItemCode(string editPage)
        {
            // Scrapes the code the edit page proposes. The pattern needs value to come before name
            // in the input tag; otherwise the result is an empty string.
            return Regex.Match(Html(Site.NewClient(), editPage), "value=\"([^\"]*)\" name=\"txtItemCode\"").Groups[1].Value;
        }

        /// <summary>Adds an item through goods/chargeitem_edit; the page's answer.</summary>
        private static string AddItem(string shop, string category, string itemType, string name, decimal price, decimal memberPrice)
        {
            // The category is sent as "code|type", matching the values of the page's category
            // drop-down. The input code is "x" plus the name's length, so it is not derived from
            // the name.
            return Site.Post(Site.NewClient(), Goods + "chargeitem_edit.aspx?act=add", "hfShopCode", shop,
                "txtItemCode", ItemCode(Goods + "chargeitem_edit.aspx?shopcode=" + shop), "txtItemName", name, "txtInputCode", "x" + name.Length,
                "txtUnit", "瓶", "ddlCategory", category + "|" + itemType, "txtPrice", price.ToString(), "txtPurchasePrice", "1",
                "ddlCommisionType", "0", "txtCommisionXS", "0", "ddlIsSupportSaleStrategy", "1", "ddlStockManage", "0",
                "txtMinLevelNumber", "0", "txtMemberDiscount", "1", "txtMemberPrice", memberPrice.ToString(), "txtRemark", "", "txtItemImage", "");
        }

        /// <summary>Adds a dish through mainbiz/chargeItem_edit (sub-item: type, category, code, name, unit, unit cost, quantity).</summary>
        private static string AddDish(string shop, string category, string name, params string[] subItem)
        {
            var f = new List<string> { "hfShopCode", shop, "txtItemCode", ItemCode(Mainbiz + "chargeItem_edit.aspx?shopcode=" + shop),
                "txtItemName", name, "txtInputCode", "cp", "txtUnit", "份", "ddlCategory", category, "txtPrice", "30",
                "ddlCommisionType", "0", "txtCommisionXS", "0", "ddlIsSupportSaleStrategy", "1", "txtMemberDiscount", "1",
                "txtMemberPrice", "0", "txtRemark", "", "ddlIsBackProcess", "1", "txtItemImage", "", "ddlStars", "3", "txtItemDesc", "" };
            // Sub-item fields are added only when exactly seven values are given. W12 passes none,
            // so its dishes are saved without sub-items.
            if (subItem.Length == 7)
            {
                // hfAmount is sent as 0, yet W10 finds Costs stored as 5.00 for unit cost 2.5 and
                // quantity 2, so the page computes the cost itself.
                f.AddRange(new[] { "hfItemType", subItem[0], "hfItemCategory", subItem[1], "hfItemCode", subItem[2], "hfItemName", subItem[3],
                    "hfUnit", subItem[4], "hfPrice", subItem[5], "txtQuantity", subItem[6], "hfAmount", "0" });
            }
            return Site.Post(Site.NewClient(), Mainbiz + "chargeItem_edit.aspx?act=add", f.ToArray());
        }

        private static string NewDishCategory(string name)
        {
            // The dish category page takes only a name, so the new code is read back by that name.
            // This needs the name to be unique, which t provides.
            Assert.Equal("ok", Site.Post(Site.NewClient(), Mainbiz + "food_category_edit.aspx?act=add", "txtCategoryName", name));
            return Text(Site.Scalar("SELECT Category_Code FROM va_ChargeItem_Category_Dict WHERE Category_Name=@p0", name));
        }

        /// <summary>
        /// Rid and Code find an item by name alone and return "" when no row matches.
        /// </summary>
        private static string Rid(string name) { return Text(Site.Scalar("SELECT RID FROM va_ChargeItem_Dict WHERE Item_Name=@p0", name)); }

        private static string Code(string name) { return Text(Site.Scalar("SELECT Item_Code FROM va_ChargeItem_Dict WHERE Item_Name=@p0", name)); }

        [Fact]
        public void W9_CategoriesAreAddedEditedListedDisabledAndDeleted()
        {
            var c = Site.NewClient();
            // Validation errors come back as "01|" followed by the message, while success is the
            // bare "ok".
            Assert.Equal("01|[分类名称]该项不能为空!", Site.Post(c, Goods + "chargeitem_category_edit.aspx?act=add",
                "txtCategoryCode", "0", "txtCategoryName", "", "ddlItemType", "2"));
            string code = NewCategory("2", "分类" + t);
            // The update changes both the name and the item type, from 2 to 5, because no item
            // uses the category yet.
            Assert.Equal("ok", Site.Post(c, Goods + "chargeitem_category_edit.aspx?act=update", "hfKey", code, "txtCategoryName", "类别" + t, "ddlItemType", "5"));
            // Expects the new name and type, with Is_SysDefine 0 and Status 1.
            Assert.Equal("类别" + t + "|5|0|1", Row("Category_Name,Item_Type,Is_SysDefine,Status", "FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", code));
            Assert.Contains("类别" + t, List(Goods + "chargeitem_category_editlist.aspx"));

            // Disable sets Status to 2, which the next line checks in the database.
            Assert.Contains("更新成功 1 条", Callback(Goods + "chargeitem_category_editlist.aspx", "Disable|" + code + "$|1"));
            Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", code)));
            Assert.Equal("删除成功！", Callback(Goods + "chargeitem_category_editlist.aspx", "Del|" + code + "$|1"));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", code)));

            // Dish categories take the next code among the dish categories and the dish type.
            string food = NewDishCategory("菜类" + t);
            // A new dish category gets item type 3 and status 1.
            Assert.Equal("3|1", Row("Item_Type,Status", "FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", food));
            Assert.Equal("ok", Site.Post(c, Mainbiz + "food_category_edit.aspx?act=update", "hfKey", food, "txtCategoryName", "菜系" + t));
            Assert.Contains("菜系" + t, List(Mainbiz + "food_category_editlist.aspx"));
        }

        [Fact]
        public void W9_CategoryInUseCanNeitherBeDeletedNorChangeItsType()
        {
            string code = NewCategory("2", "在用" + t);
            // One goods item in the category is enough to block both the delete and the type
            // change below.
            Assert.Equal("ok", AddItem("001", code, "2", "商品" + t, 5, 0));

            Assert.Equal("删除失败：有隶属于该分类的商品/项目，暂时不能删除！", Callback(Goods + "chargeitem_category_editlist.aspx", "Del|" + code + "$|1"));
            Assert.Equal("有隶属于该分类的商品/项目，暂时不能修改分类性质！", Site.Post(Site.NewClient(), Goods + "chargeitem_category_edit.aspx?act=update",
                "hfKey", code, "txtCategoryName", "在用" + t, "ddlItemType", "1"));
            // The refused update leaves the type at 2.
            Assert.Equal("2", Text(Site.Scalar("SELECT Item_Type FROM va_ChargeItem_Category_Dict WHERE Category_Code=@p0", code)));
        }

        [Fact]
        public void W10_ItemIsAddedEditedSearchedDisabledMadeGlobalAndDeleted()
        {
            string category = NewCategory("2", "饮料" + t);
            // A member price of 9 above the price of 8 is refused, and nothing is stored, so the
            // same name can be added next.
            Assert.Equal("01|会员价不能大于非会员价.", AddItem("001", category, "2", "果汁" + t, 8, 9));
            Assert.Equal("ok", AddItem("001", category, "2", "果汁" + t, 8, 6));
            string rid = Rid("果汁" + t);
            // The category decides the type; goods always keep stock.
            Assert.Equal("2|1|001|8.00|6.00", Row("Item_Type,Is_StockManage,Shop_Code,Price,Member_Price", "FROM va_ChargeItem_Dict WHERE RID=@p0", rid));
            // Adding the same name again is refused, even in the same category.
            Assert.Equal("系统中已经存在名称为[果汁" + t + "]的项目！", AddItem("001", category, "2", "果汁" + t, 8, 6));

            Assert.Equal("ok", Site.Post(Site.NewClient(), Goods + "chargeitem_edit.aspx?act=update", "hfKey", rid, "txtItemName", "橙汁" + t,
                "txtInputCode", "cz", "txtUnit", "杯", "ddlCategory", category + "|2", "txtPrice", "9.5", "txtPurchasePrice", "2",
                "ddlCommisionType", "1", "txtCommisionXS", "0.1", "ddlIsSupportSaleStrategy", "0", "ddlStockManage", "1",
                "txtMinLevelNumber", "3", "txtMemberDiscount", "0.9", "txtMemberPrice", "0", "txtRemark", "", "txtItemImage", ""));
            // The input code "cz" is stored upper-cased as "CZ", and the price 9.5 is stored as
            // "9.50".
            Assert.Equal("橙汁" + t + "|CZ|杯|9.50|1|0.10", Row("Item_Name,Input_Code,Unit,Price,Commision_Type,Commision_XS", "FROM va_ChargeItem_Dict WHERE RID=@p0", rid));

            string search = Goods + "list_template.aspx?range=1&searchfield=1&searchtype=1&keywords=" + HttpUtility.UrlEncode("橙汁" + t);
            Assert.Contains("橙汁" + t, List(search));
            // Appending "x" to the keywords makes the search match nothing.
            Assert.Contains("没有找到符合查询条件的记录", List(search + "x"));
            Assert.Contains("更新成功 1 条", Callback(search, "Disable|" + rid + "$|1"));
            Assert.Equal("2", Text(Site.Scalar("SELECT Status FROM va_ChargeItem_Dict WHERE RID=@p0", rid)));
            // Converting to global moves the item to shop code "000".
            Assert.Contains("转换成功 1 条", Callback(search, "ConvertToGlobal|" + rid + "$|1"));
            Assert.Equal("000", Text(Site.Scalar("SELECT Shop_Code FROM va_ChargeItem_Dict WHERE RID=@p0", rid)));
            Assert.Contains("橙汁" + t, List(Goods + "list_template.aspx?category=" + category));
            // The delete goes through the unfiltered list page, by RID.
            Assert.Equal("删除成功！", Callback(Goods + "list_template.aspx", "Del|" + rid + "$|1"));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_ChargeItem_Dict WHERE RID=@p0", rid)));
        }

        [Fact]
        public void W10_DishWithSubItemIsSavedShownInTheMenuSearchedAndExported()
        {
            string material = NewCategory("4", "原料" + t);
            Assert.Equal("ok", AddItem("001", material, "4", "鸡翅" + t, 3, 0));
            string food = NewDishCategory("热菜" + t);
            // The dish is added to shop 000 with one type-4 sub-item: unit cost 2.5 and quantity
            // 2.
            Assert.Equal("ok", AddDish("000", food, "鸡翅煲" + t, "4", material, Code("鸡翅" + t), "鸡翅" + t, "份", "2.5", "2"));
            string rid = Rid("鸡翅煲" + t);
            Assert.Equal("3|000|3", Row("Item_Type,Shop_Code,Stars", "FROM va_ChargeItem_Dict WHERE RID=@p0", rid));
            // The sub-item row stores cost 2.5 × 2 = 5.00.
            Assert.Equal("鸡翅" + t + "|2.50|2.00|5.00", Row("Item_Name,Purchase_Price,Quantity,Costs",
                "FROM va_ChargeItem_SubItems WHERE Master_Item_Code=@p0", Code("鸡翅煲" + t)));

            // The edit page carries the sub-item rows, so saving it again keeps them.
            string edit = Html(Site.NewClient(), Mainbiz + "chargeItem_edit.aspx?RID=" + rid);
            Assert.Contains("name=\"hfItemName\" value=\"鸡翅" + t + "\"", edit);
            Assert.Contains("name=\"txtQuantity\" value=\"2.00\"", edit);

            // The menu page shows the category in bold before its dishes.
            Assert.Matches("热菜" + t + "</b>.*鸡翅煲" + t, Html(Site.NewClient(), Mainbiz + "uc_foodmenu_prototype2.aspx"));
            Assert.Contains("鸡翅煲" + t, List(Mainbiz + "food_list.aspx?category=" + food));

            // The search keeps the range of the list it was made from.
            var c = Site.NewClient();
            string page = Mainbiz + "food_editlist.aspx";
            // The search posts back with every filter empty except the keywords. The final request
            // URI is then read to see where the page sent the client.
            var found = PostBack(c, page, Html(c, page), "ddlItemType", "", "ddlCategory", "", "ddlChargeItemStatus", "", "ddlSearchField", "1",
                "txtKeyWords", "鸡翅煲" + t, "btnSearch", "查询");
            Assert.Contains("keywords=", found.RequestMessage.RequestUri.Query);
            // That URI includes /modules/, which is stripped so the path can be passed back to
            // List.
            Assert.Contains("鸡翅煲" + t, List(found.RequestMessage.RequestUri.PathAndQuery.Substring("/modules/".Length)));
            var found1 = PostBack(c, page + "?range=1", Html(c, page + "?range=1"), "ddlItemType", "", "ddlCategory", "", "ddlChargeItemStatus", "",
                "ddlSearchField", "1", "txtKeyWords", "x", "btnSearch", "查询");
            // A search made from the list opened with range=1 keeps range=1 in its URI.
            Assert.Contains("range=1", found1.RequestMessage.RequestUri.Query);

            // The export link is a postback event, not a button, so only __EVENTTARGET is sent.
            var export = PostBack(c, page, Html(c, page), "__EVENTTARGET", "lbnExportToExcel");
            Assert.Equal("application/vnd.ms-excel", export.Content.Headers.ContentType.MediaType);
            ISheet sheet = new HSSFWorkbook(new MemoryStream(export.Content.ReadAsByteArrayAsync().Result)).GetSheetAt(0);
            // Row 0 is the header, so rows 1 through LastRowNum are read. Column 2 holds the item
            // names.
            Assert.Contains(Enumerable.Range(1, sheet.LastRowNum).Select(r => sheet.GetRow(r).GetCell(2).StringCellValue), n => n == "鸡翅煲" + t);
        }

        [Fact]
        public void W10_PictureIsUploadedWithItsThumbnails()
        {
            // One embedded image is used both as a valid picture and, under a .txt name, as a file
            // the page must refuse.
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAeCAMAAABpA6zvAAAAWlBMVEX/AAD2AAjtABHkABrbACPTACvKADTBAD24AEavAE+nAFeeAGCVAGmMAHKDAHt7AINyAIxpAJVgAJ5XAKdPAK9GALg9AME0AMorANMjANsaAOQRAO0IAPYAAP/QmGs0AAAATUlEQVQ4y43BhQGAMADAsOIMl+Hw/5u80ASsRCKVyCRyiUKilKgkaokg0Ui0Ep1ELzFIjBKTxCyxSKwSUWKT2CUOiVPikrglHolX4pN+Fc9D+RDTuHMAAAAASUVORK5CYII=");
            var c = Site.NewClient();
            string page = Goods + "chargeitem_uploadpic.aspx";
            Assert.Contains("文件格式错误!", Upload(c, page, Html(c, page), "upFileObj", "a.txt", png, "Button1", "x"));
            string answer = Upload(c, page, Html(c, page), "upFileObj", "dish.png", png, "Button1", "x");
            // The stored file name is read from the onUploaded script call in the answer. If that
            // call is missing, the result is "", which the next assertion rejects.
            string file = Regex.Match(answer, @"onUploaded\('(\d+_\w+\.png)'\)").Groups[1].Value;
            Assert.NotEqual("", file);
            foreach (string size in new[] { "src", "s", "m", "l" })
            {
                var r = Site.Get(c, "/resources/pics/chargeitem/" + size + "/" + file);
                Assert.Equal(System.Net.HttpStatusCode.OK, r.StatusCode);
                // 0x89 is the first byte of the PNG signature, so each size is served as a PNG.
                Assert.Equal(0x89, r.Content.ReadAsByteArrayAsync().Result[0]);
            }
        }

        [Fact]
        public void W10_QuickChargeItemsStayOutOfTheDictionaryPagesAndKcListFollowsTheDisplayMode()
        {
            var c = Site.NewClient();
            // The quick-charge item with code 00000 cannot be opened in the goods edit page.
            Assert.Equal("不允许在此处编辑快速收银项目!", Html(c, Goods + "chargeitem_edit.aspx?RID=" + Text(Site.Scalar("SELECT RID FROM va_ChargeItem_Dict WHERE Item_Code='00000'"))).Trim());
            Assert.DoesNotContain("快速收银专用项目", List(Goods + "list_template.aspx"));
            // New item codes start at 10001 or above, so they never meet the quick-charge code.
            Assert.True(int.Parse(ItemCode(Goods + "chargeitem_edit.aspx")) >= 10001);

            // The display mode parameter decides which list page both kc pages end up on.
            string mode = Text(Site.Scalar("SELECT ConfigValue FROM va_System_Params WHERE ConfigKey='CHARGEITEM_DISPLAY_MODE'"));
            string shown = (mode == "1" ? "chargeitem_text_list.aspx" : "chargeitem_list.aspx");
            foreach (string page in new[] { "chargeitem_list.aspx", "chargeitem_text_list.aspx" })
            {
                // Both pages must finish on the same page, so the other one redirects to it.
                Assert.EndsWith(shown, Site.Get(c, "bridedor/kc/" + page).RequestMessage.RequestUri.AbsolutePath);
            }
        }

        [Fact]
        public void W10_KcListFiltersOnAnUnquotedCategoryCodeAsSqlServerDoes()
        {
            // The page writes Category_Code=0xxxx without quotes: SQL Server compares the column as a number.
            string category = NewCategory("2", "酒水" + t), other = NewCategory("2", "茶水" + t);
            Assert.Equal("ok", AddItem("001", category, "2", "啤酒" + t, 6, 0));
            Assert.Equal("ok", AddItem("001", other, "2", "绿茶" + t, 6, 0));
            // Only the first category's beer may appear. The tea in the other zero-led category
            // shows that the filter does not match every category.
            string list = List("bridedor/kc/chargeitem_text_list.aspx?category=" + category);
            Assert.Contains("啤酒" + t, list);
            Assert.DoesNotContain("绿茶" + t, list);
        }

        [Fact]
        public void W11_GoodsAndDishesAreImportedFromXlsAndXlsx()
        {
            string head = "项目类型|所属分类|项目名称|单位|单价|提成类型|提成系数/金额|会员折扣";
            // The second row is a service with empty commission and discount cells.
            byte[] goods = Workbook(false, head, "商品|导入饮品" + t + "|苹果汁" + t + "|杯|8|按比例计提|0.1|0.9", "服务|导入服务" + t + "|包间费" + t + "|次|100|||");
            // Option 2 imports into this shop, which shows up as shop code 001 on the next line.
            Assert.Contains("共 2 条记录， 全部导入成功！", Import(Goods + "chargeitem_import.aspx", "2", "goods.xls", goods));
            // Commission type 1 with 0.10 and discount 0.90 come from the sheet. The input code is
            // the name's pinyin initials with t kept as digits.
            Assert.Equal("2|001|1|0.10|0.90|PGZ" + t, Row("Item_Type,Shop_Code,Commision_Type,Commision_XS,Member_Discount,Input_Code", "FROM va_ChargeItem_Dict WHERE Item_Name=@p0", "苹果汁" + t));
            // The import creates the category named in the sheet, with type 1 for a service. The
            // empty commission cells give type 0 and 0.00.
            Assert.Equal("导入服务" + t + "|1|0|0.00", Row("c.Category_Name,c.Item_Type,d.Commision_Type,d.Commision_XS", "FROM va_ChargeItem_Dict d, va_ChargeItem_Category_Dict c WHERE d.Category_Code=c.Category_Code AND d.Item_Name=@p0", "包间费" + t));

            // A second import of the same names fails row by row; the failures are listed on the errors page.
            var c = Site.NewClient();
            string page = Goods + "chargeitem_import.aspx";
            // The check passes despite the duplicate name, because duplicates are found only at
            // submit, row by row.
            string check = Upload(c, page, Html(c, page), "fuFile", "goods.xlsx", Workbook(true, head, "商品|导入饮品" + t + "|苹果汁" + t + "|杯|8|不计提|0|"), "btnCheckData", "x");
            Assert.Contains("成功导入 0 条，失败 1 条", PostBack(c, page, check, "ddlImportOption", "2", "btnSubmit", "x").Content.ReadAsStringAsync().Result);
            // The errors page is read with the same client that ran the import.
            Assert.Contains("系统中已经存在名称为[苹果汁" + t + "]", Html(c, Goods + "chargeitem_importerrors.aspx"));

            byte[] dishes = Workbook(true, "所属分类|菜品名称|单位|单价|提成类型|提成系数/金额|会员折扣", "导入凉菜" + t + "|拍黄瓜" + t + "|份|12|不计提||1");
            // The dish sheet has no type column. Option 1 imports it as global, giving type 3 and
            // shop 000 on the next line.
            Assert.Contains("全部导入成功", Import(Mainbiz + "food_import.aspx", "1", "dishes.xlsx", dishes));
            Assert.Equal("3|000|12.00|0|0.00", Row("Item_Type,Shop_Code,Price,Commision_Type,Commision_XS", "FROM va_ChargeItem_Dict WHERE Item_Name=@p0", "拍黄瓜" + t));
        }

        [Fact]
        public void W11_ImportCheckStopsAtTheFirstBadRow()
        {
            string head = "项目类型|所属分类|项目名称|单位|单价|提成类型|提成系数/金额|会员折扣";
            // The first data row is valid and the second has an invalid type. Counting the header
            // as row 1, the bad row is row 3.
            byte[] bad = Workbook(true, head, "商品|导入" + t + "|西瓜汁" + t + "|杯|9|不计提|0|", "饮料|导入" + t + "|芒果汁" + t + "|杯|9|不计提|0|");
            string answer = Import(Goods + "chargeitem_import.aspx", "2", "bad.xlsx", bad);
            Assert.Contains("校验未通过：第 3 行：项目类型必须为", answer);
            // A failed check leaves the import button disabled.
            Assert.Contains("name=\"btnSubmit\" value=\"导入\" disabled=\"disabled\"", answer);
            // The same bytes under a .csv name are refused by format.
            Assert.Contains("文件格式错误", Import(Goods + "chargeitem_import.aspx", "2", "bad.csv", bad));
            // Nothing is imported, not even the valid first row, because the check stops the whole
            // file.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_ChargeItem_Dict WHERE Item_Name=@p0", "西瓜汁" + t)));
        }

        [Fact]
        public void W11_GiftsAreImportedStockImportIsRefusedByTheLicenceAndBillNumbersCount()
        {
            Assert.Contains("全部导入成功", Import("bridedor/gift/gift_import.aspx", "2", "gifts.xls", Workbook(false, "名称|单位", "保温杯" + t + "|个", "雨伞" + t + "|把")));
            // Gifts imported with option 2 go to shop 001 with Item_Type 2, and the input code
            // comes from the name's initials.
            Assert.Equal("个|001|2|BWB" + t, Row("Unit,Shop_Code,Item_Type,Input_Code", "FROM va_Gift_Dict WHERE Item_Name=@p0", "保温杯" + t));
            Assert.Contains("校验未通过：第 2 行：单位不能为空！", Import("bridedor/gift/gift_import.aspx", "2", "gifts.xlsx", Workbook(true, "名称|单位", "围裙" + t + "|")));

            byte[] stock = Workbook(true, "品名|库存数量", "保温杯" + t + "|10");
            foreach (string page in new[] { Goods + "chargeitem_stock_import.aspx", "bridedor/gift/gift_stock_import.aspx" })
            {
                // Both stock import pages answer with the licence refusal for the same file.
                Assert.Contains("不支持该功能，请升级到更高级别的版本", Import(page, "1", "stock.xlsx", stock));
            }

            var c = Site.NewClient();
            string first = Html(c, "bridedor/gift/chargeitem_get_newbillno.aspx?billtype=1"), next = Html(c, "bridedor/gift/chargeitem_get_newbillno.aspx?billtype=1");
            // A type-1 bill number is R, the shop code 001 and eight digits.
            Assert.Matches(@"^R001\d{8}$", first);
            // Dropping the letter leaves a number, and two calls in a row must give consecutive
            // numbers.
            Assert.Equal(long.Parse(first.Substring(1)) + 1, long.Parse(next.Substring(1)));
            Assert.StartsWith("C001", Html(c, "bridedor/gift/chargeitem_get_newbillno.aspx?billtype=2"));
            // An unknown bill type answers "error".
            Assert.Equal("error", Html(c, "bridedor/gift/chargeitem_get_newbillno.aspx?billtype=9"));
        }

        [Fact]
        public void W12_DishesAreSoldOutFromThePickersListedAndDeleted()
        {
            string food = NewDishCategory("沽清" + t);
            // One dish is in shop 001 and the other is global, so the sold-out rows can be checked
            // for which shop they record.
            Assert.Equal("ok", AddDish("001", food, "鱼头" + t));
            Assert.Equal("ok", AddDish("000", food, "鱼尾" + t));
            string head = Code("鱼头" + t), tail = Code("鱼尾" + t);
            var c = Site.NewClient();
            // An empty key string is refused with the "01|" error format.
            Assert.Equal("01|请选择要添加的项目!", Site.Post(c, Mainbiz + "selloutitem_takeitems.aspx?act=add", "keyString", ""));
            Assert.Equal("ok", Site.Post(c, Mainbiz + "selloutitem_takeitems.aspx?act=add", "keyString", head + "," + tail));
            // The other pickers add the same way; an item already sold out stays one row.
            Assert.Equal("ok", Site.Post(c, Mainbiz + "food-edit-getchargeitems.aspx?act=add", "keyString", head));
            Assert.Equal("ok", Site.Post(c, "bridedor/datasrc/get_chargeitems.aspx?act=add", "keyString", tail));
            // Adding the head dish twice still leaves one row, which keeps the dish's shop 001 and
            // its name.
            Assert.Equal("1|001|鱼头" + t, Row("COUNT(*),MIN(Shop_Code),MIN(Item_Name)", "FROM va_SellOut_Items WHERE Item_Code=@p0", head));

            // "get" answers the codes the picker's search found, read from the page's own form post.
            string search = Mainbiz + "selloutitem_takeitems.aspx?searchfield=1&keywords=" + HttpUtility.UrlEncode("鱼尾" + t);
            // The posted-back search page answers only the tail's code, because the keywords match
            // only that dish.
            Assert.Equal(tail, PostBack(c, search + "&act=get", Html(c, search)).Content.ReadAsStringAsync().Result);

            // The list is filtered on t alone, so it shows this test's dishes.
            string list = Mainbiz + "selloutitem_editlist.aspx?keywords=" + HttpUtility.UrlEncode(t);
            Assert.Contains("鱼头" + t, List(list));
            string rid = Text(Site.Scalar("SELECT RID FROM va_SellOut_Items WHERE Item_Code=@p0", tail));
            // The delete uses the sold-out row's RID, not the dish's.
            Assert.Contains("删除成功", Callback(list, "Del|" + rid + "$|1"));
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_SellOut_Items WHERE Item_Code=@p0", tail)));
        }

        [Fact]
        public void W13_DropDownSourcesAnswerItemsGiftsUnitsAndInputCodes()
        {
            string category = NewCategory("2", "下拉" + t);
            Assert.Equal("ok", AddItem("001", category, "2", "雪碧" + t, 6.5m, 0));
            var c = Site.NewClient();
            string src = "bridedor/smartdropdownlist_datasrc/";
            string items = Html(c, src + "get_chargeitems.aspx?range=1&itemtype=2,4&keywords=" + HttpUtility.UrlEncode("雪碧" + t));
            // "1|" starts an answer with rows and "0|" an empty one.
            Assert.StartsWith("1|<table", items);
            Assert.Contains("<td align='left'>雪碧" + t + "</td>", items);
            // Each row carries its category code in a hidden field.
            Assert.Contains("name='hfItemCategory' value='" + category + "'", items);
            // Range 2 misses the item added to shop 001, and item type 3 misses the type-2 item.
            Assert.StartsWith("0|", Html(c, src + "get_chargeitems.aspx?range=2&keywords=" + HttpUtility.UrlEncode("雪碧" + t)));
            Assert.StartsWith("0|", Html(c, src + "get_chargeitems.aspx?itemtype=3&keywords=" + HttpUtility.UrlEncode("雪碧" + t)));

            Assert.Contains("全部导入成功", Import("bridedor/gift/gift_import.aspx", "2", "g.xls", Workbook(false, "名称|单位", "台历" + t + "|本")));
            Assert.Contains("台历" + t, Html(c, src + "get_gifts.aspx?keywords=" + HttpUtility.UrlEncode("台历" + t)));

            Assert.Equal("ok", Site.Post(c, "bridedor/basic/unit_edit.aspx?act=add", "txtUnitName", "盒" + t, "txtInputCode", "H" + t));
            // The unit added through the basic data page is found by its name.
            Assert.Matches("^1\\|<table.*<td>盒" + t + "</td>", Html(c, src + "get_units.aspx?keywords=" + HttpUtility.UrlEncode("盒" + t)));
            // The input code source returns the pinyin initials of the keywords in upper case.
            Assert.Equal("TCPG", Html(c, src + "get_inputcode.aspx?keywords=" + HttpUtility.UrlEncode("糖醋排骨")));
        }
    }
}
