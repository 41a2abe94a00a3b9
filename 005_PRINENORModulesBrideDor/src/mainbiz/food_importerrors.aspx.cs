/*
 * Lists the failed import rows that the food import page stored in session, binding them to a
 * repeater on first load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_importerrors : BasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Without the session table, for example when opened directly, the repeater stays
                // unbound and shows nothing.
                if (Session["GOODS_DICT_IMPORTERRORS"] != null)
                {
                    DataTable errorTable = (DataTable)Session["GOODS_DICT_IMPORTERRORS"];
                    myRepeater.DataSource = errorTable;
                    myRepeater.DataBind();
                }
            }
        }
    }
}
