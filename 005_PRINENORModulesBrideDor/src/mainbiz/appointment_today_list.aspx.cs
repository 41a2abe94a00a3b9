/*
 * Shows the current shop's appointments as a paged list sorted by table number, with cancelling
 * and Excel export, and offers only a status and a time-slot filter. With no issearch in the query
 * string, Page_Load defaults to Normal status and appointment dates from today on. With issearch,
 * only the chosen status and time slot are added to the shop filter and no date limit applies.
 * SqlCondition and RdCnt set there are reused by Act and the export handler. btnSearch_Click
 * applies new filters by redirecting back to this page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Appointment = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment;
using static PRINENOR.Modules.BrideDor.Core.Enums.AppointmentConverter;
using static PRINENOR.Modules.BrideDor.Core.Enums.Appointment;
using static PRINENOR.Modules.BrideDor.Core.Enums.Order;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class appointment_today_list : BasePage_EditList_Pager_NoFresh
    {
        /// <summary>
        /// One business object serves every query on the page: counts, page lists, the export list
        /// and cancelling.
        /// </summary>
        Appointment appointment = new Appointment();

        private void Page_Load(object sender, System.EventArgs e)
        {
            // The condition is built only on the first request; paging and export later reuse the
            // SqlCondition and RdCnt set here.
            if (!Page.IsPostBack)
            {
                // The dropdowns are filled before the code below selects values in them or checks
                // requested values against them.
                LoadTimespans();
                LoadStatusItems();
                SaveCurrentPageIndex(hfCurrPage);


                IfSearch = false;
                SqlCondition = "Shop_Code='"+ShopCode+"'";
                OrderBy = "RID ASC";

                //预置显示等待订台的记录
                if (Request.QueryString["issearch"] == null)
                {
                    // The Normal item must already be in the list for SelectedValue to accept it.
                    // The same value goes into the Status clause.
                    ddlStatus.SelectedValue = ((int)Core.Enums.Appointment.Status.Normal).ToString("d");
                    // The date bound exists only in this default branch; there is no date control
                    // to restore it after a search.
                    string aDate = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                    SqlCondition += " AND Status='" + ddlStatus.SelectedValue + "'"
                    + " AND Appointment_Date>='" + aDate + "'";

                    IfSearch = true;

                } else
                {
                    //订台登记状态
                    String status = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("status"));
                    // A status is used only if it matches a dropdown item, so only values listed
                    // from the Status enum reach the clause.
                    if (!String.IsNullOrEmpty(status) && ddlStatus.Items.FindByValue(status) != null)
                    {
                        SqlCondition += " AND Status='" + status + "'";
                        IfSearch = true;

                        //指定搜索条件
                        try
                        {
                            this.ddlStatus.ClearSelection();
                            // An unknown value makes FindByValue return null, and the resulting
                            // exception is swallowed.
                            ddlStatus.Items.FindByValue(status).Selected = true;
                        }
                        catch
                        { }
                    }

                    //预约时间段
                    string timespan = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["timespan"]);
                    // The time slot must also match a dropdown item before it is appended as an
                    // AND clause.
                    if (!string.IsNullOrEmpty(timespan) && ddlTimespan.Items.FindByValue(timespan) != null)
                    {

                        SqlCondition += " AND Appointment_Timespan='" + timespan + "'";


                        try
                        {
                            this.ddlTimespan.ClearSelection();
                            ddlTimespan.Items.FindByValue(timespan).Selected = true;
                        }
                        catch
                        { }
                    }


                }

                // The total is counted once, with the finished condition, for the pager.
                RdCnt = appointment.GetDataListCnt(SqlCondition);
            }
        }




        #region 绑定当前页数据(*InData)
        //绑定当前页数据(*InData)
        bool LoadMainData(int currPage)
        {

            try
            {
                // Ordering by table number sets the order of the paged list.
                string orderBy = "Table_No ASC";
                DataTable dt = appointment.GetDataList(currPage,PageSize, SqlCondition,orderBy);
                BindDataAndPager(currPage, dt);
                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region 把动作和动作参数分发给具体的Acxxx来响应,并产生result(*InData)
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            // Paging actions re-render the repeater into result. CompletePageTo first recounts the
            // rows so the pager total matches the current condition.
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    RdCnt = appointment.GetDataListCnt(SqlCondition); //注:当名称检索后,如果执行上一条命令,那么要补充刷新检索到的总记录数
                }


                if (!LoadMainData(Convert.ToInt32(pageIndex)))
                    return;
                result = new PRINENOR.Utils.Control().RenderControl(myRepeater);
                return;
            }

            // Non-paging actions expect customArg as ids$operatedType; without a '$', indexing [1]
            // throws.
            string operatedType = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                // Response.End stops the request, so an empty id list never reaches the switch.
                Response.End();
            }
            string[] idSet = ids.Split(',');
            switch (actName)
            {
                case "CX":
                    // Only one id may be cancelled per call, because the whole id string is
                    // converted by Convert.ToInt32 below.
                    if (idSet.Length > 1)
                    {
                        result = CreateServerActResult("每次只能选中一项进行处理！", false);
                        return;
                    }
                    try
                    {
                        string filterOperatedType = SecurityHelper.FiltrateSqlInjectionCharacters(operatedType);
                        string keyName = null;
                        string retMsg = null;
                        // The cancel is recorded against the current employee and shop. When it
                        // returns false, retMsg carries the reason into the message.
                        if (!appointment.CxAppointment(Convert.ToInt32(ids), DateTime.Now, EmployeeID, EmployeeName, ((int)OrderManType.Employee).ToString("d"), ShopCode, filterOperatedType, SystemConfig, out retMsg))
                        {
                            result = CreateServerActResult("撤销失败：" + retMsg, false);
                        }
                        else
                        {
                            result = CreateServerActResult("撤销成功！", true, keyName);
                        }
                    }
                    catch (Exception ex)
                    {
                        result = CreateServerActResult("撤单失败：" + ex.Message, false);
                    }
                    break;

            }
        }
        #endregion

        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
                string orderBy = "Table_No ASC";
                // The export fetches every matching row without paging, in the same table-number
                // order as the list.
                DataTable dtAppointment = appointment.GetDataList(SqlCondition, orderBy);

                DataTable toExportTable = new DataTable();
                toExportTable.TableName = "今日订台记录";

                List<DataColumn> columns = new List<DataColumn>()
                {   
                    new DataColumn(){ColumnName="Customer_Name",Caption="顾客姓名"},
                    new DataColumn(){ColumnName="MobileNo",Caption="手机号"},
                    new DataColumn(){ColumnName="Table_No",Caption="台号"},
                    new DataColumn(){ColumnName="Appointment_Date",Caption="预订日期"},
                    new DataColumn(){ColumnName="Appointment_Timespan",Caption="预订时间"},
                    new DataColumn(){ColumnName="Remark",Caption="备注"},
                    new DataColumn(){ColumnName="Order_Date",Caption="登记时间"},
                     new DataColumn(){ColumnName="OrderMan_Name",Caption="登记人"},
                };

                // New DataColumns default to string, so every exported column is text in the order
                // listed above.
                foreach (DataColumn column in columns)
                {
                    DataColumn newColumn = new DataColumn();
                    newColumn.ColumnName = column.ColumnName;
                    newColumn.DataType = column.DataType;
                    newColumn.Caption = column.Caption;
                    toExportTable.Columns.Add(newColumn);
                }


                foreach (DataRow dr in dtAppointment.Rows)
                {
                    DataRow newDataRow = toExportTable.NewRow();
                    foreach (DataColumn column in toExportTable.Columns)
                    {
                        // Values are copied unchanged, so the time slot is exported as its stored
                        // value rather than as the dropdown text.
                        newDataRow[column.ColumnName] = dr[column.ColumnName];
                    }
                    toExportTable.Rows.Add(newDataRow);
                }

                List<DataTable> listdt = new List<DataTable>();
                listdt.Add(toExportTable);

                ExcelHelper.ExportToExcel_AspNet(toExportTable.TableName, listdt);
        }

        public void btnSearch_Click(object sender, System.EventArgs e)
        {

            //订台登记状态
            string status = ddlStatus.SelectedValue;
            //预约时间段
            string timespan = ddlTimespan.SelectedValue;

            // Only status and time slot are passed on. issearch=1 sends Page_Load into its search
            // branch, which drops the default date bound.
            string queryString = "status=" + status +"&timespan="+timespan+ "&issearch=1";
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                // Keeps the current page size across the search redirect.
                queryString += "&pagesize="+Request.QueryString["pagesize"];
            }

            // Passing true ends this request; the filters take effect when the page reloads.
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + queryString, true);
        }

        protected void ddlStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both dropdown handlers reuse the search redirect, so a change applies straight away.
            this.btnSearch_Click(sender, e);
        }

        protected void ddlTimespan_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);
        }


        #region 下拉选项加载
        public void LoadTimespans()
        {
            ddlTimespan.Items.Clear();
            // The first item has an empty value, which Page_Load reads as no time-slot filter.
            ddlTimespan.Items.Add(new ListItem("预订时间", ""));
            Array arrTimespan = Enum.GetValues(typeof(Core.Enums.Appointment.Timespan));
            foreach (int type in arrTimespan)
            {
                ListItem item = new ListItem(TimespanConverter.Convert_Value_ToText(type.ToString()), type.ToString());
                ddlTimespan.Items.Add(item);
            }
        }

        public void LoadStatusItems()
        {
           ddlStatus.Items.Clear();
            // The empty first item stands for no status filter.
            ddlStatus.Items.Add(new ListItem("状态", ""));
            Array arrStatus = Enum.GetValues(typeof(Core.Enums.Appointment.Status));
            foreach (int val in arrStatus)
            {
                ListItem item = new ListItem(StatusConverter.Convert_Value_ToText(val.ToString()), val.ToString());
                ddlStatus.Items.Add(item);
            }
        }


        #endregion


        #region 表格:状态列
        //状态列
        protected string ShowCXIcon(String key, String status)
        {

            // Cancelled rows get no cancel link; other rows call the client function scx with
            // their key.
            if (status == ((int)Core.Enums.Appointment.Status.Canceled).ToString("d"))
            {
                return "";
            }
            else
            {
                return "<a href=\"#\" onclick=\"javascript:scx('" + key + "');\"><img src=\"/admin/icons/undo.png\" alt=\"撤销\"/></a>";
            }
        }
        #endregion

        /// <summary>
        /// Gives the base class the repeater that holds the list rows.
        /// </summary>
        protected override Repeater RpMainData
        {
            get
            {
                return myRepeater;
            }
        }
    }
}
