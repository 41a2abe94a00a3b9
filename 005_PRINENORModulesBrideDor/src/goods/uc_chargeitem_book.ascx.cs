/*
 * Shows enabled charge-item categories, each with its enabled items, as nested repeaters. On the
 * first load Page_Load reads both tables once and binds the categories; each category row's
 * ItemDataBound then filters the cached item table by category code and binds the inner repeater.
 * ShopCode must be set before Page_Load, because it limits the items to that shop and shop 000.
 */
using System;
using System.Linq;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.FX.Core;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class uc_chargeitem_book : System.Web.UI.UserControl
    {
        public string ShopCode
        {
            get;
            set;
        }

        #region ________ user-defined Func
        private int _MainHeight = 400;
        /// <summary>
        /// 定制主体区域的高度，默认为400px;
        /// </summary>
        public int MainHeight
        {
            get { return this._MainHeight; }
            set { this._MainHeight = value; }
        }

        /// <summary>
        /// 当前公司的有效的分类
        /// </summary>
        private DataTable dtbCategoryAll;

        /// <summary>
        /// 当前公司的所有的字典
        /// </summary>
        private DataTable dtbChargeItemAll;

        private ChargeItemCategoryDict category = new ChargeItemCategoryDict();
        private ChargeItemDict chargeItem = new ChargeItemDict();
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack) {
                // Categories are filtered only by Enabled status, with no shop filter.
                dtbCategoryAll = category.GetDataList("Status='" + ((int)ChargeItemCategoryStatus.Enabled).ToString("d") + "'", "Category_Code ASC");

                // Items are sorted by Input_Code, so each inner list comes out in that order;
                // codes 00000 and 00001 are left out, as on the list page.
                dtbChargeItemAll = chargeItem.GetDataList("Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Status='" + ((int)ChargeItemStatus.Enabled).ToString("d") + "'", "Input_Code ASC");

                rpChargeItemCategory.DataSource = dtbCategoryAll;
                rpChargeItemCategory.DataBind();
            }

        }

        protected void rpChargeItemCategory_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only item and alternating rows carry a data row, so header and footer rows are
            // skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem) {
                Repeater rpChargeItemDict = (Repeater)e.Item.FindControl("rpChargeItemDict");
                DataRowView drv = ((DataRowView)e.Item.DataItem);
                string Category_Code = drv["Category_Code"].ToString();

                // dtbChargeItemAll is filled only on the first load; on a postback it stays null
                // and the inner repeaters are not rebound here.
                if (dtbChargeItemAll != null) {
                    DataRow[] drsChargeItem = dtbChargeItemAll.Select("Category_Code='" + Category_Code + "'");
                    // CopyToDataTable throws on an empty sequence, so a category with no items
                    // leaves its inner repeater unbound.
                    if (drsChargeItem != null && drsChargeItem.Length > 0) {
                        DataTable chargeItems = drsChargeItem.CopyToDataTable<DataRow>();
                        rpChargeItemDict.DataSource = chargeItems;
                        rpChargeItemDict.DataBind();
                    }
                }
            }
        }

        protected string ShowLetterIndex(string inputCode)
        {
            if (!string.IsNullOrEmpty(inputCode)) {
                // Example: "zx01" gives "Z"; null or empty input gives "".
                return inputCode.Substring(0, 1).ToUpper();
            }
            else {
                return "";
            }
        }

    }
}
