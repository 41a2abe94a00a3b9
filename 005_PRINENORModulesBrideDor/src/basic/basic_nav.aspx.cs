/*
 * Code-behind for a page whose load handler does nothing, so the page shows only what its markup
 * defines, with all behaviour inherited from BasePage and a designer part that adds only the form
 * control.
 */
#region " 引用命名空间 "
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.WebBase;
#endregion
namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class basic_nav : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {
       
        #region " 页面事件 "
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
        #endregion
    }
}
