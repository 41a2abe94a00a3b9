/*
 * Shows the customer menu page for the table stored in the session cookie. On first load it reads
 * the table number from the cookie and binds the enabled food categories. It then builds the
 * base-class SqlCondition from the category and letter query values; with no category given, it
 * uses the first category row. LoadMainData queries items with that condition, sorted by
 * Input_Code, and binds them through the base BindData into myRepeater, which RpMainData exposes
 * to the base page. Ajax paging requests reach Act, which reloads the data and returns the
 * rendered repeater HTML in result. The protected Show helpers return text and HTML fragments for
 * display.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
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
    public partial class customer_order_create_takefood : BasePage_EditList_NoFresh_Customer
    {
        /// <summary>
        /// Business object through which LoadMainData queries the item list.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// Category rows filled by LoadChargeItemCategories. Page_Load reads row 0 as the default
        /// category, so this must be loaded before the condition is built. It is an instance field
        /// of the page, so it starts as null on every request.
        /// </summary>
        DataTable dtbFoodCategoris = null;

        /// <summary>
        /// Set only on first load, from the cookie, and then copied to hfTableNo.
        /// </summary>
        protected string tableNo;

        /// <summary>
        /// Kept in ViewState so it survives postbacks. The getter calls ToString on the stored
        /// entry, so a value must be set before any read; Page_Load does this by setting it to an
        /// empty string first.
        /// </summary>
        protected string ItemType
        {
            get { return ViewState["ItemType"].ToString(); }
            set { ViewState["ItemType"] = value; }
        }

        /// <summary>
        /// 页面载入,通过ajax载入产品列表
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // The cookie check and the filter building run only on the first request. Postbacks
            // skip them.
            if (!Page.IsPostBack)
            {
                //获取本地cookie中的餐台信息
                HttpCookie tableCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                // Without the cookie, or with an empty TableNo in it, the visitor is sent to the
                // default page. Redirect with true ends the response.
                if (tableCookie == null
                    || string.IsNullOrEmpty(tableCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }
                this.tableNo = tableCookie["TableNo"];

                if (string.IsNullOrEmpty(tableNo))
                {
                    Response.Write("[TableNo]的值无效！");
                    Response.End();
                }
                // Passes the table number to client script through a hidden field.
                hfTableNo.Value = tableNo;

                // Must run before the category fallback below, because that fallback reads
                // dtbFoodCategoris.
                LoadChargeItemCategories();

                // Set to true below only when the query string supplies a category or a letter
                // filter.
                IfSearch = false;

                //加载商品项
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode
                    + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString() + "'";
                // Creates the ViewState entry, so ItemType can be read even when no category is
                // found.
                ItemType = "";

                //获取项目类别编码
                string category_code = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // A category from the query string takes priority over the default. Quotes are
                // doubled after filtering so the value stays inside the SQL literal. Example:
                // ?category=A01&itemtype=1 appends Category_Code='A01' and sets ItemType to "1".
                if (!string.IsNullOrEmpty(category_code))
                {
                    SqlCondition += " AND Category_Code='" + category_code.Replace("'", "''") + "'";
                    IfSearch = true;
                    ItemType = Request.QueryString["itemtype"];
                }
                else
                {
                    // With no category in the query string, row 0 of the categories becomes the
                    // default, and both category_code and ItemType are taken from it; IfSearch
                    // stays false. The rows are sorted Item_Type DESC, then Category_Code ASC. If
                    // there are no category rows, no category filter is added.
                    if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)
                    {
                        string categoryCode = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                        SqlCondition += " AND Category_Code='" + categoryCode + "'";
                        category_code = categoryCode;
                        ItemType = dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                    }
                }

                //获取项目简称聚类缩写
                string input_code = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("letter"));
                // Matches items whose Input_Code starts with the given text and is combined with
                // the category filter by AND. Example: letter=Z appends Input_Code LIKE 'Z%'.
                if (!string.IsNullOrEmpty(input_code))
                {
                    SqlCondition += " AND Input_Code LIKE '" + input_code.Replace("'", "''") + "%'";
                    IfSearch = true;
                }

                // The chosen type and category go to hidden fields, including values taken from
                // the default row.
                hfItemType.Value = ItemType;
                hfItemCategory.Value = category_code;

                // Looks up the category only to show its name in the heading anchor. When the
                // lookup returns null, the anchor keeps its markup content.
                if (!string.IsNullOrEmpty(category_code))
                {
                    //获取菜谱类别
                    ChargeItemCategoryDict ci = new ChargeItemCategoryDict();
                    ChargeItemCategoryDictInfo categoryInfo = ci.GetEntity(category_code);
                    if (categoryInfo != null)
                    {
                        categoryName.InnerHtml = categoryInfo.Category_Name;
                    }
                }

                //绑定数据
                LoadMainData();
            }
        }

        #region 和ajax相关的方法
        #region 装载数据
        /// <summary>
        /// Runs the item query with the current SqlCondition, sorted by Input_Code, and binds the
        /// result. On any exception it puts the message in result and returns false, so Act stops
        /// before rendering.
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
            // result. If loading fails, result already holds the error text.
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
            // throws. Example: "3,5$x" gives ids "3,5" and param1 "x".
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
            // decides which row Page_Load picks as the default.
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
            // Returns the first character in upper case, e.g. "abc" gives "A". A null or empty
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

        /// <summary>
        /// 显示项目图片（缩略图）
        /// </summary>
        /// <param name="itemImage">图片文件名</param>
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            // A non-empty name points into the chargeitem small-image folder; otherwise a fixed
            // placeholder image is used. Width and height are written exactly as passed in.
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/"
                    + itemImage
                    + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\""
                    + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
        }

        /// <summary>
        /// 显示推荐度
        /// </summary>
        protected string ShowStars(int stars)
        {
            StringBuilder html = new StringBuilder();
            // Adds one star icon per unit, e.g. 3 gives three img tags. Zero or a negative value
            // gives an empty string.
            for (int i = 0; i < stars; i++)
            {
                html.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }

            return html.ToString();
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
