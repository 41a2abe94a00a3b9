/*
 * A list page built on the shared paged edit-list base page; its Page_Load is empty, so its
 * behaviour comes from that base page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq.Expressions;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;


namespace PRINENOR.Modules.BrideDor.div_res
{
    public partial class list_layout : BasePage_EditList_Pager_NoFresh
    {
        #region 页面载入
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion
    }
}
