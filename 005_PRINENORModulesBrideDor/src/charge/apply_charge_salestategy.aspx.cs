/*
 * Takes a member ID and a charge amount from the query string, looks up the member, and asks
 * ChargeSaleStrategyAPI whether a charge promotion applies for the current shop. The response body
 * is a small JSON object on a match, an empty string on no match, or "error" if parsing or the
 * lookup throws.
 */
namespace PRINENOR.Modules.BrideDor.charge
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using PRINENOR.Modules.BrideDor.Core;
    using PRINENOR.Modules.BrideDor.Core.Business;
    using PRINENOR.Modules.BrideDor.Core.Business.Sale.Strategy;
    using PRINENOR.Modules.BrideDor.Core.Enums;
    using PRINENOR.Modules.BrideDor.Core.Model;
    using PRINENOR.Modules.BrideDor.WebBase;

    public class apply_charge_salestategy : BasePage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            string memberID = base.Request.QueryString["memberID"].Trim();
            string chargeAmount = base.Request.QueryString["chargeAmount"].Trim();
            string data = string.Empty;
            try
            {
                // A chargeAmount that is not a valid decimal, for example "abc", throws inside the
                // try block and yields "error".
                data = this.LoadData(memberID, decimal.Parse(chargeAmount));
            }
            catch (Exception)
            {
                base.Response.Write("error");
                // Response.End stops the request here, so the Write of data below is reached only
                // on success.
                base.Response.End();
            }
            base.Response.Write(data);
            base.Response.End();
        }

        private string LoadData(string memberID, decimal chargeAmount)
        {
            ChargeSaleStrategyAPI strategyApi = new ChargeSaleStrategyAPI();
            CustomerVisitInfo customer = new CustomerVisitInfo();
            ChargeSaleStreategyResult result = null;
            MemberBasicInfo entity = new Member().GetEntity(memberID);
            customer.CustomerName = entity.MemberName;
            customer.CustomerSex = entity.Sex;
            // The "d" format sends the numeric value of the enum as a string rather than its name.
            customer.CustomerType = ConsumeCharge.CustomerType.Member.ToString("d");
            customer.MemberLevelCode = entity.Level_Code;
            customer.CustomerAge = "";
            customer.ChargeAmount = chargeAmount;
            customer.BizType = SaleStrategy.BizType.Charge.ToString("d");
            if (strategyApi.ApplyChargeSaleStrategy(base.Context, base.ShopCode, customer, ref result))
            {
                // The donation is formatted with two decimals, so 50 becomes "50.00".
                return ("{\"strategyCode\":\"" + result.StrategyCode + "\",\"strategyName\":\"" + result.StrategyName + "\",\"donateAmount\":\"" + result.DonateAmount.ToString("F2") + "\"}");
            }
            // An empty body signals that no strategy applies to this charge.
            return string.Empty;
        }
    }
}
