/*
 * Checks the SMS template editor, the QR-code generator and two logout pages of the running site.
 * The template tests compare the editor page with va_SMS_Notification_Templates key by key over
 * TemplateKeys, and check that a save attempt leaves the table unchanged. The QR test posts the
 * generator form with the page's own hidden fields, then fetches the picture the answer links to.
 * The logout tests use one client throughout, so the session built before logout is the one that
 * logout ends.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests
{
    /// <summary>W27 SMS notification templates, W28 QR-code tool, W29 log out through the running site.</summary>
    public class ToolsTests
    {
        private const string Templates = "bridedor/system/biztransaction/notify_template_edit.aspx";

        /// <summary>
        /// Fifteen keys. Each names a textarea "txt_" plus the key on the page and one row of the
        /// template table.
        /// </summary>
        private static readonly string[] TemplateKeys =
        {
            "MEMBER_CHANGECARD_NOTIFICATION_MSG", "MEMBER_CHANGELEVEL_NOTIFICATION_MSG", "MEMBER_FREEZE_NOTIFICATION_MSG",
            "MEMBER_UNFREEZE_NOTIFICATION_MSG", "WALLETCHARGE_NOTIFICATION_MSG", "WALLETWITHDRAW_NOTIFICATION_MSG",
            "CONSUMECHARGE_NOTIFICATION_MSG", "CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG", "CONSUME_POINT_CHARGE_NOTIFICATION_MSG",
            "CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG", "DONATE_CHARGEITEM_NOTIFICATION_MSG", "DONATE_GIFT_NOTIFICATION_MSG",
            "DONATE_POINT_NOTIFICATION_MSG", "DONATE_VOUCHER_NOTIFICATION_MSG", "GIFTEXCHANGE_NOTIFICATION_MSG"
        };

        private static string Html(HttpClient c, string path)
        {
            return Site.Get(c, path).Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void Templates_ShowsTheFifteenStoredTemplates()
        {
            string html = Html(Site.NewClient(), Templates);

            foreach (string key in TemplateKeys)
            {
                string value = (string)Site.Scalar("SELECT Template_Value FROM va_SMS_Notification_Templates WHERE Template_Key=@p0", key);
                // The textarea content is taken up to the first '<', then HTML-decoded and trimmed
                // before it is compared with the stored value.
                Match box = Regex.Match(html, "<textarea [^>]*name=\"txt_" + key + "\"[^>]*>([^<]*)</textarea>");
                Assert.Equal(value, WebUtility.HtmlDecode(box.Groups[1].Value).Trim());
            }
        }

        [Fact]
        public void Templates_SaveIsRefusedAtThisLicenceLevel_AndChangesNothing()
        {
            var form = new List<string>();
            // Every template is posted with the same marker text.
            foreach (string key in TemplateKeys) { form.Add("txt_" + key); form.Add("改过的模板"); }

            string answer = Site.Post(Site.NewClient(), Templates + "?act=save", form.ToArray());

            Assert.StartsWith("提示：", answer);
            Assert.EndsWith("不支持该功能，请升级到更高级别的版本！", answer);
            // No row holds the marker afterwards, so nothing was saved.
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM va_SMS_Notification_Templates WHERE Template_Value=N'改过的模板'")));
        }

        [Fact]
        public void QRCode_SavesThePictureUnderTheToolFolder_AndShowsIt()
        {
            HttpClient c = Site.NewClient();
            string page = "bridedor/tools/qrcode_creator.aspx";
            var form = new List<string>();
            // Hidden fields are collected with the same pattern as TakeawayTests.HiddenFields.
            foreach (Match m in Regex.Matches(Html(c, page), "name=\"(__\\w+)\" id=\"__\\w+\" value=\"([^\"]*)\""))
            {
                form.Add(m.Groups[1].Value);
                form.Add(WebUtility.HtmlDecode(m.Groups[2].Value));
            }
            // A new GUID makes each posted text distinct.
            form.AddRange(new[] { "TextBox1", "http://example.com/外卖?id=" + Guid.NewGuid().ToString("N"), "Button1", "生成二维码" });

            string html = Site.Post(c, page, form.ToArray());

            // The picture path must end in a 14-digit name followed by "jpg.jpg" under
            // resources/tools/qrcode.
            Match img = Regex.Match(html, "id=\"Image1\" src=\"([^\"]*resources/tools/qrcode/\\d{14}jpg\\.jpg)\"");
            Assert.True(img.Success, html);
            // The src is resolved against the page's own URL, so a relative path works.
            HttpResponseMessage picture = c.GetAsync(new Uri(new Uri(c.BaseAddress, page), img.Groups[1].Value)).Result;
            Assert.Equal(HttpStatusCode.OK, picture.StatusCode);
            // More than 100 bytes rules out an empty body.
            Assert.True(picture.Content.ReadAsByteArrayAsync().Result.Length > 100);
        }

        [Theory]
        [InlineData("lanlaria/logout.aspx", "/admin/login_hc.aspx")]
        [InlineData("lanlaria/kc/logout.aspx", "/admin/login_kc.aspx")]
        public void Logout_EndsTheSession_AndGoesToTheLoginPage(string logout, string loginPage)
        {
            HttpClient c = Site.NewClient();
            // the takeaway list keeps its search in the session, which its dish stat page reads
            Html(c, "bridedor/mainbiz/wm_editlist.aspx");
            // Before logout the stat page still finds the session.
            Assert.DoesNotContain("Session信息已丢失", Html(c, "bridedor/mainbiz/wm_foodstat.aspx"));

            HttpResponseMessage answer = Site.Get(c, logout);

            // The client followed the logout redirect, so the final path is the login page for
            // that logout page.
            Assert.Equal(loginPage, answer.RequestMessage.RequestUri.AbsolutePath);
            // After logout, the same client's session is gone.
            Assert.Contains("Session信息已丢失", Html(c, "bridedor/mainbiz/wm_foodstat.aspx"));
        }
    }
}
