/*
 * Lists the rows that failed in the last gift dictionary import. On the first request it binds the
 * DataTable stored in Session under GIFT_DICT_IMPORTERRORS to the repeater; with no such entry,
 * nothing is bound.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace PRINENOR.Modules.BrideDor.gift
{
    /// <summary>
    /// 礼品字典信息批量导入失败明细
    /// </summary>
    public partial class gift_importerrors : WebBase.BasePage
    {
        protected global::System.Web.UI.WebControls.Repeater myRepeater;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                if (Session["GIFT_DICT_IMPORTERRORS"] != null)
                {
                    DataTable errorTable = (DataTable)Session["GIFT_DICT_IMPORTERRORS"];
                    this.myRepeater.DataSource = errorTable;
                    this.myRepeater.DataBind();
                }
            }
        }
    }
}
