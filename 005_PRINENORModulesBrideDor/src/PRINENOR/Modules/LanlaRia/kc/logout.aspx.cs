/*
 * Signs the current user out through Passport.Logout as soon as the page loads, then sends the
 * browser to the admin login page.
 */
using System;
using VA.FX.Core;

using VA.FX.WebBase;

using Chaokers.CN.SysMembership.API;


namespace PRINENOR.Modules.LanlaRia.kc
{
    public class logout : BasePage_Admin
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
            Passport.Logout();
            // The true argument ends the response after the redirect, so nothing later in the page
            // lifecycle runs.
            Response.Redirect("/admin/login_kc.aspx", true);
        }

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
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
