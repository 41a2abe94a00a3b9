/*
 * Produces an encrypted credential for the member platform interface and writes it as the whole
 * response. A non-empty pwd query value is used together with the shopcode query value; without
 * pwd, both come from configuration. Password, shop code and the current local time to the minute
 * are joined with "|" and encrypted with DES through SecurityHelper.
 */
using System;
using System.Web;
using System.Web.UI;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.consume
{
    public partial class get_memberplat_interface_pwd : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string returnMessage = "";
            string inputPassword = string.Empty;
            string shopCode = string.Empty;
            string timestamp = string.Empty;
            string compositePassword = string.Empty;
            if (!string.IsNullOrEmpty(inputPassword = Request.QueryString["pwd"]))
            {
                shopCode = Request.QueryString["shopcode"];
            }
            else
            {
                inputPassword = SystemConfig.BizConfigInfo.Member_Plat_Interface_Password;
                shopCode = SystemConfig.BizConfigInfo.Global_Shop_Code;
            }

            DateTime dt = DateTime.Now;

            timestamp = dt.ToString("yyyy-MM-dd HH:mm");

            compositePassword = inputPassword + "|" + shopCode + "|" + timestamp;
            returnMessage = SecurityHelper.Encrypt(compositePassword, CryptProvider.DES);
            Response.Write(returnMessage);
            Response.End();
        }
    }
}
