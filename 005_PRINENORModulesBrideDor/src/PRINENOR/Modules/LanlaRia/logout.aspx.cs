/*
 * Logs the current user out through Passport, then sends the browser to the admin login page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Script.Serialization;
using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;
using PRINENOR.FX.Core.Config;
using Evvilio.CN.SysMembership.API;

namespace PRINENOR.Modules.LanlaRia
{
    public partial class logout : PRINENOR.FX.WebBase.BasePage_Admin
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Passport.Logout();
            // Logout has to run first, because Redirect with true ends the response and nothing
            // after this line executes.
            Response.Redirect("/admin/login_hc.aspx", true);
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Designer setup runs before base.OnInit, which then continues the page's normal Init
        /// processing.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion
    }
}
