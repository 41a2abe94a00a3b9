/*
 * Shows item names with quantities from Order.GetWMItemStat for a condition prepared by another
 * page. That page leaves "condition|type" in the session under MAINBIZ_WM_SQLCONDITION; the first
 * request splits it into SqlCondition and the view-state Type. The list is not paged: each load
 * action fetches and renders the whole result, and the Excel export runs the same query again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.WebBase;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class wm_foodstat : BasePage_EditList_NoFresh
    {
        #region 属性

        /// <summary>
        /// Set on the first request before any read; reading it while ViewState holds nothing would
        /// throw on the null ToString.
        /// </summary>
        protected string Type
        {
            set { ViewState["Type"] = value; }
            get { return ViewState["Type"].ToString(); }
        }
        #endregion

        Order order = new Order();
        #region Form_Load(Page_Load)
        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                IfSearch = true;
                // Without the session value the page cannot build its query, so it writes a
                // message and ends the response.
                if (Session["MAINBIZ_WM_SQLCONDITION"] == null)
                {
                    Response.Write("Session信息已丢失，请尝试重新打开该窗口！"); Response.End();
                }
                // The value is split on '|': "X|1" gives condition "X" and type "1". A missing '|'
                // makes index [1] throw, and a '|' inside the condition would shift the parts.
                SqlCondition = Session["MAINBIZ_WM_SQLCONDITION"].ToString().Split('|')[0];
                Type = Session["MAINBIZ_WM_SQLCONDITION"].ToString().Split('|')[1];
            }
        }

        #endregion

        #region GetMainData
        private bool LoadMainData()
        {
            try
            {
                string OrderBy = "Item_Name ASC";
                // Sorted by item name; the whole result set is bound at once.
                DataTable dt = order.GetWMItemStat( SqlCondition, Type,OrderBy);
                BindData(dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        #region 本地动作Act

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            switch (actName)
            {
                case "PageTo":
                case "CompletePageTo":
                    // Both actions reload the full result; pageIndex is not used.
                    if (!LoadMainData()) { return; }

                    result = new VA.Utils.Control().RenderControl(myRepeater);
                    break;

                default:
                    #region
                    // customArg is expected as "ids$flag"; without a '$' the index [1] throws, and
                    // an empty id list ends the response with an "ERROR|" line.
                    string flag = customArg.Split('$')[1];
                    string ids = customArg.Split('$')[0];

                    // 解析ids，判断操作是否允许
                    if (ids.Length == 0)
                    {
                        Response.Write("ERROR|参数[ids]的长度为0!");
                        Response.End();
                    }
                    string[] idArray = ids.Split(',');
                    #endregion

                    break;
            }

        }
        #endregion

        #region 导出Excel

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string OrderBy = "Item_Name ASC";
            // Same query and sort as the screen, so the file matches what is shown.
            DataTable dtResult = order.GetWMItemStat(SqlCondition, Type, OrderBy);

            DataTable dtResult2 = new DataTable();
            dtResult2.TableName = "外卖项目项目";
            #region 结果集数据列
            List<DataColumn> columns = new List<DataColumn>()
				{
                new DataColumn(){ColumnName="Item_Name",Caption="菜名"}
				,	new DataColumn(){ColumnName="Quantity",Caption="数量"}
				};
            #endregion

            // The template columns have no type set, so both exported columns, quantity included,
            // are strings.
            foreach (DataColumn dc in columns)
            {
                DataColumn dcNew = new DataColumn();
                dcNew.ColumnName = dc.ColumnName;
                dcNew.DataType = dc.DataType;
                dcNew.Caption = dc.Caption;
                dtResult2.Columns.Add(dcNew);

            }

            foreach (DataRow dr in dtResult.Rows)
            {
                DataRow dataRow = dtResult2.NewRow();
                foreach (DataColumn dataColumn in dtResult2.Columns)
                {
                    dataRow[dataColumn.ColumnName] = dr[dataColumn.ColumnName];
                }
                dtResult2.Rows.Add(dataRow);

            }
            List<DataTable> tables = new List<DataTable>();
            tables.Add(dtResult2);
            ExcelHelper.ExportToExcel_AspNet(dtResult2.TableName, tables, "");
        }
        #endregion

        protected override Repeater RpMainData { get { return myRepeater; } }
    }
}
