/*
 * Prepares a pad page for opening a table and answers a table-status check. A request carrying an
 * act value skips page setup. For act=checktable, CheckTable reads the table number posted back
 * from the hidden field, and the outcome is sent through ResponseOk or ResponseError. On first
 * load the tableno query value is stored in that hidden field. A table already in use redirects to
 * its order's management page; otherwise today's booking for this table and time span is shown and
 * the diner-count list is filled.
 */
using System;
using System.Data;
using System.Globalization;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Table = PRINENOR.Modules.BrideDor.Core.Business.Basic.Table;
using Appointment = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment;

namespace PRINENOR.Modules.BrideDorPad.mainbiz
{
    public partial class create_order : BasePage_EditList_NoFresh
    {
        protected string tableNo;

        private void Page_Load(object sender, EventArgs e)
        {
            // Any non-empty act value makes this an action request, lower-cased so checktable
            // matches in any case; other values leave actionResult false and end in ResponseError.
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
                action = action.ToLower();

                //默认操作结果
                bool actionResult = false;

                //操作成功提示
                string result = null;

                switch (action)
                {
                    case "checktable":
                        //检测餐台状态
                        actionResult = CheckTable(out result);
                        break;
                }

                //判断操作结果
                if (actionResult)
                {
                    //调用操作成功的页面响应方法
                    ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                    {
                        result = "未知的参数值：act=" + action;
                    }

                    ResponseError(result);
                }

                // Returning here keeps an action request from running the first-load setup below.
                return;
            }

            //首次打开页面
            if (!Page.IsPostBack)
            {
                //要点菜的餐台号
                tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    // Response.End stops the request, so nothing below runs without a table
                    // number.
                    Response.End();
                }

                // The hidden field carries the table number into the later checktable post, which
                // reads it from the form rather than the query string.
                hfTableNo.Value = tableNo;

                ////根据编号获取餐台信息
                TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);

                //已经绑定了当前餐台
                if (tableInfo != null && tableInfo.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                {
                    // Status is stored as the enum's integer in text form, so InUsing is compared
                    // through ToString("d"); passing true ends the response, so the booking lookup
                    // is skipped for a busy table.
                    Response.Redirect("/modules/garnelor/mainbiz/order_manage_nav.aspx?orderno=" + tableInfo.Order_No, true);
                }

                //绑定餐台预定信息
                string Appointment_Timespan = Modules.BrideDor.Core.Utils.GetTimespanValue(DateTime.Now, SystemConfig);
                // Single quotes are doubled so the table number stays inside its quoted literal in
                // the filter text.
                string safeTableNo = (tableNo ?? string.Empty).Replace("'", "''");
                // The filter matches bookings for this shop, today's date in invariant yyyy-MM-dd
                // form, the time span computed from the current time and configuration, and this
                // table.
                string sqlCondition = "Shop_Code='" + ShopCode + "' AND " + 
                                         "Appointment_Date='" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "' AND " + 
                                         "Appointment_Timespan='" + Appointment_Timespan + "' AND " +
                                         "Table_No='" + safeTableNo + "'";
                DataTable dtbAppoint = new Appointment().GetDataList(sqlCondition, "RID ASC");
                // With several matching bookings the one with the lowest RID is shown, because of
                // the RID ASC sort.
                if (dtbAppoint != null && dtbAppoint.Rows.Count > 0)
                {
                    DataRow row = dtbAppoint.Rows[0];
                    string customerName = row["Customer_Name"].ToString();
                    string mobileNo = row["MobileNo"].ToString();
                    lblAppointmentInfo.Text = customerName + "(" + mobileNo + ")";
                }

                //绑定就餐人数下拉列表
                ddlCustomerQuantity.Items.Clear();
                // Offers diner counts 1 to 50, each item using the same number as text and value.
                for (int i = 1; i <= 50; i++)
                {
                    ddlCustomerQuantity.Items.Add(new ListItem(i.ToString(), i.ToString()));
                }
            }
        }

        /// <summary>
        /// 检测餐台状态
        /// </summary>
        private bool CheckTable(out string errorInfo)
        {
            // Returns true only when the table exists and is not in use; errorInfo starts empty,
            // so a success carries no message.
            errorInfo = string.Empty;

            // The table number comes from the hidden field set on first load, not from the query
            // string.
            string tableNo = Request.Form["hfTableNo"];
            try
            {
                //根据编号进行判断
                TableInfo result = new Table().GetEntity(ShopCode, tableNo);
                // A returned entity with an empty Table_No is treated the same as a missing one.
                if (result == null || string.IsNullOrEmpty(result.Table_No))
                {
                    errorInfo = "该餐台不存在或已经删除！";
                    return false;
                }
                else
                {
                    if (result.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                    {
                        errorInfo = "该餐台已被占用！";
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

            }
            catch (Exception ex)
            {
                // Lookup failures become a false result carrying the exception message instead of
                // propagating into Page_Load.
                errorInfo = "检测餐台状态时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
