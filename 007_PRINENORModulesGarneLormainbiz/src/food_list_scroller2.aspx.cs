/*
 * Lists enabled food items for the current shop in a scrolling list that loads page by page.
 * Page_Load builds the base page's SqlCondition from optional keyword, item type and category
 * query values, and stores only the total row count in RdCnt. The rows themselves are fetched when
 * the base class calls Act with a paging action. Act runs LoadMainData with the stored condition
 * and returns the rendered repeater markup in result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class food_list_scroller2 : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Charge item data access, used both for the row count and for the page data.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LoadChargeItemCategories();
                LoadChargeItemTypeItems();

                IfSearch = false;
                // Base filter: it skips item codes 00000 and 00001, takes this shop's items or
                // those with shop code 000, and keeps only enabled items of the Food type.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' AND Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";

                #region 搜索菜品
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchfield"]);
                // A keyword search is added only when both keywords and searchfield are present.
                // searchfield 1 targets Item_Name, 2 targets Item_Code, and any other value
                // throws, so the page load ends with an exception.
                if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(searchField))
                {
                    SqlCondition += " AND";
                    string strEndCondition = "";
                    if (!string.IsNullOrEmpty(searchField))
                    {
                        if (searchField == "1")
                        {
                            strEndCondition = "Item_Name";
                        }
                        else if (searchField == "2")
                        {
                            strEndCondition = "Item_Code";
                        }
                        else
                        {
                            throw new Exception("未知的searchField:" + searchField);
                        }
                    }
                    // Appends the column name after the AND, giving for example " AND Item_Name",
                    // which the searchtype branch below completes.
                    SqlCondition += " " + strEndCondition;
                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["searchtype"]);
                    // searchtype 1, or an absent searchtype, gives a contains match, so
                    // keywords=fish becomes LIKE '%fish%'; searchtype 2 gives an exact match.
                    if (!string.IsNullOrEmpty(searchType))
                    {
                        if (searchType == "1")
                            SqlCondition = SqlCondition + " LIKE '%" + keywords + "%'";
                        else if (searchType == "2")
                            SqlCondition = SqlCondition + " ='" + keywords + "'";
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " LIKE '%" + keywords + "%'";
                    }

                    IfSearch = true;
                }
                #endregion

                int itemType = context.GetIntFromQueryString("itemtype");
                // A value of -1 is treated as no type filter; any other number is appended to the
                // condition unquoted.
                if (itemType != -1)
                {
                    SqlCondition += " AND Item_Type=" + itemType.ToString();
                    IfSearch = true;
                }

                string category = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(category))
                {
                    // The category is filtered and has its single quotes doubled before it goes
                    // into the quoted literal.
                    SqlCondition += " AND Category_Code='" + category.Replace("'", "''") + "'";
                    IfSearch = true;
                }

                // Only the count is computed here; the rows arrive later through Act, so RdCnt
                // reflects the SqlCondition built above.
                this.RdCnt = chargeItem.GetDataListCnt(SqlCondition);
            }
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                // On SQL Server 2000, RID is cast to int so it sorts as a number; on other
                // versions RID sorts as stored. Sorting by Category_Name first keeps each
                // category's items together.
                string strSortCondition = VA.FX.Core.Config.DBConfig.DBVersion == VA.FX.Core.Config.DBVersion.SQL2000 ? "Category_Name ASC,cast(RID as int) ASC" : "Category_Name ASC,RID ASC";
                DataTable dtbData = chargeItem.GetDataList(SqlCondition, strSortCondition);
                base.BindData(dtbData);
                return true;
            }
            catch (Exception ee)
            {
                // On failure the message is left in result and false tells Act not to render the
                // repeater.
                result = "绑定数据时发生异常：" + ee.Message;
                return false;
            }
        }

        /// <summary>
        /// 覆盖父类方法
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")//翻页操作
            {
                // CompletePageTo recounts rows with the current SqlCondition before loading, so
                // the total reflects data that changed since the first load; PageTo keeps the
                // stored RdCnt.
                if (actName == "CompletePageTo")//初始化总行数
                {
                    this.RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                }

                bool isOK = LoadMainData();
                if (!isOK)
                {
                    return;
                }

                // The rendered repeater markup becomes the response text through result.
                result = new VA.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string customer = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] idArr = ids.Split(',');
            }
        }

        public void btnSearch_Click(object sender, EventArgs e)
        {

        }

        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }


        /// <summary>
        /// 菜品类型
        /// </summary>
        public void LoadChargeItemTypeItems()
        {


        }

        /// <summary>
        /// 菜分类
        /// </summary>
        public void LoadChargeItemCategories()
        {


        }

        /// <summary>
        /// 记录列表
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                // Points the base page's binding and paging at myRepeater.
                return myRepeater;
            }
        }
    }
}
