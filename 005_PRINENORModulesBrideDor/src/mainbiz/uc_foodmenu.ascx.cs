/*
 * Builds a two-level menu of chargeable items for one shop. On the first request it loads all
 * enabled categories, plus the enabled items of ShopCode and those under shop code 000. It splits
 * both into a food set and a product-or-service set held in fields. Binding each category repeater
 * raises ItemDataBound once per category, which fills the nested repeater with that category's
 * items from the matching set. The item tables must therefore be built before DataBind is called.
 * ShowLetterIndex gives the upper-case first letter of an input code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class uc_foodmenu : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Repeater rpFoodCategory;
        protected System.Web.UI.WebControls.Repeater rpChargeItemCategory;

        /// <summary>
        /// Must be set before Page_Load runs; a null value is treated as an empty shop code.
        /// </summary>
        public string ShopCode { get; set; }
        ChargeItemCategoryDict category = new ChargeItemCategoryDict();
        ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// These tables live only for the current request. The ItemDataBound handlers read the
        /// filtered ones during the DataBind calls in Page_Load.
        /// </summary>
        private DataTable dtbCategoryAll = null;
        private DataTable dtbChargeItemAll = null;

        private DataTable dtbFoodCategory = null;
        private DataTable dtbChargeItemCategory = null;
        private DataTable dtbFood = null;
        private DataTable dtbChargeItem = null;

        /// <summary>
        /// Default height of 400 unless the host sets MainHeight.
        /// </summary>
        private int _MainHeight = 400;

        public int MainHeight
        {
            get { return _MainHeight; }
            set { _MainHeight = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //1.获取数据
                //1.1 二级品类:包括菜品类和商品类品类
                dtbCategoryAll = category.GetDataList("Status='" + ((int)ChargeItemCategoryStatus.Enabled).ToString("d") + "'", "Category_Code ASC");
                //1.2 子项:包括菜品和商品类项目
                dtbChargeItemAll = chargeItem.GetDataList("Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + (ShopCode ?? string.Empty).Replace("'", "''") + "' OR Shop_Code='000') AND Status='" + ((int)ChargeItemStatus.Enabled).ToString("d") + "'", "Item_Code ASC");

                //2.分析并加工数据
                if (dtbCategoryAll != null && dtbChargeItemAll != null)
                {
                    // Food categories stay in Category_Code order; food items are ordered by
                    // Input_Code.
                    DataRow[] drsFoodCategory = dtbCategoryAll.Select("Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "'", "Category_Code ASC");
                    DataRow[] drsFood = dtbChargeItemAll.Select("Item_Type='" + ((int)ChargeItemType.Food).ToString("d") + "'", "Input_Code ASC");

                    //----组装二级品类及子项数据:只列出菜品和商品类
                    DataRow[] drsChargeItemCategory = dtbCategoryAll.Select("Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "' OR Item_Type='" + ((int)ChargeItemType.ServiceItem).ToString("d") + "'", "Category_Code ASC");
                    DataRow[] drsChargeItem = dtbChargeItemAll.Select("Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "' OR Item_Type='" + ((int)ChargeItemType.ServiceItem).ToString("d") + "'", "Input_Code ASC");

                    // CopyToDataTable throws on an empty row array, hence the length checks. An
                    // empty group leaves its table null and its repeater unbound.
                    if (drsFoodCategory != null && drsFoodCategory.Length > 0)
                        dtbFoodCategory = drsFoodCategory.CopyToDataTable();

                    if (drsChargeItemCategory != null && drsChargeItemCategory.Length > 0)
                        dtbChargeItemCategory = drsChargeItemCategory.CopyToDataTable();

                    if (drsFood != null && drsFood.Length > 0)
                        dtbFood = drsFood.CopyToDataTable();

                    if (drsChargeItem != null && drsChargeItem.Length > 0)
                        dtbChargeItem = drsChargeItem.CopyToDataTable();

                    if (dtbFoodCategory != null)
                    {
                        // Binding here fires rpFoodCategory_ItemDataBound once per category, which
                        // needs dtbFood already set above.
                        this.rpFoodCategory.DataSource = dtbFoodCategory;
                        this.rpFoodCategory.DataBind();
                    }

                    if (dtbChargeItemCategory != null)
                    {
                        this.rpChargeItemCategory.DataSource = dtbChargeItemCategory;
                        this.rpChargeItemCategory.DataBind();
                    }
                }
            }
        }

        protected void rpFoodCategory_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data row and are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Repeater _rpFoodDict = (Repeater)e.Item.FindControl("rpFoodDict");

                //该品类的食品项目
                DataRowView drv = (DataRowView)e.Item.DataItem;
                string category_code = drv["Category_Code"].ToString();

                if (dtbFood != null)
                {
                    // Category_Code is inserted as is into the filter expression. A category with
                    // no matching items leaves its nested repeater unbound.
                    DataRow[] drsFood = dtbFood.Select("Category_Code='" + category_code + "'");
                    if (drsFood != null && drsFood.Length > 0)
                    {
                        DataTable foodData = drsFood.CopyToDataTable();
                        _rpFoodDict.DataSource = foodData;
                        _rpFoodDict.DataBind();
                    }
                }
            }
        }

        protected void rpChargeItemCategory_ItemDataBound(object sender, System.Web.UI.WebControls.RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                Repeater _rpChargeItemDict = (Repeater)e.Item.FindControl("rpChargeItemDict");

                DataRowView drv = (DataRowView)e.Item.DataItem;
                string category_code = drv["Category_Code"].ToString();

                if (dtbChargeItem != null)
                {
                    // Same per-category lookup for product and service items, feeding the nested
                    // rpChargeItemDict.
                    DataRow[] drsChargeItem = dtbChargeItem.Select("Category_Code='" + category_code + "'");
                    if (drsChargeItem != null && drsChargeItem.Length > 0)
                    {
                        DataTable chargeitemData = drsChargeItem.CopyToDataTable();
                        _rpChargeItemDict.DataSource = chargeitemData;
                        _rpChargeItemDict.DataBind();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the upper-cased first character, so "abc" gives "A"; null or empty input gives
        /// an empty string.
        /// </summary>
        protected string ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode))
            {
                return inputCode.Substring(0, 1).ToUpper();
            }
            return "";
        }
    }
}
