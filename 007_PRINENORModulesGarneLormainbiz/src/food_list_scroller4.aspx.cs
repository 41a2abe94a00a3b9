/*
 * On the first non-postback load, assembles a SQL WHERE fragment selecting enabled food charge
 * items for the current shop or shop code '000', narrows it with optional query-string filters,
 * keeps it in the base page's SqlCondition and records the matching count in RdCnt. The Act
 * override then serves paging: "PageTo" and "CompletePageTo" load rows with that condition, bind
 * them via BindData and render myRepeater into result, with "CompletePageTo" recounting
 * beforehand. Other acts split customArg by '$' and ',' into ids and an extra value.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.FX.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class food_list_scroller4 : BasePage_EditList_NoFresh
    {
        #region 变量
        /// <summary>
        /// Used both for counting and for listing rows, so RdCnt and the displayed rows come from
        /// the same SqlCondition.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();
        #endregion

        #region 页面载入事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Postbacks skip this block; SqlCondition and IfSearch are set only here.
            if (!this.Page.IsPostBack)
            {
                this.LoadChargeItemCategories();
                this.LoadChargeItemTypeItems();

                IfSearch = false;
                // Enum values are written as quoted integers; the two fixed item codes '00000' and
                // '00001' are excluded.
                SqlCondition = "Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code='" + ShopCode + "' OR Shop_Code='000') AND Item_Type='" + (int)ChargeItemType.Food + "' AND Status='" + (int)DictDataStatus.Enabled + "'";

                #region 搜索条件
                //搜索条件拼接
                SqlCondition += " AND Item_Name like '%肉%'";
                //判断搜索条件是否为空为空时不进行搜索
                string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(this.Request.QueryString["keywords"]);
                string searchField = SecurityHelper.FiltrateSqlInjectionCharacters(this.Request.QueryString["searchfield"]);

                // A keyword clause is added only when keywords and searchfield are both present.
                if (!string.IsNullOrEmpty(keywords) && !string.IsNullOrEmpty(searchField))
                {
                    //搜索条件拼接
                    SqlCondition += " AND";

                    //搜索哪个列
                    string fieldName = "";
                    if (!string.IsNullOrEmpty(searchField))
                    {
                        // searchfield "1" maps to Item_Name, "2" to Item_Code, and anything else
                        // throws, ending the page load.
                        if (searchField == "1")
                        {
                            fieldName = "Item_Name";
                        }
                        else if (searchField == "2")
                        {
                            fieldName = "Item_Code";
                        }
                        else
                        {
                            throw new Exception("未知的searchField:" + searchField);
                        }
                    }
                    // Example: searchfield=1 with keywords=tea and no searchtype yields " AND
                    // Item_Name LIKE '%tea%'"; searchtype=2 would yield " AND Item_Name ='tea'".
                    SqlCondition = SqlCondition + " " + fieldName;

                    //搜索方式
                    string searchType = SecurityHelper.FiltrateSqlInjectionCharacters(this.Request.QueryString["searchtype"]);
                    // Without a searchtype the else branch uses a LIKE match.
                    if (!string.IsNullOrEmpty(searchType))
                    {
                        //模糊匹配
                        if (searchType == "1")
                        {
                            // Doubling single quotes keeps the keyword inside its literal, so O'K
                            // is written as 'O''K'.
                            SqlCondition = SqlCondition + " LIKE " + "'%" + keywords.Replace("'", "''") + "%'";
                        }
                        //精确匹配
                        else if (searchType == "2")
                        {
                            SqlCondition = SqlCondition + " ='" + keywords.Replace("'", "''") + "'";
                        }
                    }
                    else
                    {
                        SqlCondition = SqlCondition + " LIKE " + "'%" + keywords.Replace("'", "''") + "%'";
                    }
                    IfSearch = true;
                }

                //搜索酒水类别-注意SQL注入风险
                int itemType = context.GetIntFromQueryString("itemtype");
                // -1 means no itemtype filter; the number is appended without quotes alongside the
                // base Item_Type test, so only the food type value can still match rows.
                if (itemType != -1)
                {
                    SqlCondition = SqlCondition + " AND Item_Type=" + itemType;
                    IfSearch = true;
                }

                string itemCategory = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                // Adds an exact Category_Code match, quotes doubled as above.
                if (!string.IsNullOrEmpty(itemCategory))
                {
                    SqlCondition = SqlCondition + " AND Category_Code='" + itemCategory.Replace("'", "''") + "'";
                    IfSearch = true;
                }
                //初始化菜单条数
                RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                #endregion
            }
        }
        #endregion

        #region 加载基础数据
        /// <summary>
        /// Queries with SqlCondition, binds the rows and returns true; any exception is turned into
        /// a message in result and a false return, which makes Act skip rendering.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                //读取列表数据
                //因为数据库字段为varchar型所以要强制转换类型

                string sqlOrderBy = DBConfig.DBVersion == DBVersion.SQL2000 ? "Category_Name ASC,cast(RID as int) ASC" : "Category_Name ASC,RID ASC";

                // On SQL2000 RID is ordered as int, so '9' comes before '10' instead of after it
                // as in a varchar comparison.
                DataTable mainDataTable = chargeItem.GetDataList(SqlCondition, sqlOrderBy);

                //绑定列表数据
                this.BindData(mainDataTable);

                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region 响应Act
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                // Only "CompletePageTo" recomputes RdCnt; "PageTo" reuses the count from the first
                // load or an earlier recount.
                if (actName == "CompletePageTo")
                {
                    //初始化条数
                    this.RdCnt = chargeItem.GetDataListCnt(this.SqlCondition);
                }

                //查询数据
                if (!this.LoadMainData())
                {
                    // The error text from LoadMainData is left in result.
                    return;
                }

                // The rendered repeater becomes the response content held in result.
                this.result = new Control().RenderControl(this.myRepeater);
            }
            else //若是主体数据操作
            {
                //获取操作的数据IDs及额外参数
                string[] customArgs = customArg.Split('$');
                // customArg must contain '$' as in "ids$extra"; otherwise reading index 1 throws
                // IndexOutOfRangeException.
                string extra = customArgs[1];

                //获取要操作的实体ID
                string idsStr = customArgs[0];
                if (idsStr.Length == 0)
                {
                    // An empty ids part answers with an ERROR-prefixed message and ends the
                    // response.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                // Splits the ids on commas, e.g. "4,9" yields two ids.
                string[] ids = idsStr.Split(',');
            }
        }
        #endregion

        #region 按钮事件
        public void btnSearch_Click(object sender, System.EventArgs e)
        {
            
        }
        #endregion

        #region 下拉框值改变事件
        /// <summary>
        /// Passes the item type change on to btnSearch_Click unchanged.
        /// </summary>
        protected void ddlItemType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSearch_Click(sender,e);
        }


        /// <summary>
        /// Passes the category change on to btnSearch_Click unchanged.
        /// </summary>
        protected void ddlCategory_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
        #endregion

        #region 加载额外数据
        /// <summary>
        /// 加载酒水类型下拉列表
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
        }

        /// <summary>
        /// 加载酒水类型下拉列表
        /// </summary>
        public void LoadChargeItemCategories()
        {
        }
        #endregion


        #region 五大重点
        /// <summary>
        /// 待显示数据的控件
        /// </summary>
        protected override Repeater RpMainData
        {
            // Returns myRepeater, the control the base page displays data in and the one Act
            // renders.
            get { return this.myRepeater; }
        }
        #endregion

        #region 抽象方法的实现
        #endregion
    }
}
