/*
 * Adds or edits one table record for the current shop. When the query string carries an "act"
 * value, the request is treated as a save: "add" or "update" reads the posted form into tableInfo,
 * checks the required fields and passes the record to the Table business object, then answers
 * through ResponseOk or ResponseError. Without "act", a first load fills the zone list from
 * enabled zones and the type list from the TableType enum. If "tableno" is given, it also loads
 * that record into the controls and keeps its number in hfKey, which Update later reads to find
 * the record to change.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using PRINENOR.Utils;
using PRINENOR.FX.Core;
using PRINENOR.Controls;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class table_edit : BasePage_Edit
    {
        /// <summary>
        /// Set to 1 when a "tableno" query value puts the page in edit mode; it stays 0 for a new
        /// record.
        /// </summary>
        public int flag;
        /// <summary>
        /// Record being shown or saved; Add replaces it with a fresh instance and Update with the
        /// stored record.
        /// </summary>
        public TableInfo tableInfo = new TableInfo();
        /// <summary>
        /// Business object shared by the load, Add and Update paths for GetEntity, Add and Update
        /// calls.
        /// </summary>
        Core.Business.Basic.Table unit = new Core.Business.Basic.Table();
        string tableNo = "";
        //判断当前页面是否接收Post请求
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Any non-empty "act" turns this request into a save that ends with ResponseOk or
            // ResponseError instead of rendering the form.
            if (!string.IsNullOrEmpty(Request.QueryString["act"]))
            {
                string action = Request.QueryString["act"];
                // Lower-casing lets "Add" or "UPDATE" match the case labels.
                action = action.ToLower();

                // An act other than "add" or "update" keeps this false, so the request reaches
                // ResponseError with errorMsg still null.
                bool isSaveSuccess = false;
                string errorMsg = null;

                switch (action)
                {
                    case "add":
                        {
                            isSaveSuccess = Add(out errorMsg);
                            break;
                        }
                    case "update":
                        {
                            isSaveSuccess = Update(out errorMsg);
                            break;
                        }
                }
                if (isSaveSuccess)
                {

                    ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                    {
                        errorMsg = "未知的参数值：act=" + action;
                    }


                    ResponseError(errorMsg);
                }
            }
            else
            {
                // Only read on the display path; the save paths take the key from the posted hfKey
                // instead.
                tableNo = context.GetStringFromQueryString("tableno");
                //编辑
                if (!string.IsNullOrEmpty(tableNo))
                {
                    flag = 1;
                }

                // Lists and fields are filled only on the first load, so a postback keeps what the
                // user selected.
                if (!Page.IsPostBack)
                {
                    //加载区域
                    TableZone bll = new TableZone();
                    // ToString("d") writes the enum's integer, so the filter reads
                    // Status='<number>' and the zones arrive sorted by Zone_Code.
                    DataTable zoneList = bll.GetDataList("Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'", "Zone_Code ASC");

                    ddlTableZone.DataSource = zoneList;
                    ddlTableZone.DataTextField = "Zone_Name";
                    ddlTableZone.DataValueField = "Zone_Code";
                    ddlTableZone.DataBind();

                    // The type list must be filled before the stored Table_Type can be selected
                    // further down.
                    LoadTableTypeItems();

                    if (flag == 1)//编辑
                    {
                        tableInfo = unit.GetEntity(base.ShopCode, tableNo);

                        // An empty Table_No is taken as "not found", and Response.End stops the
                        // page before any control is filled.
                        if (string.IsNullOrEmpty(tableInfo.Table_No))
                        {
                            Response.Write("该记录不存在或已经删除!");
                            Response.End();
                        }

                        // Add and Update store these fields HTML-encoded, so they are decoded here
                        // for display in the text boxes.
                        this.txtTableName.Text = StringHelper.HtmlDecode(tableInfo.Table_Name);
                        this.txtTableNo.Text = StringHelper.HtmlDecode(tableInfo.Table_No);

                        this.txtSeatingQuantity.Text = tableInfo.Seating_Quantity.ToString();

                        // FindByValue returns null when the stored zone is not in the list, for
                        // example a disabled zone; the Selected access then throws and the empty
                        // catch leaves the list unselected instead of failing the page.
                        try
                        {
                            this.ddlTableZone.ClearSelection();
                            this.ddlTableZone.Items.FindByValue(tableInfo.Zone_Code).Selected = true;
                        }
                        catch { }

                        try
                        {
                            this.ddlTableType.ClearSelection();
                            this.ddlTableType.Items.FindByValue(tableInfo.Table_Type).Selected = true;
                        }
                        catch { }

                        // Posts the original number back so Update can find the record even if the
                        // user changes txtTableNo.
                        this.hfKey.Value = tableInfo.Table_No.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// 加载餐台类型
        /// </summary>
        public void LoadTableTypeItems()
        {
            // Each TableType member becomes one item whose value is its integer as a string and
            // whose text comes from TableTypeConverter.
            Array val = System.Enum.GetValues(typeof(TableType));

            foreach (int i in val)
            {

                ListItem li = new ListItem(TableTypeConverter.Convert_Value_ToText(i.ToString()), i.ToString());
                ddlTableType.Items.Add(li);
            }
        }

        /// <summary>
        /// Reads and checks the form first, then adds the server-side fields and calls unit.Add;
        /// any failure returns false with a message in errorInfo.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;
            tableInfo = new TableInfo();

            try
            {
                tableInfo.Zone_Code = Request.Form["ddlTableZone"];
                tableInfo.Table_No = StringHelper.HtmlEncode(Request.Form["txtTableNo"]);
                tableInfo.Table_Name = StringHelper.HtmlEncode(Request.Form["txtTableName"]);
                // int.Parse throws on an empty or non-numeric value such as "abc"; the catch below
                // turns that into the assignment and validation error.
                tableInfo.Seating_Quantity = int.Parse(Request.Form["txtSeatingQuantity"]);
                tableInfo.Table_Type = Request.Form["ddlTableType"];

                // Encoding leaves an empty value empty, so this required-field check still works
                // after HtmlEncode.
                if (string.IsNullOrEmpty(tableInfo.Table_No))
                {
                    errorInfo = "01|[台号]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(tableInfo.Zone_Code))
                {
                    errorInfo = "01|[餐区]该项不能为空!";
                    return false;
                }
            }
            catch (Exception exc)
            {
                errorInfo = "数据赋值及校验失败：" + exc.Message;
                return false;
            }


            try
            {
                // Shop, enabled status and Free business status come from the server, never from
                // the form.
                tableInfo.Shop_Code = base.ShopCode;
                tableInfo.Table_Status = ((int)DictDataStatus.Enabled).ToString("d");
                tableInfo.Table_Biz_Status = ((int)TableBizStatus.Free).ToString("d");

                string innererrorInfo = null;
                // This local flag hides the page field of the same name; the page field is not
                // changed here.
                bool flag = unit.Add(tableInfo, out innererrorInfo);
                if (flag)
                {
                    return true;
                }
                else
                {
                    errorInfo = innererrorInfo;
                    return false;
                }

            }
            catch (Exception exc)
            {
                errorInfo = "执行添加时发生异常：" + exc.Message;
                return false;
            }
        }

        /// <summary>
        /// Loads the stored record by the hfKey value first, so fields the form lacks, such as
        /// Shop_Code and the statuses, keep their stored values before the posted ones overwrite
        /// the rest.
        /// </summary>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            string id = Request.Form["hfKey"];
            try
            {
                tableInfo = unit.GetEntity(base.ShopCode, id);//加载原始信息
            }
            catch (Exception exc)
            {
                errorInfo = "获取源数据失败：" + exc.Message;
                return false;
            }

            try
            {

                tableInfo.Zone_Code = Request.Form["ddlTableZone"];
                tableInfo.Table_No = StringHelper.HtmlEncode(Request.Form["txtTableNo"]);
                tableInfo.Table_Name = StringHelper.HtmlEncode(Request.Form["txtTableName"]);
                tableInfo.Seating_Quantity = int.Parse(Request.Form["txtSeatingQuantity"]);
                tableInfo.Table_Type = Request.Form["ddlTableType"];

                if (string.IsNullOrEmpty(tableInfo.Table_No))
                {
                    errorInfo = "01|[台号]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(tableInfo.Zone_Code))
                {
                    errorInfo = "01|[餐区]该项不能为空!";
                    return false;
                }
            }
            catch (Exception exc)
            {
                errorInfo = "数据赋值及校验失败：" + exc.Message;
                return false;
            }

            try
            {
                string innererrorInfo = null;
                // id is the original number from hfKey, passed apart from tableInfo because
                // Table_No itself may have been edited.
                bool flag = unit.Update(tableInfo, id, out innererrorInfo);
                if (flag)
                {
                    return true;
                }
                else
                {
                    errorInfo = innererrorInfo;
                    return false;
                }

            }
            catch (Exception exc)
            {
                errorInfo = "执行更新时发生异常：" + exc.Message;
                return false;
            }
        }

        #region 自动生成自定义ID部分代码

        /// <summary>
        /// Add and Update read posted values by these control IDs, so renaming a control also
        /// changes the Request.Form key it needs.
        /// </summary>
        protected HtmlForm Form1;
        protected HtmlTableRow trEditResult;
        protected Literal litEditResult;
        protected DropDownList ddlTableZone;
        protected DropDownList ddlTableType;
        protected PRINENOR.Controls.TextBox txtTableNo;
        protected PRINENOR.Controls.TextBox txtSeatingQuantity;
        protected PRINENOR.Controls.TextBox txtTableName;
        protected HiddenField hfKey;
        protected PRINENOR.Controls.Hint Hint1;
        protected PRINENOR.Controls.ValidationSummary ValidationSummary1;

        #endregion
    }
}
