/*
 * Page derived from BasePage whose Page_Load is empty, so this code-behind adds no processing of
 * its own when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.WebBase;
using System.Drawing.Imaging;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorders_nav : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {
        }
    }
}
