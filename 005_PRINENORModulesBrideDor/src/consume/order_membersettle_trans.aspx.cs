/*
 * Code-behind for the settlement page that adds no logic of its own beyond deriving from
 * BasePage_Edit: its load handler is empty, so its behaviour comes from the base class and the
 * page markup.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class order_membersettle_trans : BasePage_Edit
    {
        #region Page_Load
        /// <summary>
        /// Left empty; the settle-type radio list in the designer file is never read or filled
        /// here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        #endregion
    }
}
