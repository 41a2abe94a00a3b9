/*
 * Lists sales per charge item for the current shop over an Operate_Date range and exports the same
 * list to Excel. On the first request, Page_Load only builds the inherited SqlCondition and resets
 * TotalAmount. The filter defaults to the last seven days, or is built from the begindate and
 * enddate query values. Rows are fetched later: the Act override calls LoadMainData for PageTo or
 * CompletePageTo and returns the rendered repeater in result. The export handler reruns the same
 * Stat query with the same SqlCondition. Searching redirects back to this page with new
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Query;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.leaderquery
{
    public partial class sale_analysis_xiangmuxiaoshou : BasePage_EditList_NoFresh
    {
        private Stat statObj = new Stat();

        #region 属性
        /// <summary>
        /// Kept in ViewState so the sum survives postbacks. Convert.ToDecimal turns a missing entry
        /// (null) into 0.
        /// </summary>
        public decimal TotalAmount
        {
            get
            {
                return Convert.ToDecimal(ViewState["TotalAmount"]);
            }
            set
            {
                ViewState["TotalAmount"] = value;
            }
        }

        #endregion

        #region 页面事件
        private void Page_Load(object sender, EventArgs e)
        {
            //默认的 DDL 控件索引值
            if (!Page.IsPostBack)
            {
                //强制本店
                SqlCondition = "Shop_Code='" + ShopCode + "'";

                // Reset on first load, so a total from an earlier search is not shown before
                // LoadMainData runs.
                TotalAmount = 0;

                //初始化查询条件 默认显示“近7日”
                if (Request.QueryString["issearch"] == null)
                {
                    // Today minus six days plus today gives seven days. For example, on the 10th
                    // the boxes show the 4th and the 10th, and the filter is Operate_Date > the
                    // 4th AND < the 11th.
                    DateTime begindate = DateTime.Today.AddDays(-6);
                    DateTime enddate = DateTime.Today;
                    txtBeginDate.Text = begindate.ToString("yyyy-MM-dd");
                    txtEndDate.Text = enddate.ToString("yyyy-MM-dd");

                    string s_begindate = begindate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    // One day is added to the end and compared with '<', so rows from any time on
                    // today are included. The invariant culture fixes the digits and separators.
                    string s_enddate = enddate.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    SqlCondition += " AND Operate_Date>'" + s_begindate + "' AND Operate_Date<'" + s_enddate + "'";
                }
                else
                {
                    //开始日期
                    string s_begindate = Request.QueryString["begindate"];
                    // Each bound is applied only when it is present and a valid date. Otherwise
                    // that side stays open and its text box stays empty.
                    if (!string.IsNullOrEmpty(s_begindate) && DataValidator.IsDateTime(s_begindate))
                    {
                        SqlCondition += " AND Operate_Date>'" + s_begindate + "'";
                        txtBeginDate.Text = s_begindate;
                    }
                    //结束日期
                    string s_enddate = Request.QueryString["enddate"];
                    if (!string.IsNullOrEmpty(s_enddate) && DataValidator.IsDateTime(s_enddate))
                    {
                        // The end day is made inclusive the same way as in the default branch:
                        // parse it, add one day, compare with '<'.
                        DateTime dt_end = DateTime.Parse(s_enddate);
                        string end = dt_end.AddDays(1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        SqlCondition += " AND Operate_Date<'" + end + "'";
                        txtEndDate.Text = s_enddate;
                    }
                    //快速日期选取
                    string searchRule = context.GetStringFromQueryString("daterule");
                    if (!string.IsNullOrEmpty(searchRule))
                    {
                        try
                        {
                            //直接就选中该项
                            this.ddlDateRule.ClearSelection();
                            // An unknown daterule makes FindByValue return null. The exception is
                            // caught and ignored, and the list keeps no selection.
                            this.ddlDateRule.Items.FindByValue(searchRule).Selected = true;
                        }
                        catch { }
                    }
                }
            }
        }

        //绑定数据
        private bool LoadMainData()
        {
            try
            {
                // Uses the SqlCondition built on the first Page_Load; the Excel export uses the
                // same string.
                DataTable dtbData = statObj.Get_Xiangmuxiaoshou_DataList(SqlCondition);

                //统计项目销售总额
                if (dtbData != null && dtbData.Rows.Count > 0)
                {
                    // Compute sums TotalCharges over every row. With no rows the total is not
                    // touched, so it keeps its ViewState value, which is 0 after the first load.
                    TotalAmount = Convert.ToDecimal(dtbData.Compute("SUM(TotalCharges)", ""));
                }

                //进行数据绑定
                BindData(dtbData);

                return true;
            }
            catch (Exception ex)
            {
                // Any failure in the query, the sum or BindData becomes a message in result and a
                // false return, and Act then skips rendering.
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// For PageTo and CompletePageTo, loads the data and places the rendered repeater HTML in
        /// result. Any other action name goes to the ids branch.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (!LoadMainData())
                {
                    return;
                }
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                // Other actions expect customArg in the form ids$pageinfo. Without a '$' the [1]
                // index throws. An empty ids part writes an ERROR| line and ends the response.
                string pageinfo = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }

                //拆分实体编码
                string[] str_arr = ids.Split(',');
            }
        }

        #endregion

        #region 导出Excel
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            //生成表格
            DataTable dt_main = statObj.Get_Xiangmuxiaoshou_DataList(SqlCondition);

            // The export table is built separately so it holds only the listed columns, in this
            // order, with Chinese captions. Other columns from the query are dropped.
            var dt = new DataTable();
            //设置导出的Excel的名称
            dt.TableName = "项目销售收入";

            //定义表格样式、字段、标题
            if (dt_main.Columns.Count > 0)
            {
                //列
                var cols = new List<DataColumn>
					{
                        new DataColumn() { ColumnName = "Category_Name", Caption = "分类名称" },
                        new DataColumn() { ColumnName = "Item_Code", Caption = "项目代码" },
                        new DataColumn() { ColumnName = "Item_Name", Caption = "项目名称" },
                        new DataColumn() { ColumnName = "Unit", Caption = "单位" },
                        new DataColumn() { ColumnName = "TotalCharges", Caption = "销售金额" },
                        new DataColumn() { ColumnName = "TotalQuantity", Caption = "销售数量" }
					};

                // The template columns set no DataType, so each copied column gets DataColumn's
                // default type, string.
                foreach (DataColumn dc in cols)
                {
                    DataColumn t_dc = new DataColumn();
                    t_dc.ColumnName = dc.ColumnName;
                    t_dc.DataType = dc.DataType;
                    t_dc.Caption = dc.Caption;

                    dt.Columns.Add(t_dc);
                }

                //生成数据行
                foreach (DataRow dr_i in dt_main.Rows)
                {
                    DataRow newrow = dt.NewRow();

                    foreach (DataColumn col in dt.Columns)
                    {
                        // Copies values by column name. If the query result lacks one of the
                        // listed columns, this indexer throws an ArgumentException.
                        newrow[col.ColumnName] = dr_i[col.ColumnName];
                    }
                    dt.Rows.Add(newrow);
                }
            }

            //设置导出记录集
            List<DataTable> tables = new List<DataTable>();

            tables.Add(dt);

            // Hands the table name, the list holding only the export table, and an empty string to
            // ExcelHelper.ExportToExcel_AspNet.
            ExcelHelper.ExportToExcel_AspNet(dt.TableName, tables, "");
        }
        #endregion

        #region 编辑相关
        /// <summary>
        /// Encodes the date rule and both date boxes plus issearch=1 into the URL and redirects.
        /// The next request's Page_Load rebuilds SqlCondition from these values.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
        {
            //操作类型
            string dd = this.ddlDateRule.SelectedValue;

            //获取筛选条件
            string begindate = this.txtBeginDate.Text.Trim();
            string enddate = this.txtEndDate.Text.Trim();

            //生成URL参数
            string urlParam = "begindate=" + begindate + "&enddate=" + enddate + "&daterule=" + dd + "&issearch=1";

            //跳转页面
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + urlParam, true);
        }

        #endregion

        #region 属性

        /// <summary>
        /// Supplies the base page with the repeater that this page binds and renders.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }

        #endregion
    }
}
