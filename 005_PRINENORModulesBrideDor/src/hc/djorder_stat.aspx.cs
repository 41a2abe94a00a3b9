/*
 * Page_Load computes summary figures for the current shop's finished orders of type Dianneixiaofei
 * and stores them in four public properties. Two queries run with the same shop, status and type
 * filter, and the second also keeps only rows whose Order_Date is on or after today. The
 * difference between the two counts gives the earlier count, and the first result's Order_Costs
 * are summed. Nothing is computed on postbacks, so the properties stay at zero.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class djorder_stat : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        public int TotalOrderCount { get; set; }
        public int TodayOrderCount { get; set; }
        public int BeforeTodayOrderCount { get; set; }
        public decimal TotalOrderCosts { get; set; }
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Status and type are compared as quoted integer strings produced by
                // ToString("d").
                string sqlCondition = "Shop_Code='" + this.ShopCode + "' AND Order_Biz_Status='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d") + "' AND Order_Type='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Dianneixiaofei).ToString("d") + "'";
                string sortExpression = "Order_No ASC";
                //1.单子数
                DataTable dtMainData = new Order().GetDataList(sqlCondition, sortExpression, "2");
                this.TotalOrderCount = dtMainData.Rows.Count;

                // Today is written as yyyy-MM-dd with the invariant culture, so the bound is
                // midnight of the server's current day in any locale.
                sqlCondition = "Shop_Code='" + this.ShopCode + "' AND Order_Biz_Status='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus.Finished).ToString("d") + "' AND Order_Type='" + ((int)PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType.Dianneixiaofei).ToString("d") + "' AND Order_Date>='" + System.DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "'";
                DataTable dtTodayOrderData = new Order().GetDataList(sqlCondition, sortExpression, "2");
                this.TodayOrderCount = dtTodayOrderData.Rows.Count;
                // Example: 10 finished orders in total, 3 of them from today, gives
                // BeforeTodayOrderCount 7.
                this.BeforeTodayOrderCount = this.TotalOrderCount - this.TodayOrderCount;

                //统计所有单子的资金总额
                foreach (DataRow row in dtMainData.Rows)
                {
                    decimal orderCosts = Convert.ToDecimal(row["Order_Costs"]);
                    this.TotalOrderCosts += orderCosts;
                }
            }
        }
    }
}
