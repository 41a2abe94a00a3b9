/*
 * One page both renders the food-category edit form and processes its submissions. When the query
 * string carries act, Page_Load runs Add or Update, answers through ResponseOk or ResponseError,
 * and returns before any form rendering. Otherwise a non-empty categoryCode switches the page to
 * edit mode, and on the first request the stored category's name and code fill the text box and
 * the hidden key. Add builds a new category from the posted name. Update reloads the record named
 * by the posted hfKey and overwrites only its name. Both report problems through an out string and
 * a false return rather than by throwing, and both replace the shared categoryInfo field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_category_edit : BasePage_Edit
    {
        #region Page_Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // A non-empty act marks an action request sent back by the form; its absence means a
            // normal render or postback of the form.
            string act = Request.QueryString["act"];

            //操作数据库的
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercased so that "Add" or "UPDATE" match the case labels below.
                act = act.ToLower();

                bool canAct = false;
                string errorInfo = null;
                switch (act)
                {
                    case "add":
                        canAct = Add(out errorInfo);
                        break;
                    case "update":
                        canAct = Update(out errorInfo);
                        break;
                    // An unrecognised act leaves canAct false and errorInfo null, which the
                    // fallback below turns into the unknown-parameter message that quotes the act
                    // value.
                    default:
                        break;
                }

                if (canAct)
                {
                    ResponseOk();
                }
                else
                {
                    // Add and Update assign text on every failure path, so null appears only when
                    // no branch ran, or when the business layer returned false with a null
                    // feedback.
                    if (errorInfo == null)
                        errorInfo = "未知的参数值：act=" + act;
                    ResponseError(errorInfo);
                }
                // Returning here keeps action requests from falling through to the form-loading
                // code.
                return;
            }


            //获取页面参数categoryCode的值（页面初始化时）
            categoryCode = this.context.GetStringFromQueryString("categoryCode");
            //编辑时flag=1
            if (!string.IsNullOrEmpty(categoryCode))
            {
                // flag is set on every request that has categoryCode, postbacks included, but the
                // record is loaded only on the first request.
                this.flag = 1;
            }
            if (!Page.IsPostBack)
            {
                if (this.flag == 1)//[字典名称在数据库中必须是唯一的]
                {
                    // The check below treats a returned entity whose Category_Code is empty as
                    // "not found", so the form is never filled from a blank record.
                    categoryInfo = category.GetEntity(categoryCode);//根据 category_code 得到一个类的实例 

                    if (string.IsNullOrEmpty(categoryInfo.Category_Code))
                    {
                        Response.Write("该记录不存在或已经删除!");
                        // Response.End stops the page after the not-found message; the return that
                        // follows only leaves the method.
                        Response.End();
                        return;
                    }


                    //文本框
                    this.txtCategoryName.Text = StringHelper.HtmlDecode(categoryInfo.Category_Name);//菜品分类名

                    //隐藏
                    this.hfKey.Value = categoryInfo.Category_Code.ToString();
                }
            }
        }
        #endregion

        #region Add 添加
        /// <summary>
        /// Creates a food category from the posted form. Returns true on success; otherwise it
        /// returns false and puts the reason in errorInfo.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            // Starts as an empty string so that the success path hands back "" rather than null.
            errorInfo = string.Empty;

            // A fresh entity replaces the field, so values from an earlier load cannot leak into
            // the insert.
            categoryInfo = new ChargeItemCategoryDictInfo();

            try
            {
                // The name is HTML-encoded before storage, and Page_Load decodes it when filling
                // the text box. The emptiness check below runs on this encoded value.
                categoryInfo.Category_Name = Utils.StringHelper.HtmlEncode(Request.Form["txtCategoryName"]);

                //…………数据验证

                //[必填项][分类名称]
                if (String.IsNullOrEmpty(categoryInfo.Category_Name))
                {
                    errorInfo = "01|[分类名称]该项不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading or checking input becomes a message, so Page_Load
                // can always answer through ResponseError.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            try
            {
                //固定
                categoryInfo.Is_SysDefine = "0";
                // Casting to int and formatting with "d" stores the enum's numeric value as
                // digits. This is the same Item_Type text that the list pages filter on.
                categoryInfo.Item_Type = ((int)ChargeItemType.Food).ToString("d");

                //状态为启用
                categoryInfo.Status = "1";

                string feedback = null;
                string createdCategoryCode = null;

                // When the business layer reports failure, its feedback text becomes the error
                // shown to the client.
                bool success = category.AddFoodCategory(categoryInfo, true, out createdCategoryCode, out feedback);
                if (success)
                {
                    return true;
                }
                else
                {
                    errorInfo = feedback;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }
        }
        #endregion

        #region Update 编辑
        /// <summary>
        /// Renames an existing category. The key comes from the hidden hfKey field that Page_Load
        /// filled with Category_Code when the form was first rendered.
        /// </summary>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            //key值从Form表单中获取
            string keyValue = Request.Form["hfKey"];

            //编辑还是要看源数据
            string catgoryNameOld = null;
            // The stored name and item type are kept before overwriting, so the business layer
            // receives both the old and the new values.
            string category_typeOld = null;

            //根据KEYVALUE，获取该KEYVALUE所对应的实体
            try
            {
                // A lookup failure ends the update with a message instead of an exception.
                categoryInfo = category.GetEntity(keyValue);
            }
            catch (Exception e)
            {
                errorInfo = "获取源数据失败：" + e.Message;
                return false;
            }

            //源数据：种类名、种类属性
            catgoryNameOld = categoryInfo.Category_Name;
            // Captured before the name is overwritten below. Item_Type is never changed on this
            // page, so the old and new types are equal.
            category_typeOld = categoryInfo.Item_Type;

            try
            {
                categoryInfo.Category_Name = Utils.StringHelper.HtmlEncode(Request.Form["txtCategoryName"]);

                //…………数据验证

                //[必填项][分类名称]
                if (String.IsNullOrEmpty(categoryInfo.Category_Name))
                {
                    errorInfo = "01|[分类名称]该项不能为空!";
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
                string feedback = null;
                // The modified entity is passed together with the captured old name and old type;
                // a false return carries its reason in feedback.
                bool success = category.Update(categoryInfo, catgoryNameOld, category_typeOld, out feedback);
                if (success)
                {
                    return true;
                }
                else
                {
                    errorInfo = feedback;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行更新时发生异常：" + ex.Message;
                return false;
            }

        }
        #endregion

        #region 声明变量
        /// <summary>
        /// Shared by Page_Load, Add and Update. Each path assigns it before use, and it is public,
        /// which makes it reachable from outside this class.
        /// </summary>
        public ChargeItemCategoryDictInfo categoryInfo = new ChargeItemCategoryDictInfo();
        /// <summary>
        /// A single business object serves every lookup and write on this page.
        /// </summary>
        ChargeItemCategoryDict category = new ChargeItemCategoryDict();

        //hidden
        public int flag = 0;//当前操作，1:编辑 0:新建

        /// <summary>
        /// Read from the query string on non-action requests; a non-empty value selects edit mode.
        /// </summary>
        string categoryCode = null;
        #endregion


    }
}
