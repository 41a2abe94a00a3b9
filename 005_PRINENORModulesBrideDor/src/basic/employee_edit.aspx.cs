/*
 * Adds or updates one employee record and also serves the form used to edit it. A request carrying
 * an `act` query value is handled as a save. It reads the posted form fields by control ID, checks
 * them, passes an `EmployeeInfo` to the shared `employee` business object and answers with ok or
 * error text. A request without `act` fills the shop and type lists. If an `employeecode` is
 * given, it loads that record into the controls and puts its key in `hfKey`, which `Update` reads
 * back on the next save.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using System.Data;

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class employee_edit : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
	{
        /// <summary>
        /// Set to 1 in `Page_Load` when an employee code arrives on the query string, which
        /// switches the page into edit mode.
        /// </summary>
        public int flag = 0;
        /// <summary>
        /// Working record: reassigned by the edit-mode load, by `Add` (new instance) and by
        /// `Update` (the stored entity), so it holds whichever record the current request touched.
        /// </summary>
        public EmployeeInfo employeeInfo = new EmployeeInfo();
        PRINENOR.Modules.BrideDor.Core.Business.Basic.Employee employee = new Core.Business.Basic.Employee();
        String employeeCode;
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //判断Action参数，实现编辑更新数据
            string act = Request.QueryString["act"];
            // A save request returns before any control is bound. In that case the form values
            // come from `Request.Form`, not from page controls.
            if (!string.IsNullOrEmpty(act))
            {
                // Lower-casing lets `act=ADD` or `act=Update` match the cases below.
                act = act.ToLower();
                bool Result = false;
                string ErrMsg = null;
                switch (act)
                {
                    case "add":
                        Result = Add(out ErrMsg);
                        break;
                    case "update":
                        Result = Update(out ErrMsg);
                        break;
                    default: break;
                }
                if (Result)
                {
                    ResponseOk();
                    return;
                }
                // An unknown act leaves `Result` false and `ErrMsg` null, so the message is
                // replaced here. A known act that failed keeps the message set by `Add` or
                // `Update`.
                if (act != "add" && act != "update")
                {
                    ErrMsg = "未知的参数值：act=" + act;
                }
                ResponseError(ErrMsg);
                return;
            }

            employeeCode = context.GetStringFromQueryString("employeecode"); 
            if (!string.IsNullOrEmpty(employeeCode))
            {  //表示EDIT
                flag = 1;
            }

            //绑定门店及员工类型下拉列表选项
            if (!Page.IsPostBack)
            {
                ShopDict shopdict = new ShopDict();
                DataTable dt = shopdict.GetDataList("", "Shop_Code ASC");

                this.ddlShops.DataSource = dt;
                this.ddlShops.DataTextField = "Shop_Name";
                this.ddlShops.DataValueField = "Shop_Code";
                this.ddlShops.DataBind();

                // Preselects the current user's shop. If no item has that value, `FindByValue`
                // returns null, the `Selected` assignment throws, and the empty catch leaves
                // nothing selected.
                try
                {
                    this.ddlShops.ClearSelection();
                    this.ddlShops.Items.FindByValue(this.ShopCode).Selected = true;
                }
                catch
                {

                }
                LoadEmpoyeeTypeItems();

                //判断是否为编辑页面
                if (flag == 1)
                {
                    // An entity with an empty code means the record is missing or deleted.
                    // `Response.End` stops the page so the controls below are never filled.
                    employeeInfo = employee.GetEntity(this.employeeCode);
                    if (string.IsNullOrEmpty(employeeInfo.Employee_Code))
                    {//主键为空表示该记录不存在或已删除
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }
                    // Values are stored HTML-encoded by `Add` and `Update`, so they are decoded
                    // before being shown for editing.
                    this.txtEmployeeName.Text = StringHelper.HtmlDecode(employeeInfo.Employee_Name);
                    this.txtInputCode.Text = StringHelper.HtmlDecode(employeeInfo.Input_Code);
                    try
                    {
                        this.ddlShops.ClearSelection();
                        this.ddlShops.Items.FindByValue(employeeInfo.Shop_Code).Selected = true;
                    }
                    catch { }
                    try
                    {
                        this.ddlEmployeeType.ClearSelection();
                        this.ddlEmployeeType.Items.FindByValue(employeeInfo.Employee_Type).Selected = true;
                    }
                    catch { }

                    // The key round-trips through this hidden field. `Update` reads it from the
                    // posted form as `hfKey`.
                    this.hfKey.Value = employeeInfo.Employee_Code.ToString();
                }
            }
        }

        /// <summary>
        /// Each item's value is the numeric enum value as a string and its text comes from the
        /// converter. No blank "all" item is added here, so a type is always selected.
        /// </summary>
        public void LoadEmpoyeeTypeItems()
        {
            Array enumValueArr = Enum.GetValues(typeof(EmployeeType));
            foreach (Int32 e in enumValueArr)
            {
                ListItem item = new ListItem(EmployeeTypeConverter.Convert_Value_ToText(e.ToString()), e.ToString());
                this.ddlEmployeeType.Items.Add(item);
            }
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns>成功添加返回true，反之false</returns>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;
            // A fresh instance ensures no values from an earlier load carry into the new record.
            employeeInfo = new EmployeeInfo();
            try
            {
                employeeInfo.Shop_Code = Request.Form["ddlShops"];
                employeeInfo.Employee_Name = StringHelper.HtmlEncode(Request.Form["txtEmployeeName"]);
                employeeInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);
                // Upper-casing runs after encoding, so the stored input code is both encoded and
                // upper case.
                employeeInfo.Input_Code = employeeInfo.Input_Code.ToUpper();
                employeeInfo.Employee_Type = Request.Form["ddlEmployeeType"];

                // The shop is checked before the name, so a request missing both reports only the
                // shop error.
                if (string.IsNullOrEmpty(employeeInfo.Shop_Code))
                {
                    errorInfo = "01|[门店]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(employeeInfo.Employee_Name))
                {
                    errorInfo = "01|[姓名]该项不能为空!";
                    return false;
                }
            }
            catch (Exception exp)
            {
                errorInfo = "数据赋值及校验失败：" + exp.Message;
                return false;
            }

            try
            {
                // Fields the form does not collect are given empty or default values. A new
                // employee always starts as employed (OnTheJob) and visible.
                employeeInfo.Sex = "";
                employeeInfo.BirthDate = DateHelper.NULL_DATE;
                employeeInfo.IDCardNo = "";
                employeeInfo.MobileNo = "";
                employeeInfo.Contact_Address = "";
                employeeInfo.Dept_Code = "";
                // `ToString("d")` stores the enum's numeric value as text, matching the values
                // used by the list page's status filter.
                employeeInfo.Status = EmployeeStatus.OnTheJob.ToString("d");
                employeeInfo.Create_Date = DateTime.Now;
                employeeInfo.Operator_Code = this.EmployeeID;
                employeeInfo.Operator_Name = this.EmployeeName;
                employeeInfo.Is_SysDefine = "0";
                employeeInfo.Is_Show = "1";
               
                string ErrMsg = null;
                // This local `flag` hides the page field of the same name, and the field is
                // unchanged.
                bool flag = employee.Add(employeeInfo, out ErrMsg);
                if (flag)
                    return true;

                errorInfo = ErrMsg;
                return false;
            }
            catch (Exception exp)
            {
                errorInfo = "执行添加时发生异常：" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <returns>成功更新返回true，反之false</returns>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            String key = Request.Form["hfKey"]; //备用主键
            try
            {
                // Starting from the stored entity keeps every field the form does not post (sex,
                // status, creation data and so on) at its saved value.
                employeeInfo = employee.GetEntity(key);
            }
            catch (Exception exp)
            {
                errorInfo = "获取源数据失败：" + exp.Message;
                return false;
            }

            try
            {
                employeeInfo.Shop_Code = Request.Form["ddlShops"];
                employeeInfo.Employee_Name = StringHelper.HtmlEncode(Request.Form["txtEmployeeName"]);
                employeeInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);
                employeeInfo.Input_Code = employeeInfo.Input_Code.ToUpper();
                employeeInfo.Employee_Type = Request.Form["ddlEmployeeType"];
                // On update only the name is checked for emptiness.
                if (string.IsNullOrEmpty(employeeInfo.Employee_Name))
                {
                    errorInfo = "01|[姓名]该项不能为空!";
                    return false;
                }
            }
            catch (Exception exp)
            {
                errorInfo = "数据赋值及校验失败：" + exp.Message;
                return false;
            }

            try
            {
                string ErrMsg = null;
                bool flag = employee.Update(employeeInfo, out ErrMsg);
                if (flag)
                    return true;
                
                errorInfo = ErrMsg;
                return false;
            }
            catch (Exception exp)
            {
                errorInfo = "执行更新时发生异常：" + exp.Message;
                return false;
            }
        }
	}
}
