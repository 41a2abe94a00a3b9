/*
 * Returns a new bill number as plain text. The billtype query value, the current shop code and the
 * system config go to BillNoHelper.GetNewBillNo, and its result is the whole response body; if
 * that call throws, the body is the word error instead.
 */
using System;

using PRINENOR.Modules.BrideDor.Core.Business.Gift;

namespace PRINENOR.Modules.BrideDor.gift
{
    /// <summary>
    /// 获取新单据编号
    /// </summary>
    public partial class chargeitem_get_newbillno : WebBase.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string billType = Request.QueryString["billtype"];
            string myResult = string.Empty;
            try
            {
                myResult = LoadData(billType);
            }
            catch (System.Exception)
            {
                Response.Write("error");
                // Response.End stops the request here, so nothing is written after error.
                Response.End();
            }

            Response.Write(myResult);
            Response.End();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <returns></returns>
        private string LoadData(string billType)
        {
            BillNoHelper helper = new BillNoHelper();
            string result = helper.GetNewBillNo(this.ShopCode, billType, this.SystemConfig);
            return result;
        }
    }
}
