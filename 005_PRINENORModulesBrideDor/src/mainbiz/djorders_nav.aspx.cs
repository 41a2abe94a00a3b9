/*
 * Code-behind for an order home page that derives from BasePage; its Page_Load is empty, so the
 * page adds no logic of its own.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// 订单主页(订餐前台)
    /// </summary>
    public partial class djorders_nav : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
