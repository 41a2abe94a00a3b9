/*
 * Shows one charge item selected by the itemcode query value. Page_Load reads itemcode, tableno
 * and orderno from the query string. On the first GET it loads the item into chargeItemInfo, ends
 * the request when the item's RID is 0, and copies the table and order numbers into hidden fields.
 * ShowStars turns a byte rating into repeated star icons.
 */
using System;
using System.Text;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class food_view : BasePage
    {
        ChargeItemDict chargeItem = new ChargeItemDict();
        public ChargeItemDictInfo chargeItemInfo = new ChargeItemDictInfo();
        public int flag;

        string itemCode;
        string tableNo;
        string orderNo;

        private void Page_Load(object sender, EventArgs e)
        {
            // An empty itemcode ends the request before anything else runs.
            itemCode = context.GetStringFromQueryString("itemcode");
            if (string.IsNullOrEmpty(itemCode))
            {
                Response.Write("参数[itemcode]的值无效!");
                Response.End();
            }

            tableNo = context.GetStringFromQueryString("tableno");
            if (string.IsNullOrEmpty(itemCode))
            {
                Response.Write("参数[tableno]的值无效!");
                Response.End();
            }

            // orderno has no check, so an empty or missing value passes through into hfOrderNo.
            orderNo = context.GetStringFromQueryString("orderno");

            if (!Page.IsPostBack)
            {
                chargeItemInfo = chargeItem.GetEntityByItemCode(itemCode, true);
                // An RID of 0 is treated as a record that does not exist.
                if (chargeItemInfo.RID == 0)
                {
                    Response.Write("该记录不存在或已经删除!");
                    Response.End();
                }

                hfTableNo.Value = tableNo;

                hfOrderNo.Value = orderNo;
            }
        }

        /// <summary>
        /// Takes a byte, so the number of stars drawn is between 0 and 255.
        /// </summary>
        protected string ShowStars(byte stars)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < stars; i++)
            {
                builder.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }
            return builder.ToString();
        }
    }
}
