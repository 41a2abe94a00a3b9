/*
 * Checks a table's authorization code for a customer who is starting an order, then stores the
 * visitor's details in a cookie and moves on to the food-taking page. On a plain first request,
 * the table number and customer quantity are copied from the query string into hidden fields. The
 * client then calls back twice: with act=check, posting hfTableNo with the entered mobile number
 * and code, and then with act=setsession, sending the same values in the query string. Both steps
 * look up the table by ShopCode and table number and compare its Authorization_Code with the
 * supplied code, so setsession checks the code again rather than relying on the earlier check.
 */
using System;
using System.Web;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 输入台号验证页
    /// </summary>
    public partial class customer_order_create_verify : BasePage_EditList_NoFresh_Customer
    {
        /// <summary>
        /// Table number read from the query string on every request that has no act; the action
        /// calls read the hidden-field copy instead.
        /// </summary>
        protected string tableNo;

        #region 页面加载

        /// <summary>
        /// 页面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Load(object sender, EventArgs e)
        {

            // A non-empty act turns the request into an action call, which is handled and returned
            // from before the normal page setup. An unknown act reaches the return below without
            // this method writing any response.
            string strAct = Request.QueryString["act"];

            if (!string.IsNullOrEmpty(strAct))
            {
                strAct = strAct.ToLower();

                bool ifSuccess = false;
                string strResult = null;

                switch (strAct)
                {
                    //检查授权码
                    case "check":
                        ifSuccess = this.CheckAuthorizationCode(out strResult);
                        if (ifSuccess)
                        {
                            this.ResponseOk();
                            return;
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(strAct))
                            {
                                strResult = "未知的参数值：act=" + strAct;
                            }
                            this.ResponseError(strResult);
                            return;
                        }
                    //设置会话
                    case "setsession":
                        this.SetSession();
                        break;
                    default: break;
                }

                return;
            }

            this.tableNo = Request.QueryString["tableno"];


            // Hidden fields are filled only on the first load, so on a postback the client keeps
            // the values it already holds.
            if (!Page.IsPostBack)
            {
                this.hfTableNo.Value = this.tableNo;
                this.hfCustomerQuantity.Value = Request.QueryString["customerquantity"];

            }

        }

        #endregion

        #region SetSession() 设置会话信息

        /// <summary>
        /// 设置会话
        /// </summary>
        /// <returns></returns>
        private void SetSession()
        {
            string tableNo = this.Request.QueryString["tableno"];
            string mobileNo = this.Request.QueryString["mobileno"];
            string authCode = this.Request.QueryString["authcode"];
            string customerQuantity = this.Request.QueryString["customerquantity"];

            PRINENOR.Modules.BrideDor.Core.Business.Basic.Table tableDict = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table();
            TableInfo info = tableDict.GetEntity(this.ShopCode, tableNo);
            // A missing table and a wrong code produce the same message, and only a match lets the
            // cookie be written.
            if (info == null || info.Authorization_Code != authCode)
            {
                this.ResponseError("授权码无效！");
                return;
            }

            // The four values are stored as subkeys of one cookie. No expiry is set, so the cookie
            // lasts only for the browser session.
            HttpCookie cookie = new HttpCookie("CUSTOMER_CREATEORDER_SESSIONINFO");
            cookie["MobileNo"] = mobileNo;
            cookie["AuthCode"] = authCode;
            cookie["TableNo"] = tableNo;
            cookie["CustomerQuantity"] = customerQuantity;

            this.Response.Cookies.Add(cookie);

            // Passing true ends the response here, so on success the act branch's later return is
            // never reached.
            this.Response.Redirect("customer_order_create_takefood.aspx", true);
        }
        #endregion

        #region CheckAuthorizationCode 检查授权码是否正确

        /// <summary>
        /// 检查授权码是否正确
        /// </summary>
        /// <param name="errorInfo"></param>
        private bool CheckAuthorizationCode(out string errorInfo)
        {
            errorInfo = string.Empty;

            string tableNo = string.Empty;
            string mobileNo = string.Empty;
            string authCode = string.Empty;

            try
            {
                // These values come from the posted form, not the query string, so the check act
                // needs a POST that carries hfTableNo, txtMobileNo and txtAuthorizationCode.
                tableNo = this.Request.Form["hfTableNo"];
                mobileNo = this.Request.Form["txtMobileNo"];
                authCode = this.Request.Form["txtAuthorizationCode"];
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }


            try
            {
                PRINENOR.Modules.BrideDor.Core.Business.Basic.Table tableDict = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table();
                TableInfo info = tableDict.GetEntity(this.ShopCode, tableNo);
                // If no table matches, info is null and this comparison throws. The catch below
                // reports that as 执行时发生异常 rather than 授权码无效.
                if (info.Authorization_Code != authCode)
                {
                    errorInfo = "授权码无效！";
                    return false;
                }

                return true;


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
