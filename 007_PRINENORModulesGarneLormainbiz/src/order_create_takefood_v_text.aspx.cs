/*
 * Builds the dish list for a table number passed in the query string. On first load it checks
 * tableno, binds the enabled food categories, and builds SqlCondition from the category query
 * value, or from the first category row when none is given. Ajax paging requests reach Act, which
 * runs LoadMainData and returns the rendered myRepeater HTML in result. Compared with the customer
 * menu page, it has no letter filter, no ItemType tracking and no category heading.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;
using PRINENOR.Utils;

using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class order_create_takefood_v_text : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Business object through which LoadMainData queries the item list.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// Filled by LoadChargeItemCategories before the default category is chosen, and null again
        /// on each new request.
        /// </summary>
        DataTable dtbFoodCategoris = null;

        protected string tableNo;

        /// <summary>
        /// 页面载入,通过ajax载入产品列表
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // The table number comes from the query string, not a cookie. An empty value
                // writes a message and ends the response.
                this.tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    Response.End();
                }
                hfTableNo.Value = tableNo;

                // Must run before the fallback below, because that fallback reads the first
                // category row.
                LoadChargeItemCategories();

                IfSearch = false;

                //加载商品项
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode
                    + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString() + "'";

                //获取项目类别编码
                string category_code = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // A query-string category takes priority and sets IfSearch. Quotes are doubled so
                // the value stays inside the SQL literal. Example: ?category=A01 appends
                // Category_Code='A01'.
                if (!string.IsNullOrEmpty(category_code))
                {
                    SqlCondition += " AND Category_Code='" + category_code.Replace("'", "''") + "'";
                    IfSearch = true;
                }
                else
                {
                    // With no category given, the first row of the sorted categories becomes the
                    // filter and IfSearch stays false. With no rows, no category filter is added.
                    if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)
                    {
                        string categoryCode = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                        SqlCondition += " AND Category_Code='" + categoryCode + "'";
                    }
                }
            }
        }

        #region 和ajax相关的方法
        #region 装载数据
        /// <summary>
        /// Runs the item query with the current SqlCondition, sorted by Input_Code, and binds the
        /// result. On an exception it stores the message in result and returns false, so Act does
        /// not render.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                //默认的排序方式
                string sortString = "Input_Code ASC";
                DataTable dt = chargeItem.GetDataList(SqlCondition, sortString);
                this.BindData(dt);
                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Ajax引擎
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging actions reload the data and return the rendered repeater HTML as the ajax
            // result.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (LoadMainData() == false)
                {
                    return;
                }
                PRINENOR.Utils.Control ctrl = new PRINENOR.Utils.Control();
                this.result = ctrl.RenderControl(this.myRepeater);

                return;
            }

            // Other actions expect customArg in the form ids$param. Without a '$', paramArr[1]
            // throws. Example: "3,5$x" gives ids "3,5".
            string[] paramArr = customArg.Split('$');

            string param1 = paramArr[1];
            string ids = customArg.Split('$')[0];

            // An empty ids part writes a message with the ERROR| prefix and ends the response.
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] idArr = ids.Split(',');
        }
        #endregion

        /// <summary>
        /// 加载菜谱类别列表
        /// </summary>
        public void LoadChargeItemCategories()
        {

            ChargeItemCategoryDict ci = new ChargeItemCategoryDict();
            // Loads enabled categories whose Item_Type equals the food value. The sort order
            // decides which row becomes the default category.
            dtbFoodCategoris = ci.GetDataList("Status='" + ((int)DictDataStatus.Enabled).ToString()
                + "' AND (Item_Type='" + ((int)ChargeItemType.Food).ToString()
                + "' OR Item_Type='" + ((int)ChargeItemType.Food).ToString()
                + "') ", "Item_Type DESC, Category_Code ASC");
            rpFoodCategories.DataSource = dtbFoodCategoris;
            rpFoodCategories.DataBind();
        }

        /// <summary>
        /// 获取项目简称聚类索引字母
        /// </summary>
        protected string ShowLetterIndex(string inputCode)
        {
            // Returns the first character in upper case, e.g. "tofu" gives "T". A null or empty
            // code gives an empty string.
            if (!string.IsNullOrEmpty(inputCode))
            {
                return inputCode.Substring(0, 1).ToUpper();
            }
            else
            {
                return "";
            }
        }

        #region 基类属性
        /// <summary>
        /// Tells the base page which repeater to bind and render.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
        #endregion
    }
}
