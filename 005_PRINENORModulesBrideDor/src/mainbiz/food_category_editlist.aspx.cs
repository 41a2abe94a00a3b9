/*
 * Lists food categories and handles the list's operations through the base class's Act hook. On
 * the first request, Page_Load limits SqlCondition to the food item type. PageTo and
 * CompletePageTo reload every matching category ordered by code and put the repeater's rendered
 * HTML into result. Any other action reads the selected codes from customArg and then deletes a
 * single category or enables or disables each selected one, leaving a summary message in result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_category_editlist : BasePage_EditList_NoFresh
    {
        #region Page_Load
        /// <summary>
        /// The condition is set only on the first request; IfSearch false marks the list as
        /// unfiltered.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The enum's numeric value is quoted as text, matching the Item_Type value that
                // the edit page stores.
                base.SqlCondition = "Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "'";
                this.IfSearch = false;
            }
        }
        #endregion

        #region 方法集合
        /// <summary>
        /// Binds all matching rows, with no page index, through BindData. An exception becomes a
        /// message in result and a false return, so Act skips rendering.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                string orderSql = "Category_Code ASC";
                DataTable dt = categoryObj.GetDataList(base.SqlCondition, orderSql);
                base.BindData(dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region Act方法
        /// <summary>
        /// 
        /// </summary>
        /// <param name="actName">当前操作的类型（由js函数transfer的参数以及后台的处理情况而定）</param>
        /// <param name="customArg">选中记录的id（以逗号分隔）与页大小，二者以$分隔</param>
        /// <param name="pageIndex">操作成功后要跳转的页码，它由客户端的hfNewPageIndex提供，当操作成功后（要处理客户端的回调），pageindex不为0，为0表示操作不成功</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // CompletePageTo also recounts RdCnt before reloading, whereas PageTo reuses the
            // existing count.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo") base.RdCnt = categoryObj.GetDataListCnt(base.SqlCondition);
                if (LoadMainData() == false)
                    return;
                // result carries the repeater rendered as an HTML string rather than a full page.
                result = new PRINENOR.Utils.Control().RenderControl(this.myRepeater);
            }
            else
            {
                // customArg has the form "ids$pageSize"; for example, "C01,C02$20" gives ids
                // "C01,C02" and pageSize "20". Without a '$', the index [1] throws.
                string pageSize = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                // An empty id list writes an ERROR line and ends the response.
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] arrids = ids.Split(',');
                if (actName == "Del")
                {
                    // Deletion takes exactly one code; "C01,C02" is rejected with a message and
                    // nothing is deleted.
                    if (arrids.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string feedback = null;
                        // The whole ids string, a single code at this point, goes to Delete.
                        // feedback explains a refusal.
                        if (categoryObj.Delete(ids, out feedback) == false)
                        {result = "删除失败：" + feedback;}
                        else
                        {result = "删除成功！"; }
                    }
                    catch (Exception ex)
                    {result = "删除失败：" + ex.Message;}
                }
                // Each id is updated separately, and an exception counts as a failure without
                // stopping the loop. For example, three ids with one throwing report 3 selected, 2
                // updated and 1 failed.
                if (actName == "Enable")
                {
                    int successfulCnt = 0;
                    int failCnt = 0;
                    foreach (string id in arrids)
                    {
                        try
                        {
                            if (categoryObj.UpdateStatus(id, ((int)ChargeItemCategoryStatus.Enabled).ToString("d")) == false)
                            {failCnt += 1; }
                            else
                            { successfulCnt += 1; }
                        }
                        catch (Exception) { failCnt += 1; }
                    }
                    result = "操作完毕！共选中 " + arrids.Length + " 条记录，更新成功 " + successfulCnt + " 条，失败 " + failCnt + " 条！";
                }
                // Same per-id counting as Enable, but the status is set to Disabled.
                if (actName == "Disable")
                {
                    int successfulCnt = 0;
                    int failCnt = 0;
                    foreach (string id in arrids)
                    {
                        try
                        {
                            if (categoryObj.UpdateStatus(id, ((int)ChargeItemCategoryStatus.Disabled).ToString("d")) == false)
                            {failCnt += 1; }
                            else
                            {successfulCnt += 1; }
                        }
                        catch (Exception) { failCnt += 1; }
                    }
                    result = "操作完毕！共选中 " + arrids.Length + " 条记录，更新成功 " + successfulCnt + " 条，失败 " + failCnt + " 条！";
                }
            }
        }
        #endregion

        #region  重写虚属性
        /// <summary>
        /// Gives the base class the repeater to bind and render.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
        #endregion

        /// <summary>
        /// The single category business object used for counts, lists and updates.
        /// </summary>
        ChargeItemCategoryDict categoryObj = new ChargeItemCategoryDict();
    }
}
