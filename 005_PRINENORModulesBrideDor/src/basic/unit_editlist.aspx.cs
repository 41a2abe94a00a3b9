/*
 * Lists unit dictionary entries page by page, with a keyword filter and single-row delete. On
 * first load, the "keywords" query value is turned into SqlCondition and the matching row count is
 * stored in RdCnt. Act handles the paging actions through LoadMainData and the "Del" action
 * through UnitDict.Delete, putting its outcome in result. The search button redirects with the
 * keyword in the query string, so the filter is rebuilt on a fresh request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;
using PRINENOR.FX.Core;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class unit_editlist : BasePage_EditList_Pager_NoFresh
    {
        private UnitDict unit = new UnitDict();

        //判断当前页面是否接收Post请求
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                SaveCurrentPageIndex(hfCurrPage);
                IfSearch = false;
                // The always-true base lets each filter be appended with " AND ..." without
                // checking whether it is the first.
                SqlCondition = "1>0";
                //如果有查询记录的话重新记录查询字段
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                if (!string.IsNullOrEmpty(keywords))
                {
                    this.txtKeyWords.Text = keywords;
                    // Doubling single quotes keeps the keyword inside the SQL string literal, for
                    // example a'b becomes a''b.
                    string sqlKeywords = keywords.Replace("'", "''");
                    SqlCondition += " AND (Unit_Name LIKE '%" + sqlKeywords + "%' OR Input_Code LIKE '%" + sqlKeywords + "%')";
                    IfSearch = true;
                }
                //查询记录数
                RdCnt = unit.GetDataListCnt(SqlCondition);
            }
        }

        /// <summary>
        /// Fetches one page sorted by Unit_Name and binds it; on an exception it stores the message
        /// in result and returns false.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                string OrderBy = "Unit_Name ASC";
                DataTable dtb = unit.GetDataList(currPage, PageSize, SqlCondition, OrderBy);

                BindDataAndPager(currPage, dtb);
                return true;
            }
            catch (Exception exc)
            {
                result = "绑定数据时发生异常：" + exc.Message;
                return false;
            }
        }

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // "CompletePageTo" recounts the rows before loading a page, while "PageTo" keeps the
            // existing RdCnt.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    RdCnt = unit.GetDataListCnt(SqlCondition);
                }
                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }
                // The rendered repeater HTML becomes the result of this action.
                result = new PRINENOR.Utils.Control().RenderControl(RpMainData);
            }
            else
            {
                //自定义参数中包含两部分信息
                //第一部分为表主键的值
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                //第二部分信息为协议中错误信息提示部位的id
                string clientId = customArg.Split('$')[1];

                string[] selIds = ids.Split(',');

                if (actName == "Del")
                {
                    // A selection such as "3,7" is refused, so only one id ever reaches Delete.
                    if (selIds.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string errorInfo = null;
                        // int.Parse takes the whole ids string, which holds a single id at this
                        // point; a non-numeric id throws and lands in the catch.
                        if (this.unit.Delete(int.Parse(ids), out errorInfo))
                        {
                            result = "删除成功！";
                        }
                        else
                        {
                            result = "删除失败：" + errorInfo;
                        }
                    }
                    catch (Exception exc)
                    {
                        result = "删除失败：" + exc.Message;
                    }
                }
            }
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            // Text equal to the tooltip placeholder counts as an empty search.
            string searchWord = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();

            string queryString = "keywords=" + Server.UrlEncode(searchWord);
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                queryString += "&pagesize=" + Request.QueryString["pagesize"];
            }

            // Keeps any pagesize value, and endResponse true stops this request after the
            // redirect.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + queryString, true);
        }

        #region Designer generated code

        protected HtmlForm Form1;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txtKeyWords;
        protected Button btnSearch;
        protected Repeater myRepeater;
        protected HiddenField hfCurrPage;

        /// <summary>
        /// Exposes myRepeater as RpMainData, which Act renders after paging.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return this.myRepeater; }
        }

        #endregion
    }
}
