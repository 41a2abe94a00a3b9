/*
 * Writes back, as the whole response, the text CodeChangeHelper.GetPinYinCodeUpper returns for the
 * trimmed and filtered keywords value. A missing parameter is treated as "". An exception makes
 * the response the word error.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.smartdropdownlist_datasrc
{
    public class get_inputcode : PRINENOR.Modules.BrideDor.WebBase.BasePage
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
            // Response.End in the catch ends the page, so a failure sends only "error".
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
            // The helper's return value is the entire response, with no count or separator around
            // it.
            return CodeChangeHelper.GetPinYinCodeUpper(keywords);
        }
    }
}
