/*
 * Code-behind for the welcome_v2 page; its Page_Load handler is empty, so loading runs no code.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor {
    public partial class welcome_v2 : BasePage {
        private void Page_Load(object sender, EventArgs e) {
        }
    }
}
