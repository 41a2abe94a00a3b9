/*
 * Answers a dropdown lookup with an HTML table of unit names. The trimmed and filtered keywords
 * value is matched against unit name or input code. Unlike the other lookups, no row cap is
 * applied, and the reply has the form count|table| with an empty hint part. An exception in
 * LoadData makes the whole response the word error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using System.Data;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;

namespace PRINENOR.Modules.BrideDor.smartdropdownlist_datasrc
{
    public class get_units : PRINENOR.Modules.BrideDor.WebBase.BasePage
    {
        /// <summary>
        /// 列表显示url:dataUrl
        /// 参数:keywords
        /// </summary> 
        protected void Page_Load(object sender, EventArgs e)
        {
            //注意:Request.QueryString出来的值是没有编码的(经URLEncoder编码的字符串)
            string keywords = (Request.QueryString["keywords"] ?? "").Trim();

            string result = string.Empty;
            //防止sql注入
            keywords = SecurityHelper.FiltrateSqlInjectionCharacters(keywords);
            // Response.End in the catch stops the page, so a failure sends only "error".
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
            UnitDict bllMemberLevelDict = new UnitDict();
            string strWhere = string.Empty;
            // With no keyword, strWhere stays empty and no filter text is added.
            if (!string.IsNullOrEmpty(keywords))
            {
                // Quotes are doubled so the keyword stays inside the LIKE literals.
                string sqlKeywords = keywords.Replace("'", "''");
                strWhere = "(Unit_Name LIKE '%" + sqlKeywords + "%' OR Input_Code LIKE '%" + sqlKeywords + "%')";
            }

            DataTable dt = bllMemberLevelDict.GetDataList(strWhere, "RID ASC");

            int itemCount = dt.Rows.Count;
            string strItems = "";
            // With no rows the reply is 0||.
            if (dt.Rows.Count > 0)
            {
                strItems += "<table class='listTable' width='99%' border='0' cellspacing='0' celpadding='3'>";
                strItems += "<thead>";
                strItems += "<td style='width:50px;'>No.</td>";
                strItems += "<td>单位名称</td>";
                strItems += "</thead>";
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    string rid = dr["RID"].ToString();
                    string unitName = dr["Unit_Name"].ToString();
                    strItems += "<tr onmouseover='ObvaLinSmartDropDownList_DataItem_MouseOverHandler(this);' onmouseout='ObvaLinSmartDropDownList_DataItem_MouseOutHandler(this);' onmousedown='ObvaLinSmartDropDownList_DataItem_MouseDownHandler(this);' >";
                    strItems += "<td>";
                    // The first column shows a 1-based sequence number in sort order, not the RID.
                    strItems += (i + 1);
                    strItems += "</td>";
                    strItems += "<td>";
                    strItems += unitName;
                    strItems += "</td>";
                    strItems += "</tr>";
                }
                strItems += "</table>";
            }
            // The trailing '|' keeps the same three-part count|table|hint shape as the other
            // lookups, with an empty hint.
            strItems = itemCount + "|" + strItems + "|";
            return strItems;
        }

    }
}
