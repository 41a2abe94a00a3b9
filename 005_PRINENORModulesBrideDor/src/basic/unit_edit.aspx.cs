/*
 * Adds or edits one unit record, made of a name and an input code, on a page with two roles. If
 * the query string has act=add or act=update, Page_Load runs Add or Update against the posted
 * fields and replies through ResponseOk or ResponseError. Otherwise a rid query value loads that
 * record into the form for editing. Names and input codes are HTML-encoded before storage and
 * decoded for display, and the input code is uppercased on both add and update.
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
    public partial class unit_edit : WebBase.BasePage_Edit
    {
        public int flag = 0;              //0为添加，1为修改
        public UnitDictInfo unitInfo = new UnitDictInfo();
        private int RID = 0;               //对象编号
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::VA.Controls.TextBox txtUnitName;
        protected global::VA.Controls.TextBox txtInputCode;
        protected global::System.Web.UI.WebControls.HiddenField hfKey;
        protected global::VA.Controls.Hint Hint1;
        protected global::VA.Controls.ValidationSummary ValidationSummary1;

        private UnitDict unit = new UnitDict();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //  处理非页面回发的Ajax请求
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();

                bool isok = false;
                // Inside the Ajax branch this local string hides the int field flag and holds the
                // error text.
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
                    if (string.IsNullOrEmpty(flag))
                    {
                        flag = "未知的参数值：act=" + act;
                    }
                    ResponseError(flag);
                }

                return;
            }

            RID = context.GetIntFromQueryString("rid");
            // The code treats -1 as "no rid given", which keeps the page in add mode.
            if (RID != -1)
                flag = 1;

            if (!Page.IsPostBack && flag == 1)
            {
                //获取需修改的对象
                unitInfo = unit.GetEntity(RID);

                // A record whose Unit_Name comes back empty is treated as missing, and
                // Response.End stops the page before the form is filled.
                if (string.IsNullOrEmpty(unitInfo.Unit_Name))
                {
                    Response.Write("该记录不存在或已经删除!");
                    Response.End();
                }
                else
                {
                    this.txtUnitName.Text = StringHelper.HtmlDecode(unitInfo.Unit_Name);
                    this.txtInputCode.Text = StringHelper.HtmlDecode(unitInfo.Input_Code);
                    // Update later reads this numeric key back from Request.Form["hfKey"].
                    this.hfKey.Value = unitInfo.RID.ToString();
                }
            }
        }

        /// <summary>
        /// 添加单条数据
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            // 实体赋值
            unitInfo = new UnitDictInfo();
            try
            {
                unitInfo.Unit_Name = StringHelper.HtmlEncode(Request.Form["txtUnitName"]);
                unitInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);

                // Uppercasing happens after encoding, so "kg" is stored as "KG". Only the name is
                // checked for emptiness, so an empty input code is accepted.
                unitInfo.Input_Code = unitInfo.Input_Code.ToUpper();//统一将输入码格式改为大写

                if (string.IsNullOrEmpty(unitInfo.Unit_Name))
                {
                    errorInfo = "01|[单位名称]该项不能为空!";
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
                string strErr = null;

                // The business layer's failure reason in strErr becomes the reply text.
                bool isok = this.unit.Add(unitInfo, out strErr);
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

            string srcName = string.Empty;

            try
            {
                // int.Parse sits inside the try, so a missing or non-numeric key is reported as a
                // failure to load the source record.
                unitInfo = unit.GetEntity(int.Parse(key));//获取修改的对象
            }
            catch (System.Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }
            // The previous name is captured before the form overwrites it, because Update receives
            // it together with the changed entity.
            srcName = unitInfo.Unit_Name;//原单位名称

            #endregion

            // 取得新数据
            try
            {
                unitInfo.Unit_Name = StringHelper.HtmlEncode(Request.Form["txtUnitName"]);
                unitInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);
                // Same uppercase rule as Add, so edited input codes keep the same form as new
                // ones.
                unitInfo.Input_Code = unitInfo.Input_Code.ToUpper();//统一将输入码格式改为大写

                if (string.IsNullOrEmpty(unitInfo.Unit_Name))
                {
                    errorInfo = "01|[单位名称]该项不能为空!";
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
                bool isok = this.unit.Update(unitInfo, srcName, out strErr);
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
