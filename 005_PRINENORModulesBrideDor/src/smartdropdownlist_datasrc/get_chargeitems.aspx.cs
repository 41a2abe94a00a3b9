/*
 * Answers a dropdown lookup with an HTML table of enabled charge items. Page_Load reads keywords,
 * range and itemtype from the query string. LoadData turns them into a WHERE clause, fetches at
 * most 50 rows and builds a reply of the form count|table|hint. An exception in LoadData makes the
 * whole response the word error.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using System.Data;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;

namespace PRINENOR.Modules.BrideDor.smartdropdownlist_datasrc
{
    public class get_chargeitems : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {
        /// <summary>
        /// 列表显示url:dataUrl
        /// 参数:keywords
        /// </summary> 
        protected void Page_Load(object sender, EventArgs e)
        {
            //注意:Request.QueryString出来的值是没有编码的(经URLEncoder编码的字符串)
            string keywords = Request.QueryString["keywords"];
            string range = Request.QueryString["range"];
            string itemType = Request.QueryString["itemtype"];
            string result = string.Empty;
            // A missing keywords parameter becomes "" before filtering, so the later empty check
            // takes the no-keyword path.
            keywords = keywords == null ? "" : keywords;
            //防止sql注入
            keywords = SecurityHelper.FiltrateSqlInjectionCharacters(keywords);
            // Response.End in the catch stops the page, so a failure sends only "error" and never
            // reaches the normal write below.
            try
            {
                result = LoadData(keywords, range, itemType);
            }
            catch (Exception ex)
            {
                Response.Write("error");
                Response.End();
            }

            Response.Write(result);
            Response.End();
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="keywords">查询关键词</param>
        /// <returns></returns>
        private string LoadData(string keywords, string range, string itemtype)
        {
            #region 前N行数据定义
            // Caps the rows returned; the same number appears in the hint text at the end of the
            // reply.
            int topRow = 50;
            #endregion
            ChargeItemDict bllChargeItemDict = new ChargeItemDict();
            // The Enabled status is written as its numeric string with the "D" format, and item
            // codes 00000 and 00001 are always excluded.
            string strWhere = "Status='" + PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemStatus.Enabled.ToString("D") + "' AND Item_Code<>'00000' AND Item_Code<>'00001'";
            // Range 1 keeps the current shop's items, 2 keeps only shop 000, and any other
            // non-empty value keeps both. An empty range adds no shop filter.
            if (!string.IsNullOrEmpty(range))
            {
                if (range == "1")//本店
                {
                    strWhere += " AND Shop_Code='" + this.ShopCode + "'";
                }
                else if (range == "2")//总部通用
                {
                    strWhere += " AND Shop_Code='000'";
                }
                else
                {
                    strWhere += " AND (Shop_Code='" + this.ShopCode + "' OR Shop_Code='000')";
                }
            }

            if (!string.IsNullOrEmpty(itemtype))
            {
                // itemtype is a comma list in which each entry is quoted with its quotes doubled,
                // so 1,2 becomes AND Item_Type IN('1','2').
                string[] strTypes = itemtype.Split(',');
                for (int i = 0; i < strTypes.Length; i++)
                {
                    strTypes[i] = "'" + strTypes[i].Replace("'", "''") + "'";
                }
                string itemTypeStr = string.Join(",", strTypes);
                strWhere += " AND Item_Type IN(" + itemTypeStr + ")";
            }

            if (!string.IsNullOrEmpty(keywords))
            {
                string sqlKeywords = keywords.Replace("'", "''");
                // The keyword is matched as a substring of the item name, item code or input code.
                strWhere += " AND (Item_Name LIKE '%" + sqlKeywords + "%' OR Item_Code LIKE '%" + sqlKeywords + "%' OR Input_Code LIKE '%" + sqlKeywords + "%')";
            }

            DataTable dt = bllChargeItemDict.GetTopXDataList(topRow, strWhere, "RID ASC");

            int itemCount = dt.Rows.Count;
            string strItems = "";
            // With no rows the table part stays empty, so the reply is 0||followed by the hint.
            if (dt.Rows.Count > 0)
            {
                strItems += "<table class='listTable' width='99%' border='0' cellspacing='0' celpadding='3'>";
                strItems += "<thead>";
                strItems += "<td width='30'>类型</td>";
                strItems += "<td width='60'>项目代码</td>";
                strItems += "<td>项目名称</td>";
                strItems += "<td width='50'>单位</td>";
                strItems += "<td width='50'>单价</td>";
                strItems += "</thead>";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string itemType_ = dr["Item_Type"].ToString();
                    string itemCategory = dr["Category_Code"].ToString();
                    string itemCode = dr["Item_Code"].ToString();
                    string itemName = dr["Item_Name"].ToString();
                    string unit = dr["Unit"].ToString();
                    decimal price = Convert.ToDecimal(dr["Price"]);
                    // The price is shown with exactly two decimals, so 12.5 is shown as 12.50.
                    string itemPrice = price.ToString("F2");

                    strItems += "<tr onmouseover='ObvaLinSmartDropDownList_DataItem_MouseOverHandler(this);' onmouseout='ObvaLinSmartDropDownList_DataItem_MouseOutHandler(this);' onmousedown='ObvaLinSmartDropDownList_DataItem_MouseDownHandler(this);' >";
                    strItems += "<td align='center'>";
                    strItems += ChargeItemTypeConverter.Convert_Value_ToText(itemType_);
                    // Hidden inputs carry the raw type code and category code inside each row,
                    // next to the type's display text.
                    strItems += "<input type='hidden' name='hfItemType' value='" + itemType_ + "' />";
                    strItems += "<input type='hidden' name='hfItemCategory' value='" + itemCategory + "' />";
                    strItems += "</td>";
                    strItems += "<td align='center'>";
                    strItems += itemCode;
                    strItems += "</td>";

                    strItems += "<td align='left'>";
                    strItems += itemName;
                    strItems += "</td>";

                    strItems += "<td align='center'>";
                    strItems += unit;
                    strItems += "</td>";

                    strItems += "<td align='center'>";
                    strItems += itemPrice;
                    strItems += "</td>";

                    strItems += "</tr>";
                }
                strItems += "</table>";

            }
            // With three rows the reply is 3|<table>…</table>|默认只显示前50条数据，请输入关键词检索更多！, and the
            // count shown is the number of rows actually returned, not the total number that
            // match.
            strItems = itemCount + "|" + strItems + "|默认只显示前" + topRow.ToString() + "条数据，请输入关键词检索更多！";
            return strItems;
        }

    }
}
