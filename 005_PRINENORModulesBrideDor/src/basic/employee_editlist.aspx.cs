/*
 * Lists employees page by page, with shop, status, type and keyword filters, bulk status changes
 * and an Excel export. Filters live in the URL: the search handler redirects with query
 * parameters, and a first load rebuilds `base.SqlCondition` from them, or defaults to the user's
 * shop when `issearch` is absent. That condition string is shared state: the count, every page
 * load in `Act` and the export all query through it. `Act` serves paging requests by rendering the
 * repeater into `result`, and serves bulk status updates over a list of ids.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class employee_editlist : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_Pager_NoFresh
	{
        PRINENOR.Modules.BrideDor.Core.Business.Basic.Employee employee = new Core.Business.Basic.Employee();

        /// <summary>
        /// Placeholder text for the keyword box. `btnSearch_Click` treats a box still holding it as
        /// empty.
        /// </summary>
        public string keywords_ToolTip = "在此输入姓名关键词";

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                LoadShops();                                        //加载门店
                LoadEmployeeStatusItems();                          //加载员工状态
                LoadEmpoyeeTypeItems();                             //加载员工类型
                SaveCurrentPageIndex(hfCurrPage);                   //保存当前选中的页码的客户端控件标识

                base.IfSearch = false;                          //是否有搜索条件，若没有，就不加WHERE前导词
                // The base condition always excludes hidden rows and the employee with code
                // '0000'. Each filter below appends " AND ...".
                base.SqlCondition = "Is_Show='1' AND Employee_Code<>'0000'";           //必需条件

                //若不是搜索跳转而来，则为默认加载页面，则默认显示用户所属门店
                if (Request.QueryString["issearch"] == null)
                {
                    try
                    {
                        ddlShops.ClearSelection();
                        ddlShops.Items.FindByValue(this.ShopCode).Selected = true;
                    }
                    catch
                    {
                    }
                    // If the user's shop was not found, `SelectedValue` falls back to the first
                    // item, the blank option inserted by `LoadShops`, and the condition becomes
                    // `Shop_Code=''`.
                    base.SqlCondition += " AND Shop_Code='" + QuoteSqlText(ddlShops.SelectedValue) + "'";
                    base.IfSearch = true;
                }
                else        //从Request取参，解析、校验，为查询框赋值，设置查询SQL
                {
                    string keywords = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                    if (!String.IsNullOrEmpty(keywords))
                    {
                        txtKeyWords.Text = keywords;
                        string keywordsLiteral = QuoteSqlText(keywords);
                        // Single quotes are doubled before embedding. For example, keywords "Li"
                        // append `AND (Employee_Name LIKE '%Li%' OR Input_Code LIKE '%Li%')`.
                        base.SqlCondition += " AND (Employee_Name LIKE '%" + keywordsLiteral + "%' OR Input_Code LIKE '%" + keywordsLiteral + "%')";
                        base.IfSearch = true;
                    }

                    // A value of -1 is treated as no status filter. The value is an int, so it is
                    // embedded without quoting.
                    int employeestatus = context.GetIntFromQueryString("status");
                    if (employeestatus != -1)
                    {
                        base.SqlCondition += " AND Status='" + employeestatus.ToString() + "'";
                        base.IfSearch = true;
                        try
                        {
                            ddlEmployeeStatus.ClearSelection();
                            ddlEmployeeStatus.Items.FindByValue(employeestatus.ToString()).Selected = true;
                        }
                        catch
                        { }
                    }

                    string employeetype = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["employeetype"]);
                    if (!string.IsNullOrEmpty(employeetype))
                    {
                        base.SqlCondition += " AND Employee_Type='" + QuoteSqlText(employeetype) + "'";
                        base.IfSearch = true;
                        try
                        {
                            ddlEmployeeType.ClearSelection();
                            ddlEmployeeType.Items.FindByValue(employeetype).Selected = true;
                        }
                        catch
                        { }
                    }

                    string shopcode = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["shopcode"]);
                    if (!string.IsNullOrEmpty(shopcode))
                    {
                        base.SqlCondition += " AND Shop_Code='" + QuoteSqlText(shopcode) + "'";
                        base.IfSearch = true;
                        try
                        {
                            ddlShops.ClearSelection();
                            ddlShops.Items.FindByValue(shopcode).Selected = true;
                        }
                        catch
                        { }
                    }
                }
                // The record count is computed once on first load for the pager. `Act` recounts it
                // only on `CompletePageTo`.
                RdCnt = employee.GetDataListCnt(base.SqlCondition);		//获取记录数
            }
        }

        /// <summary>
        /// 转义SQL字符串字面量中的单引号
        /// </summary>
        private static string QuoteSqlText(string value)
        {
            // Doubles each single quote so the value stays inside a quoted SQL literal, for
            // example O'Neil becomes O''Neil. Null becomes an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// 加载、绑定数据、分页栏
        /// </summary>
        /// <param name="currPage">当前页码</param>
        /// <returns>成功绑定返回true，反之false</returns>
        private bool LoadMainData(int currPage)
        {
            try
            {
                string sortStr = "Employee_Code ASC";         //排序,每个页面不同
                DataTable dt = employee.GetDataList(currPage, this.PageSize, base.SqlCondition, sortStr);
                base.BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Both paging actions reload the requested page. Only `CompletePageTo`, used after a
            // search, add or delete, recounts first, because the row total may have changed.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")  //表示搜索、增删操作导致刷新
                {
                    base.RdCnt = employee.GetDataListCnt(base.SqlCondition);
                }
                // `pageIndex` must be an integer string, or `int.Parse` throws.
                if (!LoadMainData(int.Parse(pageIndex)))
                {
                    return;
                }
                // The rendered repeater HTML becomes the response text in `result`.
                VA.Utils.Control ctrl = new VA.Utils.Control();
                result = ctrl.RenderControl(myRepeater);
                return;
            }

            // `customArg` must have the form "ids$flag", for example "E01,E02$x" gives arg
            // "E01,E02". Without a '$', the index [1] throws.
            string flag = customArg.Split(new char[] { '$' })[1];   //标识 
            string arg = customArg.Split(new char[] { '$' })[0];    //操作参数
            // An empty id list writes an error and `Response.End` stops the request.
            if (arg.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }
            string[] RowArr = arg.Split(new char[] { ',' });      //删除或修改的行数组

            #region 设置员工在职状态
            if (actName == "SetOnTheJob")
            {
                // Each id is updated on its own, so one failure or exception does not stop the
                // rest. For example, 3 ids with one failure report 3 selected, 2 updated and 1
                // failed.
                int okcnt = 0;
                int errcnt = 0;
                foreach (string id in RowArr)
                {
                    try
                    {
                        if (!employee.UpdateStatus(id, EmployeeStatus.OnTheJob.ToString("d")))
                            errcnt++;
                        else
                            okcnt++;
                    }
                    catch (Exception)
                    {
                        errcnt++;
                    }
                }
                result = "操作完毕！共选中 " + RowArr.Length.ToString() + " 条记录，更新成功 " + okcnt.ToString() + " 条，失败 " + errcnt.ToString() + " 条！";
                return;
            }
            #endregion

            #region 设置员工离职状态
            // Same loop as above, but sets the resigned (Dimission) status.
            if (actName == "SetDimission")
            {
                int okcnt = 0;
                int errcnt = 0;
                foreach (string id in RowArr)
                {
                    try
                    {
                        if (!employee.UpdateStatus(id, EmployeeStatus.Dimission.ToString("d")))
                            errcnt++;
                        else
                            okcnt++;
                    }
                    catch (Exception)
                    {
                        errcnt++;
                    }
                }
                result = "操作完毕！共选中 " + RowArr.Length.ToString() + " 条记录，更新成功 " + okcnt.ToString() + " 条，失败 " + errcnt.ToString() + " 条！";
                return;
            }
            #endregion
        }

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            string sortStr = "Employee_Code ASC";         //排序,每个页面有所不同
            // Page 1 with a page size of `int.MaxValue` fetches every row that matches the current
            // filter.
            DataTable dt = employee.GetDataList(1, int.MaxValue, base.SqlCondition, sortStr);

            DataTable dt_new = new DataTable();
            dt_new.TableName = "员工列表";

            // The list fixes the export's column order and captions. The source table must contain
            // each of these column names, or the row copy below throws.
            List<DataColumn> ColumnList = new List<DataColumn>()
            {
                new DataColumn() { ColumnName="Employee_Type", Caption="员工类型" },
                 new DataColumn() { ColumnName="Employee_Code", Caption="员工编号" },
                 new DataColumn() { ColumnName="Employee_Name", Caption="员工姓名" },
                 new DataColumn() { ColumnName="Status", Caption="员工状态" },
                 new DataColumn() { ColumnName="Shop_Name", Caption="所属门店" }
            };

            foreach (DataColumn c in ColumnList)
            {
                DataColumn dcnew = new DataColumn();
                dcnew.ColumnName = c.ColumnName;
                dcnew.DataType = c.DataType;
                dcnew.Caption = c.Caption;
                dt_new.Columns.Add(dcnew);
            }
            foreach (DataRow r in dt.Rows)
            {
                DataRow rnew = dt_new.NewRow();
                foreach (DataColumn cn in dt_new.Columns)
                {
                    // Each value is copied first. Type and status are then replaced with their
                    // display text, so those columns hold text, not codes.
                    rnew[cn.ColumnName] = r[cn.ColumnName];
                    if(cn.ColumnName == "Employee_Type")
                    {
                        rnew[cn.ColumnName] = EmployeeTypeConverter.Convert_Value_ToText(r[cn.ColumnName].ToString());
                    }
                    else if (cn.ColumnName == "Status")
                    {
                        rnew[cn.ColumnName] = EmployeeStatusConverter.Convert_Value_ToText(r[cn.ColumnName].ToString());
                    }
                }
                dt_new.Rows.Add(rnew);
            }
            List<DataTable> Tables = new List<DataTable>();
            Tables.Add(dt_new);
            ExcelHelper.ExportToExcel_AspNet(dt_new.TableName, Tables, "");
        }

        /// <summary>
        /// Posts back and redirects to the same page with the filters as query parameters, so the
        /// next GET rebuilds the condition. For example, status "1" gives
        /// `keywords=&amp;status=1&amp;employeetype=&amp;shopcode=&amp;issearch=1`. Only the
        /// keywords are URL-encoded.
        /// </summary>
        public void btnSearch_Click(object sender, EventArgs e)
		{
            string _keywords_ = txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : txtKeyWords.Text.Trim();
            string status = ddlEmployeeStatus.SelectedValue;
            string employeetype = ddlEmployeeType.SelectedValue;
            string shopcode = ddlShops.SelectedValue;

            string ToUrl = "keywords=" + Server.UrlEncode(_keywords_) + "&status=" + status + "&employeetype=" + employeetype + "&shopcode=" + shopcode + "&issearch=1";
            
            // Carries the current page size into the new URL so it survives the redirect.
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                ToUrl += "&pagesize=" + Request.QueryString["pagesize"];
            }
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + ToUrl, true);
        }

        /// <summary>
        /// Changing any filter list runs the same search redirect.
        /// </summary>
        protected void ddlEmployeeStatus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }
        protected void ddlEmployeeType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        protected void ddlShops_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSearch_Click(sender, e);
        }

        /// <summary>
        /// The leading blank-value item represents "any status". Its empty value is what the search
        /// URL sends when it is chosen.
        /// </summary>
        public void LoadEmployeeStatusItems()
        {
            this.ddlEmployeeStatus.Items.Add(new ListItem("员工状态", ""));
            Array enumValueArr = Enum.GetValues(typeof(EmployeeStatus));
            foreach (Int32 e in enumValueArr)
            {
                ListItem item = new ListItem(EmployeeStatusConverter.Convert_Value_ToText(e.ToString()), e.ToString());
                this.ddlEmployeeStatus.Items.Add(item);
            }
        }
        public void LoadEmpoyeeTypeItems()
        {
            this.ddlEmployeeType.Items.Add(new ListItem("员工类型", ""));
            Array enumValueArr = Enum.GetValues(typeof(EmployeeType));
            foreach (Int32 e in enumValueArr)
            {
                ListItem item = new ListItem(EmployeeTypeConverter.Convert_Value_ToText(e.ToString()), e.ToString());
                this.ddlEmployeeType.Items.Add(item);
            }
        }

        public void LoadShops()
        {
            ShopDict shopdict = new ShopDict();
            DataTable dt = shopdict.GetDataList("", "Shop_Code ASC");

            this.ddlShops.DataSource = dt;
            this.ddlShops.DataTextField = "Shop_Name";
            this.ddlShops.DataValueField = "Shop_Code";
            this.ddlShops.DataBind();

            // The blank option at index 0 means "any shop". It is also the value `SelectedValue`
            // falls back to when nothing is selected.
            this.ddlShops.Items.Insert(0, new ListItem("所属门店", ""));
        }

        /// <summary>
        /// Gives the base pager class the repeater it binds pages into.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
    }
}
