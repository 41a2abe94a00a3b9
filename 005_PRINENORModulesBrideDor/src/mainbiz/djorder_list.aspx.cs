/*
 * Lists the current shop's orders of type Dianneixiaofei whose business status is Checked,
 * Processing, Prepared or Released, in a paged repeater with a sort dropdown. On the first request
 * Page_Load builds the SQL filter and the sort order, taking the sort from the orderby query
 * string when it is valid. Act handles paging calls: it loads the rows, adds up their Order_Costs
 * into TotalOrderCosts, binds them through the base page and returns the repeater's HTML in
 * result. Changing the sort redirects back to the page with a new orderby value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using System.Data;
using OrderBizStatus = PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderBizStatus;
using OrderType = PRINENOR.Modules.BrideDor.Core.Enums.Order.OrderType;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// 订广告列表
    /// </summary>
    public partial class djorder_list : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Starts at zero for each page instance and only grows inside LoadMainData.
        /// </summary>
        public decimal TotalOrderCosts { get; set; }

        PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order order = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                base.IfSearch = false;
                base.OrderBy = "Order_No ASC";

                List<string> lstOrderStatus = new List<string>();
                lstOrderStatus.Add(OrderBizStatus.Checked.ToString("d"));
                lstOrderStatus.Add(OrderBizStatus.Processing.ToString("d"));
                lstOrderStatus.Add(OrderBizStatus.Prepared.ToString("d"));
                lstOrderStatus.Add(OrderBizStatus.Released.ToString("d"));
                string[] orderArray = lstOrderStatus.ToArray();
                for (int i = 0; i < lstOrderStatus.Count; i++)
                {
                    // ToString("d") gives each status's numeric value as text, so the quotes make
                    // the IN list read as quoted values separated by commas.
                    lstOrderStatus[i] = "'" + lstOrderStatus[i] + "'";//把每个想到加上单引号
                }
                string strJoin = string.Join(",", lstOrderStatus);//再把集合用逗号拼起来
                // Limits rows to this shop, the four statuses above and the Dianneixiaofei order
                // type.
                base.SqlCondition = "Shop_Code='" + base.ShopCode + "' AND Order_Biz_Status IN(" + strJoin + ") AND Order_Type='" + OrderType.Dianneixiaofei.ToString("d") + "'"; 

                string strOrderBy = context.GetStringFromQueryString("orderby");
                strOrderBy = SecurityHelper.FiltrateSqlInjectionCharacters(strOrderBy);
                // A sort value is used only when it matches one of the dropdown's item values. Its
                // '|' stands for a space, so "Order_No|DESC" becomes "Order_No DESC".
                if (!string.IsNullOrEmpty(strOrderBy) && ddlOrderBy.Items.FindByValue(strOrderBy) != null)
                {
                    base.OrderBy      = strOrderBy.Replace("|", " ");

                    try
                    {
                        ddlOrderBy.ClearSelection();
                        ddlOrderBy.Items.FindByValue(strOrderBy).Selected = true;
                    }
                    catch
                    {
                    }
                }

            }  
        }

        /// <summary>
        /// 加载主数据
        /// </summary>
        /// <returns></returns>
        private bool LoadMainData()
        {

            try
            {
                DataTable dt_MainData = order.GetDataList(base.SqlCondition, base.OrderBy);
                
                foreach (DataRow row in dt_MainData.Rows)
                {
                    // If a row's cost cannot be converted, the exception falls to the catch below
                    // and no data is bound.
                    decimal order_cost = Convert.ToDecimal(row["Order_Costs"]);
                    TotalOrderCosts += order_cost;
                }

                base.BindData(dt_MainData); 
                return true;
            }
            catch(Exception ex)
            {
                // The message goes into the base page's result, and returning false makes Act stop
                // before rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            switch (actName)
            {
                case "PageTo":
                case "CompletePageTo":
                    // Only CompletePageTo recounts the matching records into RdCnt; PageTo keeps
                    // the count it already has.
                    if (actName == "CompletePageTo")
                    {
                        RdCnt = order.GetDataListCnt(SqlCondition);//记录数
                    }

                    if (!LoadMainData())
                    {
                        return;
                    }  


                    VA.Utils.Control ctrl = new VA.Utils.Control();
                    // The repeater, already bound by LoadMainData, is rendered to an HTML string
                    // that becomes the response result.
                    result = ctrl.RenderControl(myRepeater);

                    break;

                case "Remove":
                default:
                    // customArg is expected as "ids$pagingInfo", where ids is a comma-separated
                    // list.
                    string strArg = customArg.Split('$')[0];
                    string pagingInfo = customArg.Split('$')[1];

                    if (strArg.Length == 0)
                    {
                        Response.Write("ERROR|参数[ids]的长度为0!");
                        // Response.End stops the request here, so an empty id list never reaches
                        // the split.
                        Response.End();
                    }

                    string[] ids = strArg.Split(',');  

                    break;
            }
        }

 
        public void btnSearch_Click(object sender, EventArgs e)
        {
            string strOrderBy = ddlOrderBy.SelectedValue;

            string strArg = "orderby="+strOrderBy;

            // The sort travels in the query string so Page_Load applies it on the fresh GET;
            // passing true ends the current response.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + strArg, true);//,配合Repeater的数据加载
        } 
 

        protected void ddlOrderBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the dropdown has the same effect as pressing search.
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// Gives the base page the repeater it binds data to.
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                return myRepeater;
            }
        } 
         
 
    }
}
