/*
 * Edits one shop record from a page with two roles. If the query string has act=add or act=update,
 * Page_Load treats the request as an Ajax call: it runs Add or Update against the posted fields,
 * replies through ResponseOk or ResponseError, and stops. Otherwise it renders the edit form. In
 * edit mode the shopcode query value picks the record, and its decoded name and key fill
 * txtShopName and hfKey, which a later update posts back. Names are HTML-encoded before storage
 * and decoded again for display.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;

using PRINENOR.Modules.BrideDor.Core.Business.Basic;

using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class shop_edit : WebBase.BasePage_Edit
    {
        /// <summary>
        /// Set to 1 when a shopcode is present, which marks edit mode; it stays 0 when a new shop
        /// is being added.
        /// </summary>
        public int flag = 0;
        /// <summary>
        /// Add, Update and the edit-mode load each replace this entity and then work on it.
        /// </summary>
        public ShopDictInfo shopInfo = new ShopDictInfo();
        private string shopcode = null;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow trEditResult;
        protected global::System.Web.UI.WebControls.Literal litEditResult;
        protected global::VA.Controls.TextBox txtShopName;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;

        private ShopDict shopDict = new ShopDict();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //  处理非页面回发的Ajax请求
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();

                bool isok = false;
                // Inside the Ajax branch this local string hides the int field of the same name
                // and carries the error text that Add or Update returns.
                string flag = null;
                switch (act)
                {
                    case "add":
                        isok = Add(out flag);
                        break;
                    case "update":
                        isok = Update(out flag);
                        break;
                }

                if (isok)
                {
                    ResponseOk();
                }
                else
                {
                    // An act other than add or update leaves flag null, so the reply names the
                    // unknown act value instead.
                    if (string.IsNullOrEmpty(flag))
                    {
                        flag = "未知的参数值：act=" + act;
                    }
                    ResponseError(flag);
                }

                // Returning here keeps an Ajax reply from running the form-filling code below.
                return;
            }

            shopcode = context.GetStringFromQueryString("shopcode");
            if (!string.IsNullOrEmpty(shopcode))
                flag = 1;
            if (!Page.IsPostBack && flag == 1)
            {

                //获取门店编辑的对象
                shopInfo = shopDict.GetEntity(shopcode);
                // An empty Shop_Code on the loaded entity counts as "not found". Response.End then
                // stops the page, so no form is rendered.
                if (string.IsNullOrEmpty(shopInfo.Shop_Code))
                {
                    Response.Write("该记录不存在或已经删除!");
                    Response.End();
                }
                else
                {
                    // The stored name is HTML-encoded, so it is decoded before it is shown for
                    // editing.
                    this.txtShopName.Text = StringHelper.HtmlDecode(shopInfo.Shop_Name);
                    // The key goes into the hidden field so that Update can reload the same record
                    // from Request.Form["hfKey"].
                    this.hfKey.Value = shopInfo.Shop_Code.ToString();
                }
            }
        }

        /// <summary>
        /// 添加单条数据
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            //防止添加超过软件长度所允许的门店个数
            int existedShopCnt = this.shopDict.GetDataListCnt("");
            // The add is refused once the stored count reaches the software's maximum. With a
            // limit of 3 and 3 shops stored, a fourth add fails here before any form value is
            // read.
            if (existedShopCnt >= Core.SystemInfo.SoftInfo.LimitMaxShopCount)
            {
                errorInfo = "该版本的软件最多只能添加 " + Core.SystemInfo.SoftInfo.LimitMaxShopCount.ToString() + " 个门店！";
                return false;
            }

            // 实体赋值
            shopInfo = new ShopDictInfo();
            try
            {
                // Encoding runs before the emptiness check, so a blank name is still caught. The
                // "01|" prefix is passed through as part of the message.
                shopInfo.Shop_Name = StringHelper.HtmlEncode(Request.Form["txtShopName"]);
                if (string.IsNullOrEmpty(shopInfo.Shop_Name))
                {
                    errorInfo = "01|[门店名称]该项不能为空!";
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            // 执行添加
            try
            {
                // New shops always start enabled. The enum member is cast to int and stored as its
                // decimal text.
                shopInfo.Status = ((int)Core.Enums.ShopStatus.Enabled).ToString("d");

                string strErr = null;

                // The business layer reports its own failure reason through strErr, and that
                // reason becomes the reply text.
                bool isok = this.shopDict.Add(shopInfo, out strErr);
                if (!isok)
                {
                    errorInfo = strErr;
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 更新单条数据
        /// </summary>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            string key = Request.Form["hfKey"];


            #region 取得源数据

            string srcName = null;          //原门店名称

            try
            {
                // The stored record is reloaded by the hidden key, so only the name is overwritten
                // and every other field keeps its stored value.
                shopInfo = shopDict.GetEntity(key);//获取门店修改的对象
            }
            catch (System.Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }
            // The old name is captured before the form value replaces it, because Update receives
            // both the changed entity and the previous name.
            srcName = shopInfo.Shop_Name;//原门店名称
            #endregion

            // 取得新数据
            try
            {
                shopInfo.Shop_Name = StringHelper.HtmlEncode(Request.Form["txtShopName"]);
                if (string.IsNullOrEmpty(shopInfo.Shop_Name))
                {
                    errorInfo = "01|[门店名称]该项不能为空!";
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            // 更新
            try
            {
                string strErr = null;
                bool isok = this.shopDict.Update(shopInfo, srcName, out strErr);
                if (isok)
                {
                    return true;
                }
                else
                {
                    errorInfo = strErr;
                    return false;
                }
            }
            catch (System.Exception ex)
            {
                errorInfo = "执行更新时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
