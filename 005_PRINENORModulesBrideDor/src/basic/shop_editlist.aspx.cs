/*
 * Lists shops in a paged repeater, with keyword and status filters and bulk enable or disable of
 * the selected shops. On first load, Page_Load turns the keywords and status query values into a
 * SQL condition and a record count, both kept in base-class state. Later paging and bulk actions
 * arrive through the overridden Act, which reuses that condition. Searching never filters in
 * place: the search button and the status drop-down both redirect to this page with the filters in
 * the query string, so the filter always comes from the URL.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.basic
{
    /// <summary>
    /// 门店设置页面。
    /// </summary>
    public partial class shop_editlist : WebBase.BasePage_EditList_Pager_NoFresh
    {

        #region html元素

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddlShopStatus;
        protected global::System.Web.UI.WebControls.TextBox txtKeyWords;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
        protected global::System.Web.UI.WebControls.HiddenField hfCurrPage;
        /// <summary>
        /// Placeholder text for the keyword box; btnSearch_Click treats it as an empty keyword.
        /// </summary>
        public string keywords_ToolTip = "在此输入门店名称关键词";

        private ShopDict shop = new ShopDict();
        #endregion

        #region 页面加载

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LoadShopStatusItems();
                // Runs before the filters are built, on first load only; later requests reach the
                // list through Act.
                SaveCurrentPageIndex(hfCurrPage);

                this.IfSearch = false;
                // "1>0" is always true, so each filter below can be appended with " AND ..."
                // whether or not an earlier one was added.
                this.SqlCondition = "1>0";
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                if (!string.IsNullOrEmpty(keywords))
                {
                    this.txtKeyWords.Text = keywords;
                    // Single quotes are doubled for the SQL literal, so O'Hara becomes O''Hara.
                    // The keyword matches either the shop name or its input code.
                    string sqlKeywords = keywords.Replace("'", "''");
                    this.SqlCondition += " AND (Shop_Name LIKE '%" + sqlKeywords + "%' OR Input_Code LIKE '%" + sqlKeywords + "%')";
                    this.IfSearch = true;
                }

                int status = context.GetIntFromQueryString("status");
                // The code treats -1 as "no status given", so no status filter is added.
                if (status != -1)
                {
                    this.SqlCondition += " AND Status='" + status.ToString() + "'";
                    this.IfSearch = true;
                    try
                    {
                        ddlShopStatus.ClearSelection();
                        // FindByValue returns null for a value that is not in the list. The empty
                        // catch then leaves the drop-down with nothing selected, while the SQL
                        // status filter still applies.
                        ddlShopStatus.Items.FindByValue(status.ToString()).Selected = true;
                    }
                    catch
                    { }
                }

                // The count uses the finished condition, so the pager total matches the filtered
                // list.
                this.RdCnt = shop.GetDataListCnt(SqlCondition);
            }
        }
        #endregion        

        #region 1、载入列表页面数据

        private bool LoadMainData(int currPage)
        {
            try
            {
                // Shop codes are sorted as integers, so "10" comes after "9" instead of after "1".
                string orderBy = "cast(Shop_Code as int) ASC";

                DataTable dtbData = this.shop.GetDataList(currPage, this.PageSize, SqlCondition, orderBy);

                this.BindDataAndPager(currPage, dtbData);
                return true;
            }
            catch (System.Exception ex)
            {
                // On failure the message is left in result, and Act returns without rendering the
                // repeater.
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region 2、重写Ajax交互方法，接受来自客户端的调用请求

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            #region 1、刷新翻页数据

            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // “更新分页统计信息”，同时执行“Pager更新”
                if (actName == "CompletePageTo")
                {
                    // CompletePageTo recounts first, so the pager reflects rows added or removed
                    // since the first load. PageTo keeps the old count.
                    base.RdCnt = shop.GetDataListCnt(SqlCondition);
                }

                // “Pager更新”
                if (!this.LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }

                // The reply to a paging call is the repeater's rendered HTML.
                result = new Utils.Control().RenderControl(this.myRepeater);
                return;
            }
            #endregion

            #region 2、获取选中项

            //获取客户端回传参数
            string arg = customArg.Split('$')[1];
            // customArg must look like "ids$something". For "3,7$x" the ids part is "3,7". Without
            // a '$', the [1] index on the line above throws.
            string CheckIds = customArg.Split('$')[0];     //ids

            //判断是否是选中项为空
            if (CheckIds.Length == 0)
            {
                // An empty id list gets an ERROR-prefixed reply, and Response.End ends the request
                // before any update runs.
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }

            // Ids are separated by commas, so "3,7" yields two shop codes.
            string[] ids = CheckIds.Split(',');

            #endregion

            #region 3、执行门店启用操作

            if (actName == "Enable")
            {
                int num = 0;
                int error = 0;
                // Each shop code is updated on its own. One failure or exception does not stop the
                // rest, and earlier updates stay applied.
                foreach (string shopCode in ids)
                {
                    try
                    {
                        if (!shop.UpdateStatus(shopCode, ((int)Core.Enums.ShopStatus.Enabled).ToString("d")))
                        {
                            error++;
                            continue;
                        }
                        num++;
                    }
                    catch (System.Exception)
                    {
                        error++;
                        continue;
                    }
                }
                // With 3 codes selected and one update failing, the message reports 3 selected, 2
                // succeeded and 1 failed.
                this.result = "操作完毕！共选中 " + ids.Length.ToString() + " 条记录，更新成功 " + num.ToString() + " 条，失败 " + error.ToString() + " 条！";

                return;
            }
            #endregion

            #region 3、执行禁用操作

            // Works like Enable but writes the Disabled status. An actName that matches no branch
            // leaves result unchanged.
            if (actName == "Disable")
            {

                int num = 0;
                int error = 0;
                foreach (string key in ids)
                {
                    try
                    {
                        if (!shop.UpdateStatus(key, ((int)Core.Enums.ShopStatus.Disabled).ToString("d")))
                        {
                            error++;
                            continue;
                        }
                        num++;
                    }
                    catch (System.Exception)
                    {
                        error++;
                        continue;
                    }
                }
                this.result = "操作完毕！共选中 " + ids.Length.ToString() + " 条记录，更新成功 " + num.ToString() + " 条，失败 " + error.ToString() + " 条！";
            }
            #endregion

        }
        #endregion

        #region 属性：执行页面重定向所必须的，ASP.net中Repeater的名称

        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            // Gives the base class the repeater that it renders and pages.
            get { return this.myRepeater; }
        }
        #endregion

        #region 查询按钮点击事件
        public void btnSearch_Click(object sender, EventArgs e)
        {
            // The tooltip text counts as no keyword, so an untouched box does not become a filter.
            string keywords = this.txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : this.txtKeyWords.Text.Trim();
            string shopStatus = this.ddlShopStatus.SelectedValue;
            string qStr = "keywords=" + Server.UrlEncode(keywords)
                                        + "&status=" + shopStatus;

            // An explicit pagesize in the current URL is carried over to the redirect.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                qStr = qStr + "&pagesize=" + Request.QueryString["pagesize"];
            }
            // Redirecting with endResponse true ends this request. The new request rebuilds the
            // filter in Page_Load from the query string.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + qStr, true);
        }
        #endregion

        #region 绑定门店状态
        /// <summary>
        /// 绑定门店状态
        /// </summary>
        public void LoadShopStatusItems()
        {
            // The first item has an empty value and serves as the "any status" choice.
            this.ddlShopStatus.Items.Add(new ListItem("门店状态", ""));
            Array typeArray = Enum.GetValues(typeof(Core.Enums.ShopStatus));

            // The foreach casts each enum member to int, so its numeric value becomes the item
            // value while the converter supplies the display text.
            foreach (int type in typeArray)
            {
                ListItem li = new ListItem(Core.Enums.ShopStatusConverter.Convert_Value_ToText(type.ToString()), type.ToString());
                this.ddlShopStatus.Items.Add(li);
            }

        }
        #endregion

        #region 门店状态切换事件

        protected void ddlShopStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the status runs the same redirect as the search button, so the current
            // keyword is carried along.
            btnSearch_Click(sender, e);
        }

        #endregion

    }
}
