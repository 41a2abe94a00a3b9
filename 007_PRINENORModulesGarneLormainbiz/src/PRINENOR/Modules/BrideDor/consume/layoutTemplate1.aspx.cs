/*
 * Code-behind for a page derived from BasePage_EditList_Pager_NoFresh, whose load handler takes no
 * action on either a first load or a postback.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using PRINENOR.Modules.BrideDor.WebBase;
namespace PRINENOR.Modules.BrideDor.consume
{
    /// <summary>
    /// 门店等位条数设定
    /// </summary>
    public partial class layoutTemplate1 : BasePage_EditList_Pager_NoFresh
    {
        #region 1.Load
        /// <summary>
        /// 加载页面时
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // The first-load branch is empty, so both paths leave the page as the markup defines
            // it.
            if (Page.IsPostBack == false)
            { }
        }
        #endregion
    }
}
