/*
 * Renders the dish menu from which a customer picks food to add to an order. The first GET checks
 * the same session cookie and order as the other customer pages and binds the enabled Product and
 * Food categories to rpFoodCategories. It then builds SqlCondition: enabled items of this shop or
 * shop 000, excluding codes 00000 and 00001. The condition is narrowed to the requested category
 * (or else the first bound category) and, optionally, to an input-code initial letter.
 * LoadMainData runs the condition against ChargeItemDict and binds the rows through BindData.
 * Paging requests come in through the Act override, which reruns LoadMainData and returns the
 * rendered repeater.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 客户端顾客自主增加菜品选择页面
    /// </summary>
    public partial class customer_order_edit_addfood : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh_Customer
    {
        protected OrderInfo orderInfo;
        private ChargeItemDict chargeItem = new ChargeItemDict();

        private Order order = new Order();

        /// <summary>
        /// Stored in ViewState so it survives postbacks. Reading it before any assignment throws
        /// NullReferenceException, and the first load sets "" before anything reads it.
        /// </summary>
        protected string ItemType
        {
            get { return this.ViewState["ItemType"].ToString(); }
            set { this.ViewState["ItemType"] = value; }
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                HttpCookie orderSessionCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                if (orderSessionCookie == null || string.IsNullOrEmpty(orderSessionCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }

                string orderNo = orderSessionCookie["OrderNo"];
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("[orderNo]的值无效！");
                    Response.End();
                }
                orderInfo = this.order.GetEntity(orderNo, true);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }

                hfKey.Value = orderInfo.Order_No;
                hfTableNo.Value = orderInfo.Table_No;

                //绑定所有菜品的分类
                this.LoadChargeItemCategories();

                // IfSearch starts false and becomes true only when the query string narrows the
                // list by category or letter.
                this.IfSearch = false;
                // Base filter: codes 00000 and 00001 are excluded, and both this shop's items and
                // those with shop code 000 are listed.
                this.SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001'"
                                         + " AND (Shop_Code='" + this.ShopCode + "' OR Shop_Code='000')"
                                         + " AND Status='" + ((byte)DictDataStatus.Enabled).ToString("d") + "'";

                //显示具体类别编号下的菜品
                this.ItemType = "";
                // A category given in the query string takes precedence over the default, and its
                // item type then comes from the itemtype query value.
                string categoryCode = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(categoryCode))
                {
                    this.SqlCondition = this.SqlCondition + " AND Category_Code=" + categoryCode.ToString();
                    this.IfSearch = true;

                    this.ItemType = Request.QueryString["itemtype"];
                }
                else if (this.dtbFoodCategoris != null && this.dtbFoodCategoris.Rows.Count > 0)
                {
                    //默认显示第1个分类下所有菜的信息
                    string defaultCategoryCode = this.dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                    // With no category requested, the first category row is used. Rows are sorted
                    // Item_Type DESC, Category_Code ASC, so this is the lowest category code
                    // within the highest item type.
                    this.SqlCondition = this.SqlCondition + " AND Category_Code='" + defaultCategoryCode + "'";
                    categoryCode = defaultCategoryCode;

                    this.ItemType = this.dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                }

                //字母索引检索
                string letter = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("letter"));
                // The letter filter combines with the category filter. For example, category 12
                // and letter a add AND Category_Code=12 AND Input_Code LIKE 'a%'.
                if (!string.IsNullOrEmpty(letter))
                {
                    SqlCondition = this.SqlCondition + " AND Input_Code LIKE '" + letter + "%'";
                    IfSearch = true;
                }

                this.hfItemType.Value = this.ItemType;
                this.hfItemCategory.Value = categoryCode;

                if (!string.IsNullOrEmpty(categoryCode))
                {
                    //读取点击的菜品分类
                    ChargeItemCategoryDict itemCategory = new ChargeItemCategoryDict();
                    // The heading is filled only when the category record is found; otherwise
                    // categoryName keeps its markup content.
                    ChargeItemCategoryDictInfo itemCategoryInfo = itemCategory.GetEntity(categoryCode);
                    if (itemCategoryInfo != null)
                    {
                        this.categoryName.InnerHtml = itemCategoryInfo.Category_Name;
                    }
                }

                // The boolean result is ignored here; on failure the message is left in result.
                this.LoadMainData();
            }
        }

        /// <summary>
        /// 加载数据到DataGrid
        /// </summary>
        /// <returns></returns>
        bool LoadMainData()
        {
            try
            {
                // Ascending input-code order keeps together the items that ShowLetterIndex gives
                // the same initial.
                string orderBy = "Input_Code ASC";

                DataTable dt = this.chargeItem.GetDataList(SqlCondition, orderBy);

                BindData(dt);
                return true;
            }
            catch (Exception ex)
            {
                // Failure is reported by putting the message in result and returning false; each
                // caller decides whether to stop.
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Ajax请求数据
        /// </summary>
        /// <param name="actName"></param>
        /// <param name="customArg">操作类型内嵌在请求方法中</param>
        /// <param name="pageIndex"></param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            //翻页
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // Paging reruns the query with the current SqlCondition and returns only the
                // rendered repeater markup.
                if (!this.LoadMainData())
                {
                    return;
                }

                this.result = new Control().RenderControl(this.myRepeater);
                return;
            }

            // Other actions expect customArg in the form ids$action; an argument without '$' makes
            // index [1] throw.
            string action = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];

            // An empty id list ends the request with an ERROR| message.
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            string[] arrIds = ids.Split(',');
        }

        /// <summary>
        /// Filled by LoadChargeItemCategories; Page_Load reads its first row for the default
        /// category, so the categories must be loaded first.
        /// </summary>
        private DataTable dtbFoodCategoris;

        /// <summary>
        /// 绑定所有菜品的分类
        /// </summary>
        public void LoadChargeItemCategories()
        {
            ChargeItemCategoryDict itemCategory = new ChargeItemCategoryDict();
            // Only enabled categories whose Item_Type is Product or Food are included.
            this.dtbFoodCategoris = itemCategory.GetDataList(
                "Status='" + ((byte)DictDataStatus.Enabled).ToString("d")
                + "' AND (Item_Type='" + ((byte)ChargeItemType.Product).ToString("d")
                + "' OR Item_Type='" + ((byte)ChargeItemType.Food).ToString("d") + "') ",
            "Item_Type DESC, Category_Code ASC");

            this.rpFoodCategories.DataSource = this.dtbFoodCategoris;
            this.rpFoodCategories.DataBind();
        }

        /// <summary>
        /// Returns the first character of the input code in upper case, or an empty string for a
        /// null or empty code.
        /// </summary>
        protected string ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode))
            {
                return inputCode.Substring(0, 1).ToUpper();
            }

            return "";
        }

        /// <summary>
        /// Builds an img tag from the small-image folder, or a placeholder image when no name is
        /// given; width and height are inserted as passed.
        /// </summary>
        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }

            return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
        }

        /// <summary>
        /// Emits one star icon per unit; zero or a negative count produces an empty string.
        /// </summary>
        protected string ShowStars(int stars)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < stars; i++)
            {
                builder.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Hands myRepeater to the base page as its main data repeater.
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
    }
}
