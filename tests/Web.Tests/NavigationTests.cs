/*
 * Requests each listed navigation page from the running site with a new client and checks that it
 * renders, meaning an HTTP 200 status and no "Server Error" text in the body.
 */
using System.Net;
using Xunit;

namespace Web.Tests
{
    /// <summary>W1: the navigation pages render through the running site.</summary>
    public class NavigationTests
    {
        /// <summary>
        /// Runs once for each InlineData path; each path is relative to the site's root.
        /// </summary>
        [Theory]
        [InlineData("bridedor/kc/default.aspx")]
        [InlineData("bridedor/kc/master_nav.aspx")]
        [InlineData("bridedor/kc/consumecharge_manage_nav.aspx")]
        [InlineData("bridedor/kc/dayaccount_manage_nav.aspx")]
        [InlineData("bridedor/kc/member_manage_nav.aspx")]
        [InlineData("bridedor/kc/sale_manage_nav.aspx")]
        [InlineData("bridedor/kc/stock_manage_nav.aspx")]
        [InlineData("bridedor/kc/system_manage_nav.aspx")]
        [InlineData("bridedor/kc/wm_manage_nav.aspx")]
        [InlineData("bridedor/basic/basic_nav.aspx")]
        [InlineData("bridedor/hc/djorders_nav.aspx")]
        [InlineData("bridedor/mainbiz/djorders_nav.aspx")]
        [InlineData("bridedor/mainbiz/food_dictmanage_nav.aspx")]
        [InlineData("bridedor/leaderquery/sale_analysis_nav.aspx")]
        [InlineData("bridedor/leaderquery/comment_nav.aspx")]
        [InlineData("bridedor/leaderquery/comment_nav_metro_sample.aspx")]
        [InlineData("bridedor/tools/tools_nav.aspx")]
        [InlineData("bridedor/system/config/systemconfig_nav.aspx")]
        [InlineData("bridedor/pointcard/pointcard_generateterms.aspx")]
        [InlineData("bridedor/welcome_v2.aspx")]
        [InlineData("garnelor/default.aspx")]
        [InlineData("bridedor/consume/layoutTemplate1.aspx")]
        [InlineData("bridedor/consume/WebForm1.aspx")]
        [InlineData("bridedor/consume/order_membersettle_trans.aspx")]
        [InlineData("bridedor/div_res/list_layout.aspx")]
        public void NavigationPageRenders(string path)
        {
            var response = Site.Get(Site.NewClient(), path);
            // The body is read before the assertions so the error text can be checked even when
            // the status is 200.
            string html = response.Content.ReadAsStringAsync().Result;

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            // A page can fail with an error screen in its body, so the status check alone is not
            // enough.
            Assert.DoesNotContain("Server Error", html);
        }
    }
}
