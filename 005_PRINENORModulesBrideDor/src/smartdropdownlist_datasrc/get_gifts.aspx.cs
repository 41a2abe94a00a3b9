/*
 * Answers a dropdown lookup with an HTML table of gifts. Only gifts with Enabled status and the
 * Goods type qualify, from shop 000 or the current shop. Page_Load filters the keywords value and
 * passes it to LoadData, which fetches at most 50 rows and builds a reply of the form
 * count|table|hint. An exception in LoadData makes the whole response the word error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using System.Data;

using PRINENOR.Modules.BrideDor.Core.Business.Gift;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;

namespace PRINENOR.Modules.BrideDor.smartdropdownlist_datasrc
{
    public class get_gifts : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {

        /// <summary>
        /// 列表显示url:dataUrl
        /// 参数:keywords
        /// </summary> 
        protected void Page_Load(object sender, EventArgs e)
        {
            //注意:Request.QueryString出来的值是没有编码的(经URLEncoder编码的字符串)
            string keywords = Request.QueryString["keywords"];
            // Because Response.End stops the page, the catch below sends only "error" and the
            // normal write of result is never reached.
            string result = string.Empty;
            keywords = keywords == null ? "" : keywords;
            //防止sql注入
            keywords = SecurityHelper.FiltrateSqlInjectionCharacters(keywords);
            try
            {
                result = LoadData(keywords);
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
        private string LoadData(string keywords)
        {
            #region 前N行数据定义
            // Caps the rows returned; the hint at the end of the reply repeats this number.
            int topRow = 50;
            #endregion
            GiftDict bllgiftDict = new GiftDict();
            // The status and type are written as numeric strings with the "d" format. The status
            // value comes from ChargeItemStatus.Enabled and the type from GiftType.Goods.
            string strWhere = "Status='" + PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemStatus.Enabled.ToString("d") + "' AND Item_Type='" + PRINENOR.Modules.BrideDor.Core.Enums.GiftType.Goods.ToString("d") + "' AND (Shop_Code='000' OR Shop_Code='"+base.ShopCode+"')";
            if (!string.IsNullOrEmpty(keywords))
            {
                // Quotes are doubled, and the keyword is then matched as a substring of the name,
                // code or input code.
                string sqlKeywords = keywords.Replace("'", "''");
                strWhere += " AND (Item_Name LIKE '%" + sqlKeywords + "%' OR Item_Code LIKE '%" + sqlKeywords + "%' OR Input_Code LIKE '%" + sqlKeywords + "%')";
            }
            DataTable dt = bllgiftDict.GetTopXDataList(topRow, strWhere, "RID ASC");

            int itemCount = dt.Rows.Count;
            string strItems = "";
            // With no rows the table part stays empty, so the reply is 0||followed by the hint.
            if (dt.Rows.Count > 0)
            {
                strItems += "<table class='listTable' width='99%' border='0' cellspacing='0' celpadding='3'>";
                strItems += "<thead>";
                strItems += "<td width='60'>礼品代码</td>";
                strItems += "<td>礼品名称</td>";
                strItems += "<td width='50' align='center'>单位</td>";
                strItems += "</thead>";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string itemCode = dr["Item_Code"].ToString();
                    string itemName = dr["Item_Name"].ToString();
                    string unit = dr["Unit"].ToString();
                    decimal price = Convert.ToDecimal(dr["Purchase_Price"]);
                    string purchasePrice = price.ToString("F2");
                    // Each row shows code, name and unit and calls the client dropdown's mouse
                    // handlers.
                    strItems += "<tr onmouseover='ObvaLinSmartDropDownList_DataItem_MouseOverHandler(this);' onmouseout='ObvaLinSmartDropDownList_DataItem_MouseOutHandler(this);' onmousedown='ObvaLinSmartDropDownList_DataItem_MouseDownHandler(this);' >";
                    strItems += "<td align='center'>";
                    strItems += itemCode;
                    strItems += "</td>";

                    strItems += "<td align='left'>";
                    strItems += itemName;
                    strItems += "</td>";

                    strItems += "<td align='center'>";
                    strItems += unit;
                    strItems += "</td>";



                    strItems += "</tr>";
                }
                strItems += "</table>";

            }
            // The count is the number of rows returned, at most topRow, and it precedes the table
            // and the hint, separated by '|'.
            strItems = itemCount + "|" + strItems + "|默认只显示前" + topRow.ToString() + "条数据，请输入关键词检索更多！";
            return strItems;
        }

    }
}
