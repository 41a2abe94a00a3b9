/*
 * Lets a customer choose an in-use table and enter its authorization code, which ties them to that
 * table's open order. Without act, a cookie that already holds OrderNo sends the visitor straight
 * to the order view; otherwise the first load fills the table list. With act=check, the posted
 * table and code are validated and the answer goes through ResponseOk or ResponseError. With
 * act=setsession, the table and code from the query string are checked again, a new cookie with
 * TableNo and OrderNo is written, and the browser goes to the order view, or to the empty-table
 * page when the table has no order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using PRINENOR.FX.Core;
using PRINENOR.FX.WebBase;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

using Table = PRINENOR.Modules.BrideDor.Core.Business.Basic.Table;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 客供的统一切换就餐身份的认证页面，一个页面搞定扫餐台二维码的身份切换和重开单前的身份切换、授权
    /// 扫描过来的身份切换流程是：
    /// 1、判断是否仍存在session，如果有，则跳转来到点菜页面；
    /// 2、没有则需要先验证授权码
    ///    1、如果有错误，则停留在本页面；
    ///    2、无错误，则建立身份session
    /// </summary>
    public partial class customer_order_view_verify : BasePage_EditList_NoFresh_Customer
    {
        #region Page Events

        protected void Page_Load(object sender, EventArgs e)
        {
            // With no act, a cookie that already holds OrderNo skips verification entirely.
            if (Request.QueryString["act"] == null)
            {
                 HttpCookie tableCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                 if (tableCookie != null && !string.IsNullOrEmpty(tableCookie["OrderNo"]))
                 {
                     Response.Redirect("customer_order_edit_view.aspx", true);
                 }
            }
            else 
            {
                // An act value other than check or setsession falls through to the normal page
                // load below.
                string act = Request.QueryString["act"];
                if (!string.IsNullOrEmpty(act))
                {
                    act = act.ToLower();
                    bool result = false;
                    string errorInfo = null;
                    switch (act)
                    {
                        case "check":
                            // The check branch answers the ajax call and returns in both cases, so
                            // the table list is not loaded for it.
                            result = CheckAuthorizationCode(out errorInfo);
                            if (result)
                            {
                                ResponseOk();
                                return;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(act))
                                {
                                    errorInfo = "未知的参数值：act=" + act;
                                }
                                ResponseError(errorInfo);
                                return;
                            }
                        case "setsession":
                            SetSession();
                            return;
                    }
                }
            }

            //页面首次加载
            if (!Page.IsPostBack)
            {
                //载入数据
                LoadTables();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 装载数据
        /// </summary>
        private void LoadTables() 
        {
            // Fills the drop-down with the shop's tables whose business status is in use, sorted
            // by table number. Each entry shows number / type text / name with the number as its
            // value, e.g. "A1 / <type text> / Window" with value "A1".
            Table dict = new Table();
            string condition = "Shop_Code='" + ShopCode + "' And Table_Biz_Status='" + ((int)TableBizStatus.InUsing).ToString() + "'";
            string sort = "Table_No ASC";
            DataTable dataTable = dict.GetDataList(condition, sort);

            // Cleared first so the list holds only the rows from this query.
            this.ddlTableNo.Items.Clear();
            foreach (DataRow dr in dataTable.Rows)
            {
                string tableNo = dr["Table_No"].ToString();
                string tableName = dr["Table_Name"].ToString();
                string tableType = TableTypeConverter.Convert_Value_ToText(dr["Table_Type"].ToString());

                string itemText = tableNo + " / " + tableType + " / " + tableName;
                string itemVal = tableNo;
                this.ddlTableNo.Items.Add(new ListItem(itemText, itemVal));
            }
        }

        /// <summary>
        /// Unlike the takenfood page's version, this one checks the authorization code and always
        /// creates a new cookie, so earlier sub-values such as CustomerQuantity and MobileNo are
        /// not carried over.
        /// </summary>
        private void SetSession()
        {
            string tableNo = Request.QueryString["tableno"];
            string authCode = Request.QueryString["authcode"];

            TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);

            if (tableInfo == null || string.IsNullOrEmpty(tableInfo.Table_No))
            {
                JsHelper2013.Alert(ClientScript, this, tableNo + "号台不存在或已经删除！");
                return;
            }

            // Plain string comparison, so case and spacing must match the stored code exactly.
            if (tableInfo.Authorization_Code != authCode)
            {
                JsHelper2013.Alert(ClientScript, this, "授权码无效！");
                return;
            }

            // A correct code on a table with no order goes to the empty-table page without setting
            // the cookie.
            if (string.IsNullOrEmpty(tableInfo.Order_No))
            {
                Response.Redirect("customer_order_view_emptytable.aspx?tableno=" + tableNo, true);
                return;
            }

            HttpCookie tableCookie = new HttpCookie("CUSTOMER_CREATEORDER_SESSIONINFO");
            tableCookie["TableNo"] = tableNo;
            tableCookie["OrderNo"] = tableInfo.Order_No;

            Response.Cookies.Add(tableCookie);

            Response.Redirect("customer_order_edit_view.aspx", true);
        }

        /// <summary>
        /// 校验授权码
        /// </summary>
        private bool CheckAuthorizationCode(out string errorInfo)
        {
            // Reads the selected table and the typed code from the posted form and compares the
            // code with the table's stored one. It returns true only on an exact match.
            errorInfo = string.Empty;

            string tableNo = string.Empty;
            string authCode = string.Empty;
            #region 赋值局部变量
            try
            {
                tableNo = Request.Form["ddlTableNo"];
                authCode = Request.Form["txtAuthorizationCode"];
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }
            #endregion

            try
            {
                // When no table is found, reading Authorization_Code throws, and the catch turns
                // that into an error message.
                TableInfo tableInfo = new Table().GetEntity(ShopCode, tableNo);

                if (tableInfo.Authorization_Code != authCode)
                {
                    errorInfo = "授权码无效！";
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion
    }
}
