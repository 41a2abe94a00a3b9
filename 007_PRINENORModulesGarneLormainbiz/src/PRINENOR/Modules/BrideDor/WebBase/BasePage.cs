/*
 * Base classes for Web Forms pages in the BrideDor module, building on the shared FX base page.
 * BasePage writes the page path and shop code into client script and loads SystemConfig from the
 * application cache. BasePage_Admin authenticates the user, checks privileges and looks up the
 * employee's shop in "Released" run mode, then runs the base init last so the script shows the
 * resolved shop. The list variants implement ICallbackEventHandler: they register a doCallBack
 * script, split each "act|customArg|pageIndex" argument, and return the `result` field. The paged
 * variants add pager HTML and take page size and page number from the query string.
 */
using System;
using System.Data;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;

namespace PRINENOR.Modules.BrideDor.WebBase
{
    public class BasePage : PRINENOR.FX.WebBase.BasePage
    {
        /// <summary>
        /// Set only in OnInit, from the cache or from SystemConfig.Load, so it is null for any code
        /// that runs before OnInit.
        /// </summary>
        private SystemConfig _SystemConfig;
        protected SystemConfig SystemConfig{get{return this._SystemConfig;}}
        /// <summary>
        /// Default shop code for pages that do not override ShopCode. BasePage_Admin overrides
        /// ShopCode and returns its own field instead.
        /// </summary>
        string shopCode="001";
        protected virtual string ShopCode
        {
            get
            {
                return this.shopCode;
            }
        }
        /// <summary>
        /// ShopName is not virtual, so BasePage_Admin's ShopName hides it rather than overriding
        /// it. Code that holds the page typed as BasePage still reads this "总店" value.
        /// </summary>
        string shopName = "总店";
        protected string ShopName
        {
            get
            {
                return this.shopName;
            }
        }
        /// <summary>
        /// Runs the FX base init first, then emits the client variables, then makes sure
        /// SystemConfig is loaded before any derived page uses it.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            
            // ShopCode is virtual, so a derived page must set its shop before it calls base.OnInit
            // or the script gets the default. Example: path "/modules/a/list.aspx" and shop "001"
            // give "var pageName='/modules/a/list.aspx';var global_shop_code='001';".
            string jsBlock = "var pageName='" + this.Request.CurrentExecutionFilePath + "';" + "var global_shop_code='" + this.ShopCode + "';";
            // A new Guid is used as the key on every call, so this block is never dropped as a
            // duplicate of an earlier registration under the same type.
            this.Page.ClientScript.RegisterStartupScript(
                this.GetType(), Guid.NewGuid().ToString(), jsBlock, true);

            
            // The ASP.NET application cache is shared by all requests, so one loaded SystemConfig
            // serves every page until the entry expires.
            this._SystemConfig = (SystemConfig)this.Cache["SYSTEM_BIZCONFIG"];
            if (this._SystemConfig == null)
            {
                // On a cache miss the config is loaded and inserted with a 20-minute sliding
                // expiration. Each read within 20 minutes keeps the entry alive. Insert replaces
                // any entry that a concurrent request stored first.
                SystemConfig.Load(out this._SystemConfig);
                this.Cache.Insert("SYSTEM_BIZCONFIG", this._SystemConfig, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(20));
            }
        }

        /// <summary>
        /// 构造服务器执行业务操作的返回结果
        /// </summary>
        /// <param name="resultDesc">结果描述</param>
        /// <param name="result">是否成功执行</param>
        /// <returns>1|OK 或 0|FAILED</returns>
        protected string CreateServerActResult(string resultDesc, bool result)
        {
            // Example: ("saved", true) gives "1|saved" and ("saved", false) gives "0|saved". The
            // client tells the outcome from the text before the first '|'.
            return result ? ("1|" + resultDesc) : ("0|" + resultDesc);
        }
        protected string CreateServerActResult(string resultDesc, bool result,string customArg)
        {
            // customArg is appended only on success. ("saved", true, "42") gives "1|saved|42",
            // while ("saved", false, "42") gives "0|saved" and drops the argument.
            return result ? ("1|" + resultDesc+"|"+customArg) : ("0|" + resultDesc);
        }
        /// <summary>
        /// 输出软件级别功能限制提示页面
        /// </summary>
        protected void ShowSoftFunctionLimitNote(string softLevelName)
        {
            // Writes straight into the current response, so where the red box appears in the
            // output depends on when in the page lifecycle this is called.
            HttpContext.Current.Response.Write("<div style=\"color:red;font-size:14px;font-weight:bold;border:solid 1px red;padding:3px\">"+this.GetSoftFunctionLimitNoteMsg(softLevelName) + "</div>");
        }
        protected string GetSoftFunctionLimitNoteMsg(string softLevelName)
        {
            return "提示：" + softLevelName + "不支持该功能，请升级到更高级别的版本！";
        }

    }

    /// <summary>
    /// Identity-aware base for back-office pages. When RunMode.CurrentRunMode is "Released" it
    /// enforces login, checks privilege and loads the employee; in any other run mode the
    /// hard-coded administrator defaults below stay in effect.
    /// </summary>
    public class BasePage_Admin : BasePage
    {
        /// <summary>
        /// Defaults used outside Released mode. In Released mode userID, employeeID and
        /// userRoleString are passed by ref to Authenticate, which fills them.
        /// </summary>
        string userID = "administrator";
        string userRoleString = "";
        string employeeID = "0000";
        string employeeName = "系统管理员";
        /// <summary>
        /// This is a separate field from BasePage's private shopCode. The ShopCode override returns
        /// this one, which OnInit replaces with the employee's shop.
        /// </summary>
        string shopCode = "001";
        string shopName = "总店";
        private bool isAdministrator;
        protected bool IsAdministrator { get { return this.isAdministrator; } }
        private bool canAccessThisPage;
        protected bool CanAccessThisPage { get { return this.canAccessThisPage; } }
        private bool isCommonPage;
        protected bool IsCommonPage { get { return this.isCommonPage; } }

        protected string UserID { get { return this.userID; } }
        protected string EmployeeID { get { return this.employeeID; } }
        protected string EmployeeName { get { return this.employeeName; } }
        protected override string ShopCode { get { return this.shopCode; } }
        protected string ShopName { get { return this.shopName; } }

        /// <summary>
        /// The order matters here. Authentication, the privilege check and the employee lookup all
        /// run before base.OnInit, so the global_shop_code script written by BasePage uses the
        /// employee's shop.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            if (PRINENOR.Modules.BrideDor.Core.SystemInfo.RunMode.CurrentRunMode == "Released")
            {
                // A failed authentication redirects to the mobile login page. Response.Redirect
                // with one argument ends the response, so the checks below do not run for an
                // unauthenticated request.
                if (!Evvilio.CN.SysMembership.API.Passport.Authenticate(ref userID, ref employeeID, ref userRoleString))
                {
                    Response.Redirect(this.ApplicationPath + "/modules/cytmobile/login.aspx");
                }

                // HasAccessPrivilege fills isAdministrator and isCommonPage through ref arguments.
                // On denial the plain-text message is written and Response.End stops the request.
                if (!Evvilio.CN.SysMembership.API.Privilege.HasAccessPrivilege(Evvilio.CN.SysMembership.API.Passport.AuthType.ExtendedView,
                    this.userID, ref this.isAdministrator, ref this.isCommonPage))
                {
                    Response.Write("您没有访问该页面的权限！");
                    Response.End();
                }
            }

            // Set to true without a condition, because every failing check above has already ended
            // the response by the time this line runs.
            this.canAccessThisPage = true;

            if (PRINENOR.Modules.BrideDor.Core.SystemInfo.RunMode.CurrentRunMode == "Released")
            {
                Employee employee = new Employee();
                // employeeID here is the value Authenticate returned, not the "0000" default.
                PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo employeeInfo = employee.GetEntity(employeeID);
                // An account with no employee record, or with an empty Employee_Code, gets a
                // plain-text refusal, and the request is ended before the employee fields are
                // read.
                if (employeeInfo == null || string.IsNullOrEmpty(employeeInfo.Employee_Code))
                {
                    this.Response.Write("该账户无对应的员工编号，不允许登录系统！");
                    this.Response.End();
                }
                employeeName = employeeInfo.Employee_Name;
                this.shopCode = employeeInfo.Shop_Code;
                ShopDict dict = new ShopDict();
                // The shop name is resolved from ShopDict using the employee's Shop_Code, so both
                // the shop code and its name follow the logged-in employee.
                shopName = dict.GetEntity(shopCode).Shop_Name;
            }

            // Runs last so that BasePage.OnInit sees the overridden ShopCode already set to the
            // employee's shop.
            base.OnInit(e);
        }
    }
    /// <summary>
    /// 应用于典型的 编辑页面
    /// </summary>
    public class BasePage_Edit : BasePage_Admin
    {
        /// <summary>
        /// 获取 执行成功 时的提示信息
        /// </summary>
        protected string GetSudMsg(int flag, string objName)
        {
            string msg = "";
            return msg;
        }
        /// <summary>
        /// 获取 执行成功 时的提示信息
        /// </summary>
        /// <param name="flag">该变量 决定 显示是插入记录还是对记录更新</param>
        protected string GetSudMsg(int flag, string objName, string manageText, string manageURL)
        {
            string msg = "";
            return msg;
        }
        /// <summary>
        /// 获取 执行不成功 时的 错误信息
        /// </summary>
        protected string GetErrorMsg(int flag, string objName)
        {
            string msg = "";
            return msg;
        }

        /// <summary>
        /// Writes a bare "ok" for AJAX callers that read plain text. Response.End stops the rest of
        /// page processing, so no statement after a call to this runs.
        /// </summary>
        protected void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        /// <summary>
        /// errorInfo is written as given, with no prefix, so the client receives exactly this text.
        /// </summary>
        protected void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }
        protected void ResponseError()
        {
            Response.Write("error");
            Response.End();
        }
    }
    /// <summary>
    /// 应用于典型的 数据列表页面
    /// </summary>
    public class BasePage_EditList_NoFresh : BasePage_Admin, System.Web.UI.ICallbackEventHandler
    {
        /// <summary>
        /// Kept in ViewState so it lasts across postbacks. The getter unboxes directly, so reading
        /// it before it has been set throws; OnInit sets it to 0 for this reason.
        /// </summary>
        public int RdCnt
        {
            get { return (int)this.ViewState["RdCnt"]; }
            set { this.ViewState["RdCnt"] = value; }
        }
        /// <summary>
        /// Row count from the last BindData call. It is a plain field, so it is not carried across
        /// requests.
        /// </summary>
        public int chkNum;
        public string SqlCondition
        {
            // Calls ToString on the ViewState entry, so reading it before OnInit assigns it
            // throws.
            get { return this.ViewState["SqlCondition"].ToString(); }
            set { this.ViewState["SqlCondition"] = value; }
        }
        public bool IfSearch
        {
            get { return (bool)this.ViewState["IfSearch"]; }
            set { this.ViewState["IfSearch"] = value; }
        }
        public string OrderBy
        {
            get { return this.ViewState["OrderBy"].ToString(); }
            set { this.ViewState["OrderBy"] = value; }
        }

        /// <summary>
        /// Public so page markup can bind it as the placeholder text for a keyword box.
        /// </summary>
        public string keywords_ToolTip = "在此输入关键词";

        public string act;
        /// <summary>
        /// Returned to the client as-is by GetCallbackResult, so Act overrides put their reply text
        /// here.
        /// </summary>
        public string result;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            
            // Starting state for list pages: IfSearch is true, the condition is "1>0" (true for
            // every row), there are no records yet, and there is no ordering.
            this.IfSearch = true;
            this.SqlCondition = "1>0";
            this.RdCnt = 0;
            this.OrderBy = "";

            // Builds the script call that posts arg_clientSendToServer to RaiseCallbackEvent and
            // hands the reply to the client function receiveServerResult, which the page markup
            // must define. The final true makes the callback asynchronous.
            String AjaxMethod = Page.ClientScript.GetCallbackEventReference(this, "arg_clientSendToServer", "receiveServerResult", null, true);
            // Wraps the generated call in doCallBack(arg) so client code has one fixed name for
            // sending callbacks.
            String JsForAjax = "function doCallBack(arg_clientSendToServer){" + AjaxMethod + ";};";
            // Registered under this type with the key "", so a second registration with the same
            // type and key is skipped rather than emitted twice.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", JsForAjax, true);
        }

        protected virtual void BindData(DataTable dtbMain)
        {
            // RpMainData must be overridden to return a real Repeater, and dtbMain must be
            // non-null, or this method fails. RdCnt becomes the bound row count, which
            // ShowNoRecordInfo reads.
            int n = dtbMain.Rows.Count;
            this.chkNum = n;
            this.RdCnt = n;
            this.RpMainData.DataSource = dtbMain;
            this.RpMainData.DataBind();
        }

        public virtual string GetCallbackResult()
        {
            // Returns whatever the last Act call stored, or null if nothing set it during this
            // callback.
            return result;
        }
        public virtual void RaiseCallbackEvent(string eventArgument)
        {
            // The argument must not start with '|' and must have at least three '|'-separated
            // parts. Example: "Del|3,5$x|2" gives act "Del", customArg "3,5$x" and page "2", while
            // "PageTo|x" passes this check but fails when part [2] is read.
            if (eventArgument.IndexOf("|") > 0)
            {
                string act_, customArg_, pageIndex_;
                act_ = eventArgument.Split('|')[0];
                customArg_ = eventArgument.Split('|')[1];
                pageIndex_ = eventArgument.Split('|')[2];

                Act(act_, customArg_, pageIndex_);
            }
            else
            {
                // An argument with no '|' after the first character is rejected with an exception,
                // which ASP.NET reports to the client as a callback error.
                throw new Exception("参数错误！");
            }
        }

        /// <summary>
        /// A "PageTo" action returns before customArg is parsed. Every other action needs customArg
        /// in the form "ids$op", because part [1] is read before any check. Example: "3,5$on" gives
        /// ids "3,5", op "on" and id array ["3","5"].
        /// </summary>
        protected virtual void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo")
            {
                return;
            }
            string op = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            // An empty id list writes an "ERROR|" prefixed message and ends the response, so
            // callers see the error text instead of a callback result.
            if (ids.Length == 0)
            {
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }
            string[] strArrIds = ids.Split(',');
            string strPms = String.Empty;
            if (actName == "Del")
            {
                return;
            }
            if (actName == "Enable")
            {
                return;
            }
        }
        public virtual string ShowNoRecordInfo()
        {
            // Output depends on both flags. With RdCnt 0 and IfSearch false it shows "暂无记录"; with
            // RdCnt 0 and IfSearch true, which is the value OnInit sets, it shows the no-match
            // message; with any rows it returns "".
            if (this.RdCnt == 0)
            {
                if (!this.IfSearch)
                    return "<div class='noRecord'>暂无记录.</div>";
                else
                    return "<div class='noRecord'>没有找到符合查询条件的记录.</div>";
            }
            else
                return "";
        }

        protected virtual void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        protected virtual void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        /// <summary>
        /// 必须重写该属性才可以添加甫助功能。如果禁用了分页，应该使用原来的处理方式。
        /// </summary>
        protected virtual Repeater RpMainData { get { return null; } }
    }

    /// <summary>
    /// Paged list base for back-office pages. Unlike the unpaged variant, its OnInit does not seed
    /// the ViewState properties, so a derived page must set RdCnt, SqlCondition, IfSearch and
    /// OrderBy before any of them is read.
    /// </summary>
    public class BasePage_EditList_Pager_NoFresh : BasePage_Admin, System.Web.UI.ICallbackEventHandler
    {
        /// <summary>
        /// Filled from the out parameter of ShowPageNavigation each time BindPager runs.
        /// </summary>
        public int PageCnt;
        public int chkNum;

        /// <summary>
        /// Pager navigation HTML built by AjaxCreator, meant to be output by the page markup.
        /// </summary>
        public string pageInfo;
        public int currPage;
        /// <summary>
        /// Default of 50 rows per page, replaced in OnInit when the query string has a "pagesize"
        /// value.
        /// </summary>
        private int _PageSize = 50;

        public int RdCnt
        {
            get { return (int)this.ViewState["RdCnt"]; }
            set { this.ViewState["RdCnt"] = value; }
        }
        public string SqlCondition
        {
            get { return this.ViewState["SqlCondition"].ToString(); }
            set { this.ViewState["SqlCondition"] = value; }
        }
        public bool IfSearch
        {
            get { return (bool)this.ViewState["IfSearch"]; }
            set { this.ViewState["IfSearch"] = value; }
        }
        public string OrderBy
        {
            get { return this.ViewState["OrderBy"].ToString(); }
            set { this.ViewState["OrderBy"] = value; }
        }


        public string keywords_ToolTip = "在此输入关键词";
        public string dayAccountID_ToolTip = "结账ID";


        public string act;
        public string result;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            String AjaxMethod = Page.ClientScript.GetCallbackEventReference(this, "arg_clientSendToServer", "receiveServerResult", null, true);
            String JsForAjax = "function doCallBack(arg_clientSendToServer){" + AjaxMethod + ";};";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", JsForAjax, true);

            // -1 is treated as "no pagesize in the query string", so any other value, including 0,
            // replaces the default.
            int pagesize = this.context.GetIntFromQueryString("pagesize");
            if (pagesize != -1)
                this._PageSize = pagesize;
        }

        /// <summary>
        /// 将当前页码保存至页面自定义的 HiddenField 控件。
        /// </summary>
        protected virtual void SaveCurrentPageIndex(HiddenField hfCurrPage)
        {
            // A missing "page" value (-1) falls back to page 1. The value goes into the hidden
            // field so client script can read the current page.
            int currPage = this.context.GetIntFromQueryString("page");
            if (currPage == -1) currPage = 1;   //当为获取到页面参数时，显示第一页。

            hfCurrPage.Value = currPage.ToString();
        }

        /// <summary>
        /// The pager is built only when the table has rows. On an empty page, pageInfo and PageCnt
        /// keep their earlier values, which are null and 0 unless something set them.
        /// </summary>
        protected virtual void BindDataAndPager(int currPage, DataTable dtbMain)
        {
            this.currPage = currPage;
            this.BindData(currPage, dtbMain);
            if (dtbMain != null && dtbMain.Rows.Count > 0)
                this.BindPager(currPage);
        }

        protected virtual void BindDataAndPager(int currPage, DataTable dtbMain, PRINENOR.Controls.Pager.Stlye pagerStyle)
        {
            this.currPage = currPage;
            this.BindData(currPage, dtbMain);
            if (dtbMain != null && dtbMain.Rows.Count > 0)
                this.BindPager(currPage, pagerStyle);
        }

        /// <summary>
        /// Unlike the unpaged BindData, this does not set RdCnt. chkNum counts only the rows on
        /// this page, while RdCnt must hold the total the derived page set, because BindPager
        /// passes it as the record count.
        /// </summary>
        protected virtual void BindData(int currPage, DataTable dtbMain)
        {
            this.currPage = currPage;
            int n = dtbMain.Rows.Count;
            this.chkNum = n;
            this.RpMainData.DataSource = dtbMain;
            this.RpMainData.DataBind();
        }

        protected virtual void BindPager(int currPage)
        {
            int pageCnt;
            PRINENOR.Controls.Pager.AjaxCreator pc = new PRINENOR.Controls.Pager.AjaxCreator();
            // Passes the current page, the total RdCnt and PageSize to the navigation builder and
            // takes the page count back through pageCnt.
            this.pageInfo = pc.ShowPageNavigation(currPage, this.RdCnt, this.PageSize, 5, String.Empty, out pageCnt);//String.Empty为动态页加的参数，此处为默认的无参数页
            this.PageCnt = pageCnt;
        }

        protected virtual void BindPager(int currPage, PRINENOR.Controls.Pager.Stlye pagerStyle)
        {
            int pageCnt;
            // Same as the overload above, except the builder is created with the given pager
            // style.
            PRINENOR.Controls.Pager.AjaxCreator pc = new PRINENOR.Controls.Pager.AjaxCreator(pagerStyle);
            this.pageInfo = pc.ShowPageNavigation(currPage, this.RdCnt, this.PageSize, 5, String.Empty, out pageCnt);//String.Empty为动态页加的参数，此处为默认的无参数页
            this.PageCnt = pageCnt;
        }

        public virtual string GetCallbackResult()
        {
            return result;
        }
        public virtual void RaiseCallbackEvent(string eventArgument)
        {
            if (eventArgument.IndexOf("|") > 0)
            {
                string act_, customArg_, pageIndex_;
                act_ = eventArgument.Split('|')[0];
                customArg_ = eventArgument.Split('|')[1];
                pageIndex_ = eventArgument.Split('|')[2];

                Act(act_, customArg_, pageIndex_);
            }
            else
            {
                throw new Exception("参数错误！");
            }
        }

        protected virtual void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo")
            {
                return;
            }
            string op = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }
            string[] strArrIds = ids.Split(',');
            string strPms = String.Empty;
            if (actName == "Del")
            {
                return;
            }
            if (actName == "Enable")
            {
                return;
            }
        }
        public virtual string ShowNoRecordInfo()
        {
            if (this.RdCnt == 0)
            {
                if (!this.IfSearch)
                    return "<div class='noRecord'>暂无记录.</div>";
                else
                    return "<div class='noRecord'>没有找到符合查询条件的记录.</div>";
            }
            else
                return "";
        }

        /// <summary>
        /// The bill type is checked before the status, so a CXBill row gets "cx_bill" even when it
        /// is also canceled. Values are compared as strings against each enum member's integer
        /// value formatted as a number.
        /// </summary>
        protected virtual string ShowBillStyle(string billStatus, string billType)
        {
            if (billType == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillType.CXBill).ToString("d"))
            {
                return "class=\"cx_bill\"";
            }
            else if (billStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillStatus.Canceled).ToString("d"))
            {
                return "class=\"bcx_bill\"";
            }
            return "";
        }

        /// <summary>
        /// Returns no icon for a CXBill or a canceled bill. Otherwise it returns an undo link that
        /// calls the client function scx(key, bizNo), which the page must define.
        /// </summary>
        protected string ShowCXIcon(string key, string bizNo, string billStatus, string billType)
        {
            if (billType == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillType.CXBill).ToString("d") ||
                billStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillStatus.Canceled).ToString("d"))
                return "";
            else
             return "<a href=\"#\" onclick=\"javascript:scx('" + key + "','" + bizNo + "');\"><img src=\"/app_themes/icons/undo.png\" alt=\"撤单\"/></a>";
        }

        protected string ShowPrintBillIcon(string billType, string bizNo)
        {
            // The link calls the client function printBill(billType, bizNo), which the page script
            // must supply.
            return "<a href=\"#\" onclick=\"javascript:printBill('" + billType + "','" + bizNo + "');\"><img src=\"/app_themes/icons/print.png\" alt=\"打票\"/></a>";
        }

        protected virtual void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        protected virtual void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        /// <summary>
        /// Virtual, so a derived page can fix its own page size regardless of the query-string
        /// value stored in _PageSize.
        /// </summary>
        protected virtual int PageSize
        {
            get { return this._PageSize; }
            set { this._PageSize = value; }
        }

        /// <summary>
        /// 必须重写该属性才可以添加甫助功能。如果禁用了分页，应该使用原来的处理方式。
        /// </summary>
        protected virtual Repeater RpMainData { get { return null; } }
    }

    /// <summary>
    /// 应用于典型的 编辑页面
    /// </summary>
    public class BasePage_Edit_Customer : BasePage
    {
        /// <summary>
        /// 获取 执行成功 时的提示信息
        /// </summary>
        protected string GetSudMsg(int flag, string objName)
        {
            string msg = "";
            return msg;
        }
        /// <summary>
        /// 获取 执行成功 时的提示信息
        /// </summary>
        /// <param name="flag">该变量 决定 显示是插入记录还是对记录更新</param>
        protected string GetSudMsg(int flag, string objName, string manageText, string manageURL)
        {
            string msg = "";
            return msg;
        }
        /// <summary>
        /// 获取 执行不成功 时的 错误信息
        /// </summary>
        protected string GetErrorMsg(int flag, string objName)
        {
            string msg = "";
            return msg;
        }

        /// <summary>
        /// Writes "ok" and ends the response, so nothing after the call runs.
        /// </summary>
        protected void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        protected void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }
        protected void ResponseError()
        {
            Response.Write("error");
            Response.End();
        }
    }
    /// <summary>
    /// 应用于典型的 数据列表页面
    /// </summary>
    public class BasePage_EditList_NoFresh_Customer : BasePage, System.Web.UI.ICallbackEventHandler
    {
        public int RdCnt
        {
            get { return (int)this.ViewState["RdCnt"]; }
            set { this.ViewState["RdCnt"] = value; }
        }
        public int chkNum;
        public string SqlCondition
        {
            get { return this.ViewState["SqlCondition"].ToString(); }
            set { this.ViewState["SqlCondition"] = value; }
        }
        public bool IfSearch
        {
            get { return (bool)this.ViewState["IfSearch"]; }
            set { this.ViewState["IfSearch"] = value; }
        }
        public string OrderBy
        {
            get { return this.ViewState["OrderBy"].ToString(); }
            set { this.ViewState["OrderBy"] = value; }
        }

        public string keywords_ToolTip = "在此输入关键词";

        public string act;
        public string result;

        /// <summary>
        /// This class derives from BasePage directly, so no login, privilege or employee lookup
        /// happens; ShopCode stays "001" in the emitted script.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Seeds the same ViewState defaults as the back-office list page, so RdCnt,
            // SqlCondition, IfSearch and OrderBy can be read right after init.
            this.IfSearch = true;
            this.SqlCondition = "1>0";
            this.RdCnt = 0;
            this.OrderBy = "";

            String AjaxMethod = Page.ClientScript.GetCallbackEventReference(this, "arg_clientSendToServer", "receiveServerResult", null, true);
            String JsForAjax = "function doCallBack(arg_clientSendToServer){" + AjaxMethod + ";};";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", JsForAjax, true);
        }

        /// <summary>
        /// RpMainData must be overridden to return a real Repeater, or binding fails on null. RdCnt
        /// is set to the bound row count.
        /// </summary>
        protected virtual void BindData(DataTable dtbMain)
        {
            int n = dtbMain.Rows.Count;
            this.chkNum = n;
            this.RdCnt = n;
            this.RpMainData.DataSource = dtbMain;
            this.RpMainData.DataBind();
        }

        public virtual string GetCallbackResult()
        {
            return result;
        }
        public virtual void RaiseCallbackEvent(string eventArgument)
        {
            // Expects "act|customArg|pageIndex" with at least three parts, or reading part [2]
            // throws.
            if (eventArgument.IndexOf("|") > 0)
            {
                string act_, customArg_, pageIndex_;
                act_ = eventArgument.Split('|')[0];
                customArg_ = eventArgument.Split('|')[1];
                pageIndex_ = eventArgument.Split('|')[2];

                Act(act_, customArg_, pageIndex_);
            }
            else
            {
                throw new Exception("参数错误！");
            }
        }

        /// <summary>
        /// "PageTo" returns early. Other actions need customArg in the form "ids$op", and an empty
        /// ids part writes an "ERROR|" message and ends the response.
        /// </summary>
        protected virtual void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo")
            {
                return;
            }
            string op = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }
            string[] strArrIds = ids.Split(',');
            string strPms = String.Empty;
            if (actName == "Del")
            {
                return;
            }
            if (actName == "Enable")
            {
                return;
            }
        }
        public virtual string ShowNoRecordInfo()
        {
            if (this.RdCnt == 0)
            {
                if (!this.IfSearch)
                    return "<div class='noRecord'>暂无记录.</div>";
                else
                    return "<div class='noRecord'>没有找到符合查询条件的记录.</div>";
            }
            else
                return "";
        }

        protected virtual void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        protected virtual void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        /// <summary>
        /// 必须重写该属性才可以添加甫助功能。如果禁用了分页，应该使用原来的处理方式。
        /// </summary>
        protected virtual Repeater RpMainData { get { return null; } }
    }

    /// <summary>
    /// Paged list base for customer-facing pages. It derives from BasePage directly, so it skips
    /// authentication. Like the back-office paged variant, it leaves the ViewState properties unset
    /// until a derived page assigns them.
    /// </summary>
    public class BasePage_EditList_Pager_NoFresh_Customer : BasePage, System.Web.UI.ICallbackEventHandler
    {
        public int PageCnt;
        public int chkNum;

        public string pageInfo;
        public int currPage;
        private int _PageSize = 50;

        public int RdCnt
        {
            get { return (int)this.ViewState["RdCnt"]; }
            set { this.ViewState["RdCnt"] = value; }
        }
        public string SqlCondition
        {
            get { return this.ViewState["SqlCondition"].ToString(); }
            set { this.ViewState["SqlCondition"] = value; }
        }
        public bool IfSearch
        {
            get { return (bool)this.ViewState["IfSearch"]; }
            set { this.ViewState["IfSearch"] = value; }
        }
        public string OrderBy
        {
            get { return this.ViewState["OrderBy"].ToString(); }
            set { this.ViewState["OrderBy"] = value; }
        }


        public string keywords_ToolTip = "在此输入关键词";
        public string dayAccountID_ToolTip = "结账ID";


        public string act;
        public string result;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            String AjaxMethod = Page.ClientScript.GetCallbackEventReference(this, "arg_clientSendToServer", "receiveServerResult", null, true);
            String JsForAjax = "function doCallBack(arg_clientSendToServer){" + AjaxMethod + ";};";
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", JsForAjax, true);

            // -1 means no "pagesize" value was given; any other value replaces the default of 50.
            int pagesize = this.context.GetIntFromQueryString("pagesize");
            if (pagesize != -1)
                this._PageSize = pagesize;
        }

        /// <summary>
        /// 将当前页码保存至页面自定义的 HiddenField 控件。
        /// </summary>
        protected virtual void SaveCurrentPageIndex(HiddenField hfCurrPage)
        {
            // A missing "page" value (-1) falls back to page 1 before it is written to the hidden
            // field.
            int currPage = this.context.GetIntFromQueryString("page");
            if (currPage == -1) currPage = 1;   //当为获取到页面参数时，显示第一页。

            hfCurrPage.Value = currPage.ToString();
        }

        /// <summary>
        /// Pager HTML is produced only when the table has at least one row.
        /// </summary>
        protected virtual void BindDataAndPager(int currPage, DataTable dtbMain)
        {
            this.currPage = currPage;
            this.BindData(currPage, dtbMain);
            if (dtbMain != null && dtbMain.Rows.Count > 0)
                this.BindPager(currPage);
        }

        protected virtual void BindDataAndPager(int currPage, DataTable dtbMain, PRINENOR.Controls.Pager.Stlye pagerStyle)
        {
            this.currPage = currPage;
            this.BindData(currPage, dtbMain);
            if (dtbMain != null && dtbMain.Rows.Count > 0)
                this.BindPager(currPage, pagerStyle);
        }

        /// <summary>
        /// Does not touch RdCnt, which must already hold the total record count that BindPager
        /// passes to the navigation builder.
        /// </summary>
        protected virtual void BindData(int currPage, DataTable dtbMain)
        {
            this.currPage = currPage;
            int n = dtbMain.Rows.Count;
            this.chkNum = n;
            this.RpMainData.DataSource = dtbMain;
            this.RpMainData.DataBind();
        }

        protected virtual void BindPager(int currPage)
        {
            int pageCnt;
            PRINENOR.Controls.Pager.AjaxCreator pc = new PRINENOR.Controls.Pager.AjaxCreator();
            this.pageInfo = pc.ShowPageNavigation(currPage, this.RdCnt, this.PageSize, 5, String.Empty, out pageCnt);//String.Empty为动态页加的参数，此处为默认的无参数页
            this.PageCnt = pageCnt;
        }

        protected virtual void BindPager(int currPage, PRINENOR.Controls.Pager.Stlye pagerStyle)
        {
            int pageCnt;
            PRINENOR.Controls.Pager.AjaxCreator pc = new PRINENOR.Controls.Pager.AjaxCreator(pagerStyle);
            this.pageInfo = pc.ShowPageNavigation(currPage, this.RdCnt, this.PageSize, 5, String.Empty, out pageCnt);//String.Empty为动态页加的参数，此处为默认的无参数页
            this.PageCnt = pageCnt;
        }

        public virtual string GetCallbackResult()
        {
            return result;
        }
        public virtual void RaiseCallbackEvent(string eventArgument)
        {
            if (eventArgument.IndexOf("|") > 0)
            {
                string act_, customArg_, pageIndex_;
                act_ = eventArgument.Split('|')[0];
                customArg_ = eventArgument.Split('|')[1];
                pageIndex_ = eventArgument.Split('|')[2];

                Act(act_, customArg_, pageIndex_);
            }
            else
            {
                throw new Exception("参数错误！");
            }
        }

        protected virtual void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo")
            {
                return;
            }
            string op = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];
            if (ids.Length == 0)
            {
                this.Response.Write("ERROR|参数[ids]的长度为0!");
                this.Response.End();
            }
            string[] strArrIds = ids.Split(',');
            string strPms = String.Empty;
            if (actName == "Del")
            {
                return;
            }
            if (actName == "Enable")
            {
                return;
            }
        }
        public virtual string ShowNoRecordInfo()
        {
            if (this.RdCnt == 0)
            {
                if (!this.IfSearch)
                    return "<div class='noRecord'>暂无记录.</div>";
                else
                    return "<div class='noRecord'>没有找到符合查询条件的记录.</div>";
            }
            else
                return "";
        }

        /// <summary>
        /// CXBill type wins over Canceled status, and both are compared as the enum member's
        /// integer value written as a string.
        /// </summary>
        protected virtual string ShowBillStyle(string billStatus, string billType)
        {
            if (billType == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillType.CXBill).ToString("d"))
            {
                return "class=\"cx_bill\"";
            }
            else if (billStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillStatus.Canceled).ToString("d"))
            {
                return "class=\"bcx_bill\"";
            }
            return "";
        }

        /// <summary>
        /// An undo link is returned only for bills that are neither CXBill nor canceled; it calls
        /// the client function scx(key, bizNo).
        /// </summary>
        protected string ShowCXIcon(string key, string bizNo, string billStatus, string billType)
        {
            if (billType == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillType.CXBill).ToString("d") ||
                billStatus == ((int)PRINENOR.Modules.BrideDor.Core.Enums.BillStatus.Canceled).ToString("d"))
                return "";
            else
                return "<a href=\"#\" onclick=\"javascript:scx('" + key + "','" + bizNo + "');\"><img src=\"/app_themes/icons/undo.png\" alt=\"撤单\"/></a>";
        }

        protected string ShowPrintBillIcon(string billType, string bizNo)
        {
            return "<a href=\"#\" onclick=\"javascript:printBill('" + billType + "','" + bizNo + "');\"><img src=\"/app_themes/icons/print.png\" alt=\"打票\"/></a>";
        }

        protected virtual void ResponseOk()
        {
            Response.Write("ok");
            Response.End();
        }
        protected virtual void ResponseError(string errorInfo)
        {
            Response.Write(errorInfo);
            Response.End();
        }

        /// <summary>
        /// Virtual so a derived page can fix its page size instead of using the query-string value.
        /// </summary>
        protected virtual int PageSize
        {
            get { return this._PageSize; }
            set { this._PageSize = value; }
        }

        /// <summary>
        /// 必须重写该属性才可以添加甫助功能。如果禁用了分页，应该使用原来的处理方式。
        /// </summary>
        protected virtual Repeater RpMainData { get { return null; } }
    }
}
