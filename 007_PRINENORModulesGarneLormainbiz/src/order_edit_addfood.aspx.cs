/*
 * Lists the dishes that can be added to an order, filtered by category and by the first letter of
 * the input code, with paging handled in Act. The first load checks orderno, stores the order and
 * table numbers in hidden fields and loads the enabled food and product categories. It then builds
 * SqlCondition in steps: a base filter, then the category from the query string or else the first
 * loaded category, then an optional letter prefix. LoadMainData runs that condition through
 * ChargeItemDict and binds the result, and the Show methods return HTML fragments for letter
 * indexes, item images and stars.
 */
using System;
using System.Data;
using System.Text;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web;
using System.Web.SessionState;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 加菜页
    /// </summary>
    public partial class order_edit_addfood : BasePage_EditList_NoFresh
    {
        #region 变量

        /// <summary>
        /// 点单单据工本类
        /// </summary>
        PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order order = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order();

        /// <summary>
        /// 主业务数据对象
        /// </summary>
        protected PRINENOR.Modules.BrideDor.Core.Model.MainBiz.OrderInfo orderInfo;

        /// <summary>
        /// 餐饮项目类别数据集
        /// </summary>
        private DataTable dtbFoodCategoris;

        /// <summary>
        /// 菜单项的编号
        /// </summary>
        protected string ItemType
        {
            get
            {
                // Reading before a value is stored throws, because the ViewState entry is null.
                // Page_Load stores an empty string before any read.
                return this.ViewState["ItemType"].ToString();
            }
            set
            {
                this.ViewState["ItemType"] = value;
            }
        }

        #endregion

        #region  Page_Load()

        /// <summary>
        /// Page_Load()
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            // All setup, including building the query condition, runs only on the first request.
            if (!Page.IsPostBack)
            {
                string strOrderNo = this.Request.QueryString["orderno"];
                if (string.IsNullOrEmpty(strOrderNo))
                {
                    this.Response.Write("参数[orderno]的值无效！");
                    this.Response.End();
                }

                this.orderInfo = order.GetEntity(strOrderNo, true);
                if (this.orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    this.Response.Write("该记录不存在或已删除！");
                    this.Response.End();
                }

                this.hfKey.Value = orderInfo.Order_No;
                this.hfTableNo.Value = orderInfo.Table_No;

                // Categories must be loaded before the filter is built, because the default
                // category below is taken from the first row of dtbFoodCategoris.
                this.LoadChargeItemCategories();

                IfSearch = false;

                #region @构造主查询条件、参数

                //
                //构造默认的主SQL查询条件
                //
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + this.ShopCode + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";

                this.ItemType = "";

                //
                //检查是否从“项目类别”链接进入，显示相应类别下的项目
                //
                string strCategory = SecurityHelper.FiltrateSqlInjectionCharacters(this.context.GetStringFromQueryString("category"));
                // An explicit category narrows the list, marks the view as a search, and takes the
                // item type from the query string as given.
                if (!string.IsNullOrEmpty(strCategory))
                {
                    SqlCondition += " AND " + "Category_Code='" + strCategory.ToString() + "'";
                    this.IfSearch = true;
                    //
                    //记录项目类型
                    //
                    this.ItemType = Request.QueryString["itemtype"];
                }

                // Without a category in the query, the first category row is used. By the load
                // order, that is the highest Item_Type and then the lowest Category_Code. If no
                // categories exist, no category filter is added and strCategory stays empty.
                if (string.IsNullOrEmpty(strCategory))
                {
                    if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)
                    {
                        strCategory = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                        SqlCondition += " AND " + "Category_Code='" + strCategory + "'";

                        this.ItemType = dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                    }
                }

                //
                //以首字母方式检索
                //
                string strLetterIndex = SecurityHelper.FiltrateSqlInjectionCharacters(this.context.GetStringFromQueryString("letter"));
                if (!string.IsNullOrEmpty(strLetterIndex))
                {
                    // A letter adds a prefix match on Input_Code; for example, letter g gives
                    // Input_Code LIKE 'g%'.
                    SqlCondition += " AND Input_Code LIKE '" + strLetterIndex + "%'";
                    this.IfSearch = true;
                }

                // The resolved type and category are copied into hidden fields of the page's form.
                this.hfItemType.Value = this.ItemType;
                this.hfItemCategory.Value = strCategory;

                if (!string.IsNullOrEmpty(strCategory))
                {
                    ChargeItemCategoryDict categoryDict = new ChargeItemCategoryDict();
                    ChargeItemCategoryDictInfo info = categoryDict.GetEntity(strCategory);
                    // If the category code has no record, the category name on the page is left as
                    // it is.
                    if (info != null)
                    {
                        this.categoryName.InnerHtml = info.Category_Name;
                    }
                }

                #endregion

                this.LoadMainData();
            }
        }

        #endregion

        #region LoadMainData() 绑定主业务数据

        /// <summary>
        /// 绑定绑定主业务数据
        /// </summary>
        /// <returns></returns>
        private bool LoadMainData()
        {
            // Items are sorted by Input_Code ascending. Any failure becomes a message in result
            // and a false return, which Act checks before rendering.
            try
            {
                string orderBy = "Input_Code ASC";
                DataTable dtb = this.chargeItem.GetDataList(SqlCondition, orderBy);

                this.BindData(dtb);
                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region Act() 操作

        /// <summary>
        /// Act() 操作
        /// </summary>
        /// <param name="actName">操作名</param>
        /// <param name="customArg">自定义参数</param>
        /// <param name="pageIndex">分页的页面索引</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            //
            //执行“分页导航” 
            //
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // Paging reloads with the current SqlCondition. On success, the repeater's
                // rendered HTML is placed in result; a failed load leaves the error message there
                // instead.
                if (!this.LoadMainData())
                {
                    return;
                }
                this.result = new PRINENOR.Utils.Control().RenderControl(this.RpMainData);
                return;
            }

            // For any other action, only the part of customArg before the first $ is examined. An
            // empty part writes an ERROR reply and ends the request, and a non-empty part leads to
            // no further work here.
            string strIDs = customArg.Split('$')[0];
            if (strIDs.Length == 0)
            {
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }
        }

        #endregion

        #region LoadChargeItemCategories() 加载收费项目类别列表

        /// <summary>
        /// 加载收费项目类别列表
        /// </summary>
        public void LoadChargeItemCategories()
        {
            // Only enabled categories of the Food or Product item types are loaded, sorted by
            // Item_Type descending and then Category_Code. The same table feeds both the category
            // repeater and the default category choice.
            dtbFoodCategoris = new ChargeItemCategoryDict().GetDataList("Status='" + ((int)DictDataStatus.Enabled).ToString("d") +"' AND (Item_Type='" + ((int)ChargeItemType.Food).ToString("d") +"' OR Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "') ", "Item_Type DESC, Category_Code ASC");
            this.rpFoodCategories.DataSource = this.dtbFoodCategoris;
            this.rpFoodCategories.DataBind();

        }

        #endregion

        #region ShowLetterIndex(string inputCode) 用于显示首字母索引

        /// <summary>
        /// 用于显示首字母索引
        /// </summary>
        protected string ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode))
            {
                // For example, gbjd gives G, and null or empty input gives an empty string.
                return inputCode.Substring(0, 1).ToUpper();
            }
            return "";
        }
        #endregion

        #region 项目图片处理

        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            if (!string.IsNullOrEmpty(itemImage))
            {
                // The image name and the sizes are inserted into the tag as passed. An empty name
                // falls back to the no-image picture.
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight +"\" />";
            }
        }
        #endregion

        #region 显示几颗星

        protected string ShowStars(int stars)
        {
            StringBuilder sbd = new StringBuilder();
            // Appends one star image per unit, so 3 gives three tags and zero or a negative count
            // gives an empty string.
            for (var i = 0;i < stars; i++)
            {
                sbd.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }

            return sbd.ToString();
        }
        #endregion

        #region 关于Repeater控件

        /// <summary>
        /// 数据绑定的Repeater控件
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get
            {
                // Act renders the paging output through this property, so it comes from
                // myRepeater.
                return this.myRepeater;
            }
        }

        /// <summary>
        /// Created along with the page, so LoadMainData can use it on any request.
        /// </summary>
        PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemDict chargeItem = new PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemDict();
        #endregion
    }
}
