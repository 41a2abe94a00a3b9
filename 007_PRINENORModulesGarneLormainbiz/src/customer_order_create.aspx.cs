/*
 * Lets a customer pick a free, enabled table and a party size, shows any booking for that table in
 * the current time slot, then moves on to verification. On the first request the page fills the
 * table and party-size lists, preselects the table passed in the query string and runs the
 * table-change handler to show that table's booking. Clicking Next re-reads the chosen table's
 * status. It blocks the step if the table is now in use or no longer exists, and otherwise
 * redirects with the table number and party size.
 */
using System;
using System.Data;
using System.Globalization;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 点餐输入台号页
    /// </summary>
    public partial class customer_order_create : BasePage_EditList_NoFresh_Customer
    {
        #region 页面加载

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {
            // Lists are built only on the first request, because rebuilding them on postback would
            // discard the user's selections.
            if (!Page.IsPostBack)
            {
                this.LoadTables();

                this.ddlCustomerQuantity.Items.Clear();
                // Party sizes run from 1 to 50 inclusive, with identical text and value, e.g.
                // "3"/"3".
                for(var i = 1; i<= 50; i++)
                {
                    this.ddlCustomerQuantity.Items.Add(new ListItem(i.ToString(), i.ToString()));
                }

                string tableNoInQs = this.Request.QueryString["tableno"];
                if (!string.IsNullOrEmpty(tableNoInQs))
                {
                    try
                    {
                        this.ddlTableNo.ClearSelection();
                        // If the requested table is not in the free list, FindByValue returns null
                        // and the resulting exception is swallowed, so the list falls back to its
                        // default selection.
                        this.ddlTableNo.Items.FindByValue(tableNoInQs).Selected = true;
                    }
                    catch
                    {
                    }
                }

                // Called directly so the booking label matches the initial selection before the
                // user changes anything.
                this.ddlTableNo_SelectedIndexChanged(sender, e);
            }
        }
        #endregion

        #region LoadTables() 加载台列表

        /// <summary>
        /// 加载台列表
        /// </summary>
        private void LoadTables()
        {
            PRINENOR.Modules.BrideDor.Core.Business.Basic.Table tableDict = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table();
            // Only tables whose business status is Free and whose record status is Enabled are
            // listed; the enum values are compared as decimal number strings.
            string sqlCondition = "Shop_Code='" + this.ShopCode + "' AND Table_Biz_Status='" + ((int)TableBizStatus.Free).ToString("d") + "'" + " And Table_Status='" + ((int)DictDataStatus.Enabled).ToString("d") +"'";
            string orderBy = "Table_No ASC";
            DataTable dtb = tableDict.GetDataList(sqlCondition, orderBy);
            this.ddlTableNo.Items.Clear();

            foreach (DataRow row in dtb.Rows)
            {
                string tableNo = row["Table_No"].ToString();
                string tableName = row["Table_Name"].ToString();
                string tableTypeText = TableTypeConverter.Convert_Value_ToText(row["Table_Type"].ToString());
                // The text joins the number, the type text and the name with " / ", while the
                // value is the table number alone, which later lookups and the redirect use.
                string text = tableNo + " / " + tableTypeText + " / " + tableName;
                string value = tableNo;
                this.ddlTableNo.Items.Add(new ListItem(text, value));
            }
        }

        #endregion

        #region ddlTableNo_SelectedIndexChanged(object sender, EventArgs e) 台选择改变事件

        /// <summary>
        /// 台选择改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddlTableNo_SelectedIndexChanged(object sender, EventArgs e)
        {
            string tableNo = this.ddlTableNo.SelectedValue;

            PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment appointDict = new PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Appointment();

            // The current time is mapped to a time-slot value through the system configuration,
            // and bookings must match today's date (invariant yyyy-MM-dd), that slot and the
            // selected table.
            string timespan = PRINENOR.Modules.BrideDor.Core.Utils.GetTimespanValue(DateTime.Now, this.SystemConfig);

            string sqlCondition = "Shop_Code='" + this.ShopCode + "' AND Appointment_Date='" + DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "' AND Appointment_Timespan='" + timespan + "' AND Table_No='" + tableNo +"'";;
            DataTable appointments = appointDict.GetDataList(sqlCondition, "RID ASC");
            if(appointments != null && appointments.Rows.Count > 0)
            {
                // When several bookings match, the one with the lowest RID is shown.
                DataRow row = appointments.Rows[0];
                string customerName = row["Customer_Name"].ToString();
                string mobileNo = row["MobileNo"].ToString();

                this.lblAppointmentInfo.Text = customerName + "(" + mobileNo + ")";
            }
            else
            {
                // Cleared so a booking from a previously selected table does not linger.
                this.lblAppointmentInfo.Text = string.Empty;
            }

        }
        #endregion

        #region btnNext_Click(object sender, EventArgs e) 下一步

        /// <summary>
        /// 下一步
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnNext_Click(object sender, EventArgs e)
        {
            string tableNo = this.ddlTableNo.SelectedValue;
            string customerQuantity = this.ddlCustomerQuantity.SelectedValue;

            PRINENOR.Modules.BrideDor.Core.Business.Basic.Table tableDict = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table();

            // The status is fetched again at click time because the list was built earlier and the
            // table may have been taken since.
            TableInfo info = tableDict.GetEntity(this.ShopCode, tableNo);
            if (info != null)
            {
                // Only the InUsing status blocks the step; any other status continues to the
                // redirect.
                if (info.Table_Biz_Status == ((int)TableBizStatus.InUsing).ToString("d"))
                {
                    JsHelper2013.Alert(Page.ClientScript, this, tableNo + "号台已被占用，请换个餐台点餐！");
                    return;
                }

                // Passing true ends the response at the redirect, so no further page processing
                // runs.
                this.Response.Redirect("customer_order_create_verify.aspx?tableno=" + tableNo + "&customerquantity=" + customerQuantity, true);
            }
            else
            {
               // A null entity means no table with this number exists for the shop.
               JsHelper2013.Alert(Page.ClientScript, this, tableNo + "号台不存在或已经删除！");
            }

        }
        #endregion
    }
}
