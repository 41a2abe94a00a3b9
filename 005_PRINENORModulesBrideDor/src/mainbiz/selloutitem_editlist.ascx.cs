/*
 * Lists the current shop's sold-out items in a paged repeater, with keyword search and
 * single-record delete. On the first GET request, Page_Load builds SqlCondition from the shop code
 * and the optional "keywords" parameter, then stores the matching row count in RdCnt. Later paging
 * and delete requests arrive through the Act override, which uses that condition to load a page or
 * deletes a record by id. The search button does not filter in place; it reloads the page with the
 * keyword in the query string.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;


using VA.Utils;
using VA.FX.Core;
using VA.FX.Core.Config;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class selloutitem_editlist : BasePage_EditList_Pager_NoFresh
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txtKeyWords;
        protected Button btnSearch;
        protected Repeater myRepeater;
        protected HiddenField hfCurrPage;

        private Core.Business.MainBiz.SellOutItem sellOutItem = new Core.Business.MainBiz.SellOutItem();


        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                SaveCurrentPageIndex(hfCurrPage);

                IfSearch = false;

                SqlCondition = "Shop_Code='" + ShopCode + "'";

                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                if (!String.IsNullOrEmpty(keywords))
                {
                    this.txtKeyWords.Text = keywords;
                    // The keyword matches as a substring of either the name or the code. For
                    // example, keywords=ab appends " AND (Item_Name LIKE '%ab%' OR Item_Code LIKE
                    // '%ab%')".
                    SqlCondition += " AND (Item_Name LIKE '%" + keywords + "%' OR Item_Code LIKE '%" + keywords + "%')";
                    IfSearch = true;

                }

                // RdCnt holds the total number of matching rows that the pager works from.
                RdCnt = sellOutItem.GetDataListCnt(SqlCondition);
            }
        }


        #region

        /// <summary>
        /// Loads one page of matching rows, newest RID first, and binds it together with the pager.
        /// On failure it puts the message in result and returns false instead of throwing.
        /// </summary>
        private bool LoadMainData(int currPage)
        {
            try
            {
                // 取表数据
                string strOrderBy = (DBConfig.DBVersion == DBVersion.SQL2000)
                    ? "cast(RID as int) DESC" : "RID DESC";
                DataTable dt = sellOutItem.GetDataList(currPage, PageSize, this.SqlCondition, strOrderBy);

                BindDataAndPager(currPage, dt);

                return true;
            }
            catch (Exception exp)
            {
                this.result = "绑定数据时发生异常：" + exp.Message;
                return false;
            }
        }

        #endregion


        /// <summary>
        /// PageTo and CompletePageTo render a page of the list. Every other action reads customArg
        /// in the form "ids$keys", and only "Del" acts on it.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // CompletePageTo recounts the rows so the pager reflects rows added or removed
                // since the first load. A plain PageTo reuses the stored RdCnt.
                if (actName == "CompletePageTo")
                {
                    // 如果刷新数据, 则重新计算总页数
                    RdCnt = sellOutItem.GetDataListCnt(SqlCondition);
                }

                if (!this.LoadMainData(Int32.Parse(pageIndex)))
                {
                    return;
                }

                // The repeater's rendered HTML becomes the result returned to the client.
                this.result = new VA.Utils.Control().RenderControl(this.myRepeater);
            }
            else
            {
                // customArg must contain a '$'; if it does not, reading index 1 throws.
                string idsAndKeys = customArg.Split('$')[1];
                string orderId = customArg.Split('$')[0];
                if (orderId.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                if (actName == "Del")
                {
                    try
                    {
                        string errorInfo = null;
                        // Only one id is handled here, because Int32.Parse throws on a comma list;
                        // that exception is reported below as a delete failure.
                        if (!sellOutItem.Delete(Int32.Parse(orderId), out errorInfo))
                        {
                            this.result = "删除失败：" + errorInfo;
                            return;
                        }

                        this.result = "删除成功！";
                    }
                    catch (Exception exp)
                    {
                        this.result = "删除失败：" + exp.Message;
                        return;
                    }
                }
            }
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            // Text equal to the tooltip placeholder counts as an empty search.
            string keywords = (txtKeyWords.Text.Trim() == keywords_ToolTip) ? "" : txtKeyWords.Text.Trim();

            // Only the keyword and the pagesize are carried over. The redirect starts a fresh GET
            // request, so Page_Load rebuilds the condition from them.
            string args = "keywords=" + Server.UrlEncode(keywords);
            if (!String.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                args += "&pagesize=" + Request.QueryString["pagesize"];
            }

            Response.Redirect(Request.CurrentExecutionFilePath + "?" + args, true);
        }

        protected override Repeater RpMainData
        {
            get { return myRepeater;}
        }

    }
}
