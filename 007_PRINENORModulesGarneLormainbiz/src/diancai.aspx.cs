/*
 * Shows a dish-ordering page for one table: a left-hand list of enabled dish categories and a
 * pageable list of charge items. The items are filtered by shop, status, category and input-code
 * letter. Page_Load builds the filter into the base page's SqlCondition and binds the first page.
 * Later paging requests arrive through the Act override, which reruns LoadMainData with that
 * stored condition and returns the rendered repeater markup in result. LoadChargeItemCategories
 * must run before the filter is built, because when the query gives no category, the first
 * category row it loads becomes the default. The Show* and DisplayItem helpers build the HTML for
 * each item.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using Evvilio.CN.SysMembership.API;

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
    public partial class diancai : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Data access for charge items, shared by the first bind in Page_Load and by every paging
        /// call through Act.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();
        /// <summary>
        /// Category rows filled by LoadChargeItemCategories; Page_Load reads its first row as the
        /// default category, so it holds data only on a request that ran that method.
        /// </summary>
        private DataTable dtbFoodCategoris;
        protected string tableNo;

        #region 属性
        /// <summary>
        /// Item type of the shown category, kept in ViewState so it survives postbacks; the getter
        /// converts the stored object with ToString.
        /// </summary>
        protected string ItemType
        {
            get
            {
                return this.ViewState["ItemType"].ToString();
            }
            set
            {
                this.ViewState["ItemType"] = value;
            }
        }
        #endregion

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(this.tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    // Response.End halts the request, so nothing below runs without a table
                    // number.
                    Response.End();
                }

                hfTableNo.Value = this.tableNo;

                // Must come before the filter is built, because the default-category branch below
                // reads the rows this call loads.
                LoadChargeItemCategories();

                // IfSearch starts false and turns true once a category link or a letter filter
                // narrows the list.
                IfSearch = false;
                // Base filter: it leaves out item codes 00000 and 00001, keeps this shop's items
                // and those with shop code 000, and only takes enabled ones.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";

                this.ItemType = "";
                // The category value is passed through FiltrateSqlInjectionCharacters, and its
                // single quotes are doubled below before it goes into the quoted literal.
                string categoryCode = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(categoryCode))//从左侧菜分类列表中的链接进来
                {
                    SqlCondition += " AND Category_Code='" + categoryCode.Replace("'", "''") + "'";
                    IfSearch = true;

                    // The item type comes from the same category link as the category code.
                    this.ItemType = Request.QueryString["itemtype"];
                }
                else if (dtbFoodCategoris != null && dtbFoodCategoris.Rows.Count > 0)//首次进入时，默认显示第一个菜分类下的菜品
                {
                    // With no category in the query, the first row in Item_Type DESC,
                    // Category_Code ASC order is used. categoryCode is updated so that the hidden
                    // field and the heading reflect that category.
                    string firstCategory = dtbFoodCategoris.Rows[0]["Category_Code"].ToString();
                    SqlCondition += " AND Category_Code='" + firstCategory + "'";
                    categoryCode = firstCategory;

                    this.ItemType = dtbFoodCategoris.Rows[0]["Item_Type"].ToString();
                }

                string inputCodeLetter = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("letter"));
                if (!string.IsNullOrEmpty(inputCodeLetter))
                {
                    // Matches input codes that start with the letter; for example, letter=B adds
                    // Input_Code LIKE 'B%'.
                    SqlCondition += " AND Input_Code LIKE '" + inputCodeLetter + "%'";
                    IfSearch = true;
                }

                // Hidden fields carry the chosen type and category to the client page.
                hfItemType.Value = this.ItemType;
                hfItemCategory.Value = categoryCode;
                //显示右上部菜分类名称
                if (!string.IsNullOrEmpty(categoryCode))
                {
                    ChargeItemCategoryDict chargeItemCategoryDict = new ChargeItemCategoryDict();
                    ChargeItemCategoryDictInfo chargeItemCategory = chargeItemCategoryDict.GetEntity(categoryCode);
                    // When the category code has no matching record, the heading is left as it is.
                    if (chargeItemCategory != null)
                    {
                        categoryName.InnerHtml = chargeItemCategory.Category_Name;
                    }
                }

                // Binds the first page using the SqlCondition built above.
                LoadMainData();
            }
        }

        /// <summary>
        /// 载入数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {

                // Sorted by input code, so items that share a first letter sit together, which
                // lines up with the letter anchors that DisplayItem writes.
                string sortCondition = "Input_Code ASC";
                DataTable dtbData = chargeItem.GetDataList(SqlCondition, sortCondition);
                base.BindData(dtbData);
                return true;
            }
            catch (Exception ee)
            {
                // On failure the message goes into result and false tells Act to stop, so the
                // error text is what gets returned instead of the markup.
                result = "绑定数据时发生异常：" + ee.Message;
                return false;
            }
        }

        /// <summary>
        /// 覆盖父类方法
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Both paging actions re-query with the stored SqlCondition and return the re-rendered
            // myRepeater markup through result; this page does not recount rows on CompletePageTo.
            if (actName == "PageTo" || actName == "CompletePageTo")//翻页操作
            {
                bool isOK = LoadMainData();
                if (!isOK)
                {
                    // result already holds the error text from LoadMainData, so it is returned as
                    // it is.
                    return;
                }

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

        /// <summary>
        /// 左侧的菜分类
        /// </summary>
        public void LoadChargeItemCategories()
        {
            ChargeItemCategoryDict chargeItemCategory = new ChargeItemCategoryDict();
            // Loads enabled categories of the Food item type, ordered by Item_Type descending and
            // then Category_Code, and binds them to the left-hand repeater.
            dtbFoodCategoris = chargeItemCategory.GetDataList("Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "' AND (Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "' OR Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "') ", "Item_Type DESC, Category_Code ASC");

            this.rpFoodCategories.DataSource = this.dtbFoodCategoris;
            this.rpFoodCategories.DataBind();
        }

        protected string ShowLetterIndex(string inputCode)
        {
            // Returns the upper-cased first character, so "gbjd" gives "G"; null or empty input
            // gives an empty string.
            if (!string.IsNullOrEmpty(inputCode))
            {
                return inputCode.Substring(0, 1).ToUpper();
            }
            return "";
        }

        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            // A null or empty image name falls back to a fixed no-image picture; both branches
            // write the same width, height and alt text.
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" alt=\"点击图片查看详情\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" alt=\"点击图片查看详情\" />";
            }
        }

        protected string ShowStars(int stars)
        {
            StringBuilder sbHtml = new StringBuilder();
            // Writes one star icon per point; zero or a negative count gives an empty string.
            for (int i = 0; i < stars; i++)
            {
                sbHtml.Append(@"<img src=""/admin/icons/icon_star.png"" />");
            }
            return sbHtml.ToString();
        }

        /// <summary>
        /// Builds one item block: a picture that calls viewDetail with the item code, an anchor
        /// named after the input code's first letter, then the name, the stars and the price. stars
        /// must parse as an int and price as a decimal, or this throws; the price is printed with
        /// two decimals, so "12.5" becomes "12.50".
        /// </summary>
        protected string DisplayItem(string RID, string itemType, string itemCode, string itemName, string inputCode, string itemImage, string price, string imageWidth, string imageHeight, string stars)
        {
            StringBuilder sbHtml = new StringBuilder();

            sbHtml.AppendLine("<div class=\"item\">");

            sbHtml.AppendLine("<div class=\"itemPic\">");
            sbHtml.AppendLine("<a onclick=\"viewDetail('" + itemCode + "');\">" + ShowItemImage(itemImage, imageWidth, imageHeight) + "</a>");
            sbHtml.AppendLine("<a name=\"" + ShowLetterIndex(inputCode) + "\"></a>");
            sbHtml.AppendLine("</div>");

            sbHtml.AppendLine("<div class=\"itemDesc\">");
            sbHtml.AppendLine("<h1>" + itemName + "</h1>");
            sbHtml.AppendLine("<p>" + ShowStars(int.Parse(stars)) + "</p>");
            sbHtml.AppendLine("<p>" + Convert.ToDecimal(price).ToString("F2") + "</p>");
            sbHtml.AppendLine("</div>");

            sbHtml.AppendLine("</div>");

            return sbHtml.ToString();
        }

        /// <summary>
        /// 记录列表
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                // Tells the base page which repeater its binding and paging render into.
                return myRepeater;
            }
        }
    }
}
