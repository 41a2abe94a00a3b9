/*
 * Lists today's checked order changes for the current shop. Page_Load builds SqlCondition once on
 * the first GET. Act then loads every matching row, newest RID first, through
 * Order.GetOrderChangeDataList, binds them without paging and returns the rendered repeater HTML
 * in result. For any other action name, only the id list is checked.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.FX.Core;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.hc
{
    public partial class order_change_list : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Order data-access object that LoadMainData uses for every change-list query.
        /// </summary>
        private Order order = new Order();
        /// <summary>
        /// 列表页面（PC后台）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.IfSearch = false;
                // Change_Date is compared with today formatted as yyyy-MM-dd HH:mm, i.e. today at
                // 00:00, and Biz_Status with the Checked enum integer as a quoted string.
                this.SqlCondition = "Shop_Code='" + this.ShopCode + "' AND Change_Date>='" + DateTime.Today.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture) + "' AND Biz_Status='" + ((int)OrderChangeBizStatus.Checked).ToString("d") + "'";
            }
        }
        /// <summary>
        /// 加载单子变更数据
        /// </summary>
        /// <returns></returns>
        private bool LoadMainData()
        {
            try
            {
                string sortExpression = "RID DESC";
                DataTable dtMainData = order.GetOrderChangeDataList(this.SqlCondition, sortExpression);
                this.BindData(dtMainData);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // pageIndex is not used here: every matching row is bound, and a failed load
                // leaves result holding the error text.
                if (!LoadMainData())
                    return;

                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string customArgTmp = customArg;
                // The id list is the part before the first '$'; an empty list writes an ERROR line
                // and ends the response.
                customArgTmp = customArgTmp.Split('$')[0];
                if (customArgTmp.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
            }
        }
        protected override Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
    }
}
