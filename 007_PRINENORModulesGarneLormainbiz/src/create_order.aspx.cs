/*
 * Serves a page that starts an order for one table, plus a check on whether that table is free. A
 * request carrying an act query value is answered at once and never reaches the normal page setup.
 * The only act handled is "checktable", which reads the table number back from the hfTableNo form
 * field that the first GET stored. On a first GET the page needs a tableno query value, and sends
 * the user to order_manage_nav.aspx when the table is already in use. Otherwise it shows any
 * appointment booked for this table in the current time span and fills the guest-count list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Utils;

using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Enums;
using Table = PRINENOR.Modules.BrideDor.Core.Business.Basic.Table;
using Appointment = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    public partial class create_order : BasePage_EditList_NoFresh
    {
        /// <summary>
        /// Table number taken from the query string; it is set only on a first GET and copied into
        /// hfTableNo so a later checktable post can send it back.
        /// </summary>
        protected string tableNo;

        /// <summary>
        /// 页面加载
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // An act value turns the request into a command call; both the success and the error
            // path end with a return, so the page setup further down is skipped.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercased so that any casing of "checktable" reaches the same case.
                act = act.ToLower();
                bool success = false;
                string errorInfo = null;
                switch (act)
                {
                    case "checktable":
                        {
                            // On success the base page's ResponseOk answers and the method
                            // returns; on failure errorInfo holds CheckTable's message and the
                            // switch falls through to ResponseError.
                            success = CheckTable(out errorInfo);
                            if (success)
                            {
                                ResponseOk();
                                return;
                            }
                            break;
                        }
                    default:
                        {
                            if (!string.IsNullOrEmpty(act))
                            {
                                errorInfo = "未知的参数值：act=" + act;
                            }
                            break;
                        }
                }
                // Reached after a failed check or an unknown act, with errorInfo set by CheckTable
                // or by the default branch.
                ResponseError(errorInfo);
                return;
            }


            if (!Page.IsPostBack)
            {
                this.tableNo = Request.QueryString["tableno"];
                if (string.IsNullOrEmpty(this.tableNo))
                {
                    Response.Write("参数[tableno]的值无效！");
                    // Response.End stops the request here, so the lookups below never run with an
                    // empty table number.
                    Response.End();
                }

                hfTableNo.Value = this.tableNo;

                TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);
                // The status is stored as text, so the enum value is formatted with "d" as its
                // integer digits before comparing. A table in use already has an order, and the
                // user is redirected to manage that order instead of starting a new one; the true
                // argument ends the response.
                if (tableInfo != null && tableInfo.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                {
                    Response.Redirect("order_manage_nav.aspx?orderno=" + tableInfo.Order_No, true);
                }

                // Maps the current time to a time span value through SystemConfig, so that only
                // appointments for today's current span match below.
                string timespanValue = PRINENOR.Modules.BrideDor.Core.Utils.GetTimespanValue(DateTime.Now, SystemConfig);
                //判定是否有预约记录，如果已经预约则显示提示信息
                string sqlCondition = "Shop_Code='" + ShopCode + "' AND Appointment_Date='" + DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + "' AND Appointment_Timespan='" + timespanValue + "' AND Table_No='" + tableNo.Replace("'", "''") + "'";
                // The condition formats the date with the invariant culture as yyyy-MM-dd and
                // doubles single quotes in the table number. Rows come back in RID order, so when
                // several appointments match, the one with the lowest RID is shown.
                DataTable dtbData = new Appointment().GetDataList(sqlCondition, "RID ASC");
                if (dtbData != null && dtbData.Rows.Count > 0)
                {
                    DataRow dr = dtbData.Rows[0];
                    string customerName = dr["Customer_Name"].ToString();
                    string mobileNo = dr["MobileNo"].ToString();

                    lblAppointmentInfo.Text = customerName + "(" + mobileNo + ")";
                }


                // Cleared first so the list holds exactly the values 1 through 50, each with the
                // same text and value.
                ddlCustomerQuantity.Items.Clear();
                for (int i = 1; i <= 50; i++)
                {
                    ddlCustomerQuantity.Items.Add(new ListItem(i.ToString(), i.ToString()));
                }

            }
        }

        /// <summary>
        /// Returns true only when the posted table exists and is not in use. A lookup exception is
        /// caught and turned into an error message with false, so the caller always gets a result.
        /// </summary>
        private bool CheckTable(out string errorInfo)
        {
            errorInfo = string.Empty;
            string tableNo = Request.Form["hfTableNo"];

            try
            {
                TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);
                // A null entity and an entity without a Table_No are both treated as a missing
                // table.
                if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
                {
                    errorInfo = "该餐台不存在或已经删除！";
                    return false;
                }
                if (tableInfo.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                {
                    errorInfo = "该餐台已被占用！";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                errorInfo = "检测餐台状态时发生异常：" + e.Message;
                return false;
            }
        }
    }
}
