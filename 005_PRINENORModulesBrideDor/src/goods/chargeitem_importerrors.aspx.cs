/*
 * Lists the failed rows the charge-item import left in Session by binding the stored DataTable to
 * the repeater on first load; when the key is absent, nothing is bound.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.WebBase;
using System.Data;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_importerrors : BasePage
    {
        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        #region event handlers

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["GOODS_DICT_IMPORTERRORS"] != null)
                {
                    DataTable dt = (DataTable)Session["GOODS_DICT_IMPORTERRORS"];
                    this.myRepeater.DataSource = dt;
                    this.myRepeater.DataBind();
                }
            }
        }

        #endregion
    }
}
