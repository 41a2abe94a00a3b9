/*
 * Page with no server-side logic: Page_Load does nothing, so a request only renders the page's
 * markup and Form1, without querying any data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_analysis_nav : BasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            
        }
    }
}
