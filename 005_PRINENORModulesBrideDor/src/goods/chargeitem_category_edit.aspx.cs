/*
 * Handles both adding and editing one charge item category on a single page. When the query string
 * carries act=add or act=update, Page_Load passes the posted form to Add or Update and reports the
 * outcome through ResponseOk or ResponseError. Add and Update validate the fields and call the
 * ChargeItemCategoryDict business object. Without act, the page renders the form: a categoryCode
 * query value switches flag to edit mode. On first load the record's fields are copied into the
 * controls and its code is kept in hfKey for the later update.
 */
using System;
using System.Web.UI.WebControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_category_edit : BasePage_Edit
    {
        public int flag = 0;  //修改标记 0：添加 1：修改
        private string categoryCode; //修改时的标记

        public ChargeItemCategoryDictInfo categoryInfo = new ChargeItemCategoryDictInfo();
        ChargeItemCategoryDict category = new ChargeItemCategoryDict();

        protected void Page_Load(object sender, EventArgs e)
        {
            // The act branch returns in every case, so the form-loading code below runs only when
            // act is absent or empty.
            string act = base.Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                act = act.ToLower();
                bool success = false;
                string errInfo = null;
                switch (act)
                {
                    case "add": success = Add(out errInfo); break;
                    case "update": success = Update(out errInfo); break;
                }
                if (success)
                {
                    ResponseOk(); 
                    return;
                }
                // A failed add or update keeps the handler's message. Any other act value leaves
                // success false and gets the unknown-parameter message instead; for example,
                // act=Delete is reported as act=delete after lowercasing.
                if (act != "add" && act != "update") errInfo = "未知的参数值：act=" + act;
                ResponseError(errInfo); 
                return;
            }

            categoryCode = context.GetStringFromQueryString("categoryCode");
            if (!string.IsNullOrEmpty(categoryCode))
            {
                flag = 1;
            }

            if (!Page.IsPostBack)
            {
                LoadChargeItemTypeItems();  //加载药品性质(收费项目性质)下拉菜单

                if (flag == 1)  //修改
                {
                    this.categoryInfo = category.GetEntity(categoryCode);
                    // A missing record is detected by an empty code on the returned entity, and
                    // Response.End stops the page before the controls are filled.
                    if (string.IsNullOrEmpty(categoryInfo.Category_Code))
                    {
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }

                    // Add and Update store names and codes HTML-encoded, so they are decoded for
                    // display. The code box is disabled because Update never changes the code.
                    this.txtCategoryCode.Text = StringHelper.HtmlDecode(this.categoryInfo.Category_Code);   //加载分类代码
                    this.txtCategoryCode.Enabled = false;

                    this.txtCategoryName.Text = StringHelper.HtmlDecode(this.categoryInfo.Category_Name);   //加载分类名称
                    try
                    {
                        ddlItemType.ClearSelection();
                        // FindByValue returns null when no item matches Item_Type. The resulting
                        // exception is swallowed by the empty catch, leaving the selection
                        // cleared.
                        ddlItemType.Items.FindByValue(categoryInfo.Item_Type).Selected = true;    //加载药品性质(收费项目性质)
                    }
                    catch { }
                    // Update reads the record key from this hidden field, because browsers do not
                    // post the value of a disabled text box.
                    hfKey.Value = categoryInfo.Category_Code.ToString(); //设置key
                }
            }
        }

        /// <summary>
        /// 加载性质(收费项目性质)下拉菜单
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            Array arr = Enum.GetValues(typeof(ChargeItemType));
            foreach (int value in arr)
            {
                if (value != 3)  //为3时是无效
                {
                    ListItem item = new ListItem(ChargeItemTypeConverter.Convert_Value_ToText(value.ToString()),value.ToString());  
                    ddlItemType.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Builds a new entity from the posted fields and rejects an empty code, name or type with
        /// a message prefixed "01|". It then fills the defaults and asks the business object to
        /// insert the record. Each failure, thrown or returned, becomes false plus errorInfo.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            this.categoryInfo = new ChargeItemCategoryDictInfo();
            try
            {
                categoryInfo.Category_Name = StringHelper.HtmlEncode(Request.Form["txtCategoryName"]); 
                categoryInfo.Category_Code = StringHelper.HtmlEncode(Request.Form["txtCategoryCode"]); 
                categoryInfo.Item_Type = Request.Form["ddlItemType"];  

                //验证
                if (string.IsNullOrEmpty(categoryInfo.Category_Code))
                {
                    errorInfo = "01|[分类代码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(categoryInfo.Category_Name))
                {
                    errorInfo = "01|[分类名称]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(categoryInfo.Item_Type))
                {
                    errorInfo = "01|[分类性质]该项不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }


            //设置默认值
            try
            {
                // New records are marked as not system-defined, which makes the list page show
                // edit and delete links for them, and they start enabled.
                categoryInfo.Is_SysDefine = ((int)DictDataIsSysDefine.No).ToString("d");  //是否系统自带(非系统自带)
                categoryInfo.Status = "1";  //状态(启用)

                string newcode = null;   //分类代码(自动生成的码)
                string errorMessage = null;
                bool isAdded = category.Add(categoryInfo, false, out newcode, out errorMessage);
                if (isAdded)
                {
                    return true;
                }
                else
                {
                    errorInfo = errorMessage;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }

        }

        /// <summary>
        /// Reloads the stored record by the hfKey value and keeps its old name and type before
        /// overwriting them from the form. Both old values are passed to the business Update; the
        /// code itself is never taken from the form.
        /// </summary>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            string key = Request.Form["hfKey"];
            string oldName = null;   //原分类名称
            string oldItemType= null;   //原分类性质
            try
            {
                categoryInfo = category.GetEntity(key); 
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }
            oldName = categoryInfo.Category_Name;
            oldItemType = categoryInfo.Item_Type;

            try
            {
                categoryInfo.Category_Name = StringHelper.HtmlEncode(Request.Form["txtCategoryName"]); 
                categoryInfo.Item_Type = Request.Form["ddlItemType"]; 

                //验证
                if (string.IsNullOrEmpty(categoryInfo.Category_Name))
                {
                    errorInfo = "01|[分类名称]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(categoryInfo.Item_Type))
                {
                    errorInfo = "01|[分类性质]该项不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            try
            {
                string errorMessage = null;
                bool isUpdated = category.Update(categoryInfo, oldName, oldItemType, out errorMessage);
                if (isUpdated)
                {
                    return true;
                }
                else
                {
                    errorInfo = errorMessage;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行更新时发生异常：" + ex.Message;
                return false;
            }
        }
    }
}
