/*
 * On first load, selects this shop's orders of type Order.OrderType.Dianneixiaofei whose business
 * status is Checked, Processing, Prepared or Released. It stores how many rows came back in
 * OrderCount and the sum of their Order_Costs in TotalOrderCosts. Postbacks leave both properties
 * at zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.FX.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Customer;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class djorder_stat : BasePage_Edit
    {
        /// <summary>
        /// Row count of the query; set only on the first, non-postback load.
        /// </summary>
        public int OrderCount { get; set; }
        /// <summary>
        /// Starts at 0 for each request and grows by each matching row's Order_Costs.
        /// </summary>
        public decimal TotalOrderCosts { get; set; }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                #region 订单统计
                // Numeric codes of the four statuses; "d" on an int gives plain decimal digits.
                List<string> L1 = new List<string>();
                L1.Add(((int)Order.OrderBizStatus.Checked).ToString("d"));
                L1.Add(((int)Order.OrderBizStatus.Processing).ToString("d"));
                L1.Add(((int)Order.OrderBizStatus.Prepared).ToString("d"));
                L1.Add(((int)Order.OrderBizStatus.Released).ToString("d"));
                string[] L2 = L1.ToArray();
                for (int i = 0; i < L1.Count; i++)
                {
                    // Each code is quoted so the IN list compares text literals, e.g. codes 2 and
                    // 3 become '2','3'.
                    L1[i] = "'" + L1[i] + "'";
                }
                string bizStatus = string.Join(",", L1);
                // A null shop code becomes empty, and single quotes are doubled because the value
                // is concatenated into the filter text.
                string shopCode = (this.ShopCode ?? string.Empty).Replace("'", "''");
                string whereClause = "Shop_Code='" + shopCode + "'"
                + " AND Order_Biz_Status IN(" + bizStatus + ")"
                + " AND Order_Type='" + ((int)Order.OrderType.Dianneixiaofei).ToString("d") + "'";
                string orderByClause = "Order_No ASC";
                // GetDataList takes the filter and the sort as raw text; rows come back ordered by
                // Order_No.
                DataTable orders = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order().GetDataList(whereClause, orderByClause);
                this.OrderCount = orders.Rows.Count;
                foreach (DataRow row in orders.Rows)
                {
                    // Convert.ToDecimal throws on a DBNull value, so each row's Order_Costs must
                    // be present.
                    decimal orderCosts = Convert.ToDecimal(row["Order_Costs"]);
                    this.TotalOrderCosts += orderCosts;
                }
                #endregion

            }
        }
    }
}
