/*
 * Serves a web edit page for food entries in the charge-item dictionary, acting either as a form
 * renderer or as a save endpoint depending on the act query parameter. On a first request without
 * act, Page_Load checks shop scope and the global-data privilege, binds the enabled food
 * categories, and either prefills a new item code or loads an existing record into the controls.
 * The hidden fields hfShopCode and hfKey carry the shop and the record id forward to the save
 * request. When act is add or update, Page_Load calls Add or Update instead. Each reads the posted
 * form, rebuilds the sub-item list from comma-joined hidden fields, validates the values and
 * passes the entity to the ChargeItemDict business object. The result goes back through the base
 * page's ResponseOk or ResponseError.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using VA.Controls;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// 页面CS文件：菜品字典
    /// </summary>
    public partial class food_edit : BasePage_Edit
    {
        /// <summary>
        /// Edit mode switch: it stays 0 for a new item and becomes 1 when the query string names a
        /// record through RID. Page_Load branches on it to choose between the shop-scope checks and
        /// loading the stored record.
        /// </summary>
        public int flag = 0;
        /// <summary>
        /// Record id read from the query string. The code treats -1 as "no record requested", so
        /// any other value switches the page into edit mode.
        /// </summary>
        private int RID;
        /// <summary>
        /// Entity shared by all three methods. Page_Load fills it from the stored record when
        /// editing. Add replaces it with a new instance, and Update replaces it with the record
        /// fetched by hfKey before overwriting its fields from the form.
        /// </summary>
        public ChargeItemDictInfo chargeItemInfo = new ChargeItemDictInfo();
        /// <summary>
        /// Business object used for every data access on this page: generating a new item code,
        /// loading a record, adding and updating.
        /// </summary>
        private ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// Page_Load事件
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request that carries act is a save call. It is answered entirely inside this block
            // and returns before any control binding below runs.
            string act = Request.QueryString["act"];

            if (!string.IsNullOrEmpty(act))
            {
                // Lowercasing lets values such as "ADD" or "Update" reach the matching case.
                act = act.ToLower();

                bool res_op = false;
                string errorInfo = null;

                switch (act)
                {
                    case "add":
                        res_op = Add(out errorInfo);
                        break;
                    case "update":
                        res_op = Update(out errorInfo);
                        break;
                }

                // res_op is still false for an unrecognised act, because no case assigned it, so
                // such requests fall into the error branch.
                if (res_op)
                {
                    base.ResponseOk();
                    return;
                }
                else
                {
                    // For an unknown act, errorInfo is still null, so it is replaced with a
                    // message naming the value. For example, act=delete yields
                    // "未知的参数值：act=delete".
                    if (act != "add" && act != "update")
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }

                    base.ResponseError(errorInfo);
                    return;
                }
            }


            //获取传过来的参数
            RID = context.GetIntFromQueryString("RID");

            if (RID != -1)
                flag = 1;

            // Control values are bound only on the first request. Postbacks keep whatever the user
            // has typed.
            if (!Page.IsPostBack)
            {
                // The shop-scope checks run only for new items. When editing, Update takes the
                // shop from the stored record rather than from the query string.
                if (flag == 0)
                {
                    // 获取要操作的店铺编号  。特别注意：当前的店长只能维护本店的，总店管理人员可以维护指定的门店或者全局的
                    #region
                    string shopCode = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["shopcode"]);
                    // A missing shopcode means the global scope "000". Any other value must equal
                    // the current user's ShopCode; for example, a user whose ShopCode is "012"
                    // passing shopcode=015 is refused.
                    if (string.IsNullOrEmpty(shopCode))
                    {
                        shopCode = "000";
                    }
                    else if (shopCode != "000" && shopCode != ShopCode)
                    {
                        Response.Write("参数shopcode的值无效！");
                        // Response.End stops the request here, so nothing below runs for an
                        // invalid shop code.
                        Response.End();
                    }

                    // The chosen shop is kept in a hidden field so that Add can read it back as
                    // Request.Form["hfShopCode"].
                    this.hfShopCode.Value = shopCode;

                    if (shopCode == "000")
                    {
                        // Working in the global scope requires the global-data privilege for the
                        // current user; without it the request is ended.
                        if (!Evvilio.CN.SysMembership.API.Privilege.HasGlobalDataPrivs(this.UserID))
                        {
                            Response.Write("您没有管理全局菜品字典的权限！");
                            Response.End();
                        }

                        this.lblFormTitle.Text += "(全局)";
                    }
                    else
                    {
                        this.lblFormTitle.Text += "(本店)";
                    }
                    #endregion
                }

                // 绑定菜品分类下拉框
                #region
                // 仅获取状态为“启用的”菜品类型
                DataTable dt = new ChargeItemCategoryDict().GetDataList("Item_Type='" + ((int)ChargeItemType.Food).ToString() + "' AND Status='" + ((int)ChargeItemCategoryStatus.Enabled).ToString() + "'", "Category_Code ASC");
                this.ddlCategory.DataSource = dt;
                this.ddlCategory.DataTextField = "Category_Name";
                this.ddlCategory.DataValueField = "Category_Code";
                this.ddlCategory.DataBind();
                #endregion

                // A fresh item code is prefilled for new items. In edit mode the stored code
                // overwrites it further down.
                this.txtItemCode.Text = this.chargeItem.GetNewItemCode();
                // Defaults for a new item: commission coefficient 0 and member discount 1, the
                // largest discount value that Add and Update accept.
                this.txtCommisionXS.Text = "0";
                this.txtMemberDiscount.Text = "1";

                if (flag == 1)
                {
                    //获取记录信息
                    this.chargeItemInfo = this.chargeItem.GetEntity(RID, true);

                    // The code treats an entity whose RID is 0 as "not found or deleted" and ends
                    // the request.
                    if (chargeItemInfo.RID == 0)
                    {
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }


                    //00000为系统固定项目，这里不允许编辑
                    if (this.chargeItemInfo.Item_Code == "00000")
                    {
                        Response.Write("不允许在此处编辑快速收银项目!");
                        Response.End();
                    }

                    this.txtItemCode.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Item_Code);
                    // The code box is disabled when editing. Update never reads txtItemCode, so
                    // the stored code is kept.
                    this.txtItemCode.Enabled = false;
                    this.txtItemName.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Item_Name);
                    this.txtInputCode.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Input_Code);

                    // FindByValue returns null when the stored value is not among the items, so
                    // setting Selected throws. The catch then leaves nothing selected. This
                    // happens, for example, when the record's category is no longer enabled and so
                    // is absent from the filtered list bound above.
                    try
                    {
                        this.ddlCategory.ClearSelection();
                        this.ddlCategory.Items.FindByValue(this.chargeItemInfo.Category_Code).Selected = true;
                    }
                    catch
                    {
                        this.ddlCategory.SelectedIndex = -1;
                    }

                    this.txtUnit.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Unit);
                    // The unit is also copied into a hidden field alongside the visible text box.
                    this.txtUnit_hiddenValue.Value = StringHelper.HtmlDecode(this.chargeItemInfo.Unit);
                    // Prices are shown with two decimals; for example, 12.5 becomes "12.50".
                    this.txtPrice.Text = this.chargeItemInfo.Price.ToString("F2");

                    this.txtRemark.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Remark);

                    try
                    {
                        this.ddlCommisionType.ClearSelection();
                        this.ddlCommisionType.Items.FindByValue(this.chargeItemInfo.Commision_Type).Selected = true;
                    }
                    catch
                    {
                        this.ddlCommisionType.SelectedIndex = -1;
                    }

                    this.txtCommisionXS.Text = this.chargeItemInfo.Commision_XS.ToString();

                    try
                    {
                        this.ddlIsSupportSaleStrategy.ClearSelection();
                        this.ddlIsSupportSaleStrategy.Items.FindByValue(this.chargeItemInfo.Is_Support_SaleStrategy).Selected = true;
                    }
                    catch
                    {
                        this.ddlIsSupportSaleStrategy.SelectedIndex = -1;
                    }

                    this.txtMemberDiscount.Text = this.chargeItemInfo.Member_Discount.ToString();
                    this.txtMemberPrice.Text = this.chargeItemInfo.Member_Price.ToString("F2");

                    try
                    {
                        this.ddlIsBackProcess.ClearSelection();
                        this.ddlIsBackProcess.Items.FindByValue(this.chargeItemInfo.Is_BackProcess).Selected = true;
                    }
                    catch
                    {
                        this.ddlIsBackProcess.SelectedIndex = -1;
                    }

                    this.txtItemImage.Text = this.chargeItemInfo.Image;

                    try
                    {
                        this.ddlStars.ClearSelection();
                        // Stars is a number, so it is converted to text to match the dropdown item
                        // values.
                        this.ddlStars.Items.FindByValue(this.chargeItemInfo.Stars.ToString()).Selected = true;
                    }
                    catch
                    {
                        this.ddlStars.SelectedIndex = -1;
                    }

                    this.txtItemDesc.Text = StringHelper.HtmlDecode(this.chargeItemInfo.Item_Desc);

                    // The record id is kept in hfKey; Update reads it back from the posted form to
                    // reload the record.
                    this.hfKey.Value = this.chargeItemInfo.RID.ToString();

                    // In edit mode the title is replaced outright rather than suffixed with a
                    // scope label.
                    this.lblFormTitle.Text = "修改菜品";
                }
            }
        }

        /// <summary>
        /// 添加菜品字典
        /// </summary>
        /// <returns></returns>
        private bool Add(out string errorInfo)
        {
            // Reads and checks the posted form inside one try block, so any parse failure or
            // thrown exception is reported as "数据赋值及校验失败：" plus its message. Only after that does
            // a second try perform the insert. Validation failures return early with messages
            // prefixed "01|"; exception-based messages have no prefix.
            errorInfo = string.Empty;

            // A new entity is used so that no values loaded earlier in the request carry over into
            // the insert.
            this.chargeItemInfo = new ChargeItemDictInfo();

            #region  获取表单数据
            // 子项目
            List<ChargeItemSubItemInfo> subItems = new List<ChargeItemSubItemInfo>();

            try
            {
                // 门店编号  。当前的店长只能维护本店的，总店管理人员可以维护全局的
                string shopCode = Request.Form["hfShopCode"];
                // An empty hidden shop code falls back to the global scope "000", as in Page_Load.
                if (string.IsNullOrEmpty(shopCode))
                {
                    shopCode = "000";
                }

                // The shop code comes back from the posted form, so the same scope check as in
                // Page_Load is applied again before saving.
                if (shopCode != "000" && shopCode != ShopCode)
                {
                    errorInfo = "参数shopcode的值无效！";
                    return false;
                }

                // Saving into the global scope needs the same privilege that Page_Load required
                // for showing the global form.
                if (shopCode == "000" && !Evvilio.CN.SysMembership.API.Privilege.HasGlobalDataPrivs(this.UserID))
                {
                    errorInfo = "您没有管理全局菜品字典的权限！";
                    return false;
                }

                this.chargeItemInfo.Shop_Code = shopCode;
                // 项目类型
                this.chargeItemInfo.Item_Type = Request.Form["rbnItemType"];
                // 项目代码
                this.chargeItemInfo.Item_Code = StringHelper.HtmlEncode(Request.Form["txtItemCode"]);
                // 项目名称
                this.chargeItemInfo.Item_Name = StringHelper.HtmlEncode(Request.Form["txtItemName"]);
                // The name is HTML-encoded first, and then half-width commas and quote characters
                // are swapped for full-width forms. For example, "Beef,Rice" is stored as
                // "Beef，Rice".
                this.chargeItemInfo.Item_Name = this.chargeItemInfo.Item_Name.Replace(",", "，").Replace("'", "‘").Replace("\"", "“");
                // 输入码
                this.chargeItemInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);
                // Input codes are stored in upper case, so "xhs" becomes "XHS".
                this.chargeItemInfo.Input_Code = this.chargeItemInfo.Input_Code.ToUpper();
                // 单位
                this.chargeItemInfo.Unit = StringHelper.HtmlEncode(Request.Form["txtUnit"]);
                // Commas in the unit are turned into full-width commas, the same way as in the
                // name.
                this.chargeItemInfo.Unit = this.chargeItemInfo.Unit.Replace(",", "，");
                // 所属分类
                this.chargeItemInfo.Category_Code = StringHelper.HtmlEncode(Request.Form["ddlCategory"]);
                // 单价
                this.chargeItemInfo.Price = decimal.Parse(Request.Form["txtPrice"]);

                // 提成类型
                this.chargeItemInfo.Commision_Type = StringHelper.HtmlEncode(Request.Form["ddlCommisionType"]);


                // With commission type None, the coefficient is forced to 0 without parsing, so an
                // empty or invalid coefficient box does not cause an error in that case.
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    this.chargeItemInfo.Commision_XS = 0;
                }
                else
                {
                    // 提成系数
                    this.chargeItemInfo.Commision_XS = decimal.Parse(Request.Form["txtCommisionXS"]);
                }

                // 是否支持优惠促销
                this.chargeItemInfo.Is_Support_SaleStrategy = Request.Form["ddlIsSupportSaleStrategy"];
                // 会员折扣
                this.chargeItemInfo.Member_Discount = decimal.Parse(Request.Form["txtMemberDiscount"]);
                // 会员价
                this.chargeItemInfo.Member_Price = decimal.Parse(Request.Form["txtMemberPrice"]);
                // 备注
                this.chargeItemInfo.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                // 是否退菜回传后厨
                this.chargeItemInfo.Is_BackProcess = StringHelper.HtmlEncode(Request.Form["ddlIsBackProcess"]);
                // 项目图片
                this.chargeItemInfo.Image = StringHelper.HtmlEncode(Request.Form["txtItemImage"]);
                // 星级
                this.chargeItemInfo.Stars = byte.Parse(Request.Form["ddlStars"]);
                // 项目说明
                this.chargeItemInfo.Item_Desc = StringHelper.HtmlEncode(Request.Form["txtItemDesc"]);

                // Sub-items arrive as parallel lists, one hidden field per attribute, each joined
                // with commas. Entry i of every list describes the same sub-item.
                string hfItemType = Request.Form["hfItemType"];
                string hfItemCategory = Request.Form["hfItemCategory"];
                string hfItemName = Request.Form["hfItemName"];
                string hfItemCode = Request.Form["hfItemCode"];
                string hfUnit = Request.Form["hfUnit"];
                string hfPrice = Request.Form["hfPrice"];
                string txtQuantity = Request.Form["txtQuantity"];
                string hfAmount = Request.Form["hfAmount"];

                // Sub-items are built only when the type list is non-empty; otherwise the entity
                // gets an empty list.
                if (!string.IsNullOrEmpty(hfItemType))
                {
                    string[] arrItemType = hfItemType.Split(',');
                    string[] arrItemCategory = hfItemCategory.Split(',');
                    string[] arrItemName = hfItemName.Split(',');
                    string[] arrItemCode = hfItemCode.Split(',');
                    string[] arrUnit = hfUnit.Split(',');
                    string[] arrPrice = hfPrice.Split(',');
                    string[] arrQuantity = txtQuantity.Split(',');
                    string[] arrAmount = hfAmount.Split(',');

                    ChargeItemSubItemInfo subItem = null;

                    // The loop runs over the name list. Any list with fewer entries makes the
                    // indexing throw, and the outer catch turns that into the validation failure
                    // message.
                    for (int i = 0; i < arrItemName.Length; i++)
                    {
                        string itemType = arrItemType[i];
                        string itemCategory = arrItemCategory[i];
                        string itemName = arrItemName[i];
                        string itemCode = arrItemCode[i];
                        string unit = arrUnit[i];
                        string price = arrPrice[i];
                        string quantity = arrQuantity[i];
                        string amount = arrAmount[i];

                        subItem = new ChargeItemSubItemInfo();

                        // Each sub-item is linked to its parent through the parent's item code.
                        subItem.Master_Item_Code = this.chargeItemInfo.Item_Code;
                        subItem.Item_Type = itemType;
                        subItem.Item_Category = itemCategory;
                        subItem.Item_Name = itemName;
                        subItem.Item_Code = itemCode;
                        subItem.Unit = unit;
                        subItem.Purchase_Price = decimal.Parse(price);
                        subItem.Quantity = decimal.Parse(quantity);
                        // Cost is unit cost times quantity; for example, 2.50 × 4 gives 10.00.
                        subItem.Costs = subItem.Purchase_Price * subItem.Quantity;


                        // A negative cost or quantity throws, so the whole save is rejected with
                        // that message rather than the sub-item being skipped.
                        if (subItem.Purchase_Price < 0 || subItem.Quantity < 0)
                        {
                            throw new Exception("数量和单位成本均不能为负数！");
                        }

                        subItems.Add(subItem);
                    }
                }

                // 子项目
                this.chargeItemInfo.SubItems = subItems;
                #endregion

                #region 字段校验
                // 所属分类
                if (string.IsNullOrEmpty(this.chargeItemInfo.Category_Code))
                {
                    // The required-field checks run in a fixed order, and only the first failing
                    // field is reported.
                    errorInfo = "01|[所属分类]该项不能为空!";
                    return false;
                }

                // 项目代码
                if (string.IsNullOrEmpty(this.chargeItemInfo.Item_Code))
                {
                    errorInfo = "01|[项目代码]该项不能为空!";
                    return false;
                }

                // 项目名称
                if (string.IsNullOrEmpty(this.chargeItemInfo.Item_Name))
                {
                    errorInfo = "01|[项目名称]该项不能为空!";
                    return false;
                }

                // 输入码
                if (string.IsNullOrEmpty(this.chargeItemInfo.Input_Code))
                {
                    errorInfo = "01|[输入码]该项不能为空!";
                    return false;
                }

                // 单位
                if (string.IsNullOrEmpty(this.chargeItemInfo.Unit))
                {
                    errorInfo = "01|[单位]该项不能为空!";
                    return false;
                }

                // 提成类型
                if (string.IsNullOrEmpty(this.chargeItemInfo.Commision_Type))
                {
                    errorInfo = "01|[提成类型]该项不能为空!";
                    return false;
                }

                //提成按比例计提时，提成系数不能大于1
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByXS).ToString("d") && this.chargeItemInfo.Commision_XS > 1)
                {
                    errorInfo = "01|当提成类型为按比例计提时，提成系数不能大于1";
                    return false;
                }

                //提成按金额计提时，提成系数不能大于单价
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByMoney).ToString("d") && this.chargeItemInfo.Commision_XS > this.chargeItemInfo.Price)
                {
                    errorInfo = "01|当提成类型为按金额计提时，提成系数不能大于项目单价";
                    return false;
                }

                //会员折扣不能大于1
                if (this.chargeItemInfo.Member_Discount > 1)
                {
                    errorInfo = "01|会员折扣不能大于1.";
                    return false;
                }

                // Member price may equal the normal price but not exceed it.
                if (this.chargeItemInfo.Member_Price > this.chargeItemInfo.Price)
                {
                    errorInfo = "01|会员价不能大于非会员价.";
                    return false;
                }

                // 校验项目分类是否存在
                ChargeItemCategoryDictInfo chargeItemCategory = new ChargeItemCategoryDict().GetEntity(this.chargeItemInfo.Category_Code);

                // A missing entity, or one with an empty code, counts as a category that does not
                // exist.
                if (chargeItemCategory == null || string.IsNullOrEmpty(chargeItemCategory.Category_Code))
                {
                    errorInfo = "01|所属分类不存在或已删除！";
                    return false;
                }

                // The item type is taken from the category, overriding the posted rbnItemType
                // value.
                this.chargeItemInfo.Item_Type = chargeItemCategory.Item_Type;

                #endregion
            }
            catch (Exception e)
            {
                errorInfo = "数据赋值及校验失败：" + e.Message;
                return false;
            }

            #region 添加信息
            try
            {
                // Fixed values for every new item: Status "1", not system-defined, no stock
                // management, and stock levels from 0 to 9999999.
                this.chargeItemInfo.Status = "1";
                this.chargeItemInfo.Is_SysDefine = "0";
                this.chargeItemInfo.Is_StockManage = ((int)ChargeItemStockManage.No).ToString("d");
                this.chargeItemInfo.Min_Level_Number = 0;
                this.chargeItemInfo.Max_Level_Number = 9999999;
                this.chargeItemInfo.Create_Date = DateTime.Now;

                // 操作员
                this.chargeItemInfo.Operator_Code = EmployeeID;
                this.chargeItemInfo.Operator_Name = EmployeeName;

                string error_msg = null;
                // The business layer reports a refusal by returning false and filling error_msg,
                // which is passed back unchanged.
                bool res = this.chargeItem.Add(this.chargeItemInfo, out error_msg);

                if (res) return true;
                else
                {
                    errorInfo = error_msg;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行添加时发生异常：" + e.Message;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// 编辑菜品字典
        /// </summary>
        /// <returns></returns>
        private bool Update(out string errorInfo)
        {
            // Reloads the stored record, checks that it may be edited here, overwrites its
            // editable fields from the form, validates them the same way as Add, and then passes
            // the entity together with its previous name and type to the business update.
            errorInfo = string.Empty;

            // The record id comes from the hidden hfKey field written by Page_Load. A missing or
            // non-numeric value makes int.Parse throw, which is reported as "获取源数据失败：".
            string key = Request.Form["hfKey"];

            string old_itemName = null;
            string old_itemType = null;

            try
            {
                this.chargeItemInfo = chargeItem.GetEntity(int.Parse(key), false);
            }
            catch (Exception e)
            {
                errorInfo = "获取源数据失败：" + e.Message;
                return false;
            }

            //00000为系统固定项目，这里不允许编辑
            if (this.chargeItemInfo.Item_Code == "00000")
            {
                errorInfo = "不允许在此处编辑快速收银项目!";
                return false;
            }

            // 当前的店长只能维护本店的，总店管理人员可以维护全局的
            string itemShopCode = string.IsNullOrEmpty(this.chargeItemInfo.Shop_Code) ? "000" : this.chargeItemInfo.Shop_Code;

            if (itemShopCode != "000" && itemShopCode != ShopCode)
            {
                errorInfo = "参数shopcode的值无效！";
                return false;
            }

            if (itemShopCode == "000" && !Evvilio.CN.SysMembership.API.Privilege.HasGlobalDataPrivs(this.UserID))
            {
                errorInfo = "您没有管理全局菜品字典的权限！";
                return false;
            }

            // 获取菜品原有的名称和类型
            old_itemName = this.chargeItemInfo.Item_Name;
            old_itemType = this.chargeItemInfo.Item_Type;

            #region  获取表单数据
            // 子项目
            List<ChargeItemSubItemInfo> subItems = new List<ChargeItemSubItemInfo>();

            try
            {
                // 项目类型
                this.chargeItemInfo.Item_Type = Request.Form["rbnItemType"];
                // 项目名称
                this.chargeItemInfo.Item_Name = StringHelper.HtmlEncode(Request.Form["txtItemName"]);
                this.chargeItemInfo.Item_Name = this.chargeItemInfo.Item_Name.Replace(",", "，").Replace("'", "‘").Replace("\"", "“");
                // 输入码
                this.chargeItemInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);
                this.chargeItemInfo.Input_Code = this.chargeItemInfo.Input_Code.ToUpper();
                // 单位
                this.chargeItemInfo.Unit = StringHelper.HtmlEncode(Request.Form["txtUnit"]);
                // 所属分类
                this.chargeItemInfo.Category_Code = StringHelper.HtmlEncode(Request.Form["ddlCategory"]);
                // 单价
                this.chargeItemInfo.Price = decimal.Parse(Request.Form["txtPrice"]);

                // 提成类型
                this.chargeItemInfo.Commision_Type = StringHelper.HtmlEncode(Request.Form["ddlCommisionType"]);

                // As in Add, commission type None forces a coefficient of 0 without parsing the
                // box.
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    this.chargeItemInfo.Commision_XS = 0;
                }
                else
                {
                    // 提成系数
                    this.chargeItemInfo.Commision_XS = decimal.Parse(Request.Form["txtCommisionXS"]);
                }


                // 是否支持优惠促销
                this.chargeItemInfo.Is_Support_SaleStrategy = Request.Form["ddlIsSupportSaleStrategy"];
                // 会员折扣
                this.chargeItemInfo.Member_Discount = decimal.Parse(Request.Form["txtMemberDiscount"]);
                // 会员价
                this.chargeItemInfo.Member_Price = decimal.Parse(Request.Form["txtMemberPrice"]);
                // 备注
                this.chargeItemInfo.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);
                // 是否退菜回传后厨
                this.chargeItemInfo.Is_BackProcess = StringHelper.HtmlEncode(Request.Form["ddlIsBackProcess"]);
                // 项目图片
                this.chargeItemInfo.Image = StringHelper.HtmlEncode(Request.Form["txtItemImage"]);
                // 星级
                this.chargeItemInfo.Stars = byte.Parse(Request.Form["ddlStars"]);
                // 项目说明
                this.chargeItemInfo.Item_Desc = StringHelper.HtmlEncode(Request.Form["txtItemDesc"]);

                // Sub-items are rebuilt from the same parallel comma-joined hidden fields as in
                // Add, and they replace the stored list entirely.
                string hfItemType = Request.Form["hfItemType"];
                string hfItemCategory = Request.Form["hfItemCategory"];
                string hfItemName = Request.Form["hfItemName"];
                string hfItemCode = Request.Form["hfItemCode"];
                string hfUnit = Request.Form["hfUnit"];
                string hfPrice = Request.Form["hfPrice"];
                string txtQuantity = Request.Form["txtQuantity"];
                string hfAmount = Request.Form["hfAmount"];

                if (!string.IsNullOrEmpty(hfItemType))
                {
                    string[] arrItemType = hfItemType.Split(',');
                    string[] arrItemCategory = hfItemCategory.Split(',');
                    string[] arrItemName = hfItemName.Split(',');
                    string[] arrItemCode = hfItemCode.Split(',');
                    string[] arrUnit = hfUnit.Split(',');
                    string[] arrPrice = hfPrice.Split(',');
                    string[] arrQuantity = txtQuantity.Split(',');
                    string[] arrAmount = hfAmount.Split(',');

                    ChargeItemSubItemInfo subItem = null;

                    for (int i = 0; i < arrItemName.Length; i++)
                    {
                        string itemType = arrItemType[i];
                        string itemCategory = arrItemCategory[i];
                        string itemName = arrItemName[i];
                        string itemCode = arrItemCode[i];
                        string unit = arrUnit[i];
                        string price = arrPrice[i];
                        string quantity = arrQuantity[i];
                        string amount = arrAmount[i];

                        subItem = new ChargeItemSubItemInfo();
                        // 主项目代码
                        subItem.Master_Item_Code = this.chargeItemInfo.Item_Code;
                        // 子项目类型
                        subItem.Item_Type = itemType;
                        subItem.Item_Category = itemCategory;
                        subItem.Item_Name = itemName;
                        subItem.Item_Code = itemCode;
                        subItem.Unit = unit;
                        subItem.Purchase_Price = decimal.Parse(price);
                        subItem.Quantity = decimal.Parse(quantity);
                        subItem.Costs = subItem.Purchase_Price * subItem.Quantity;


                        // A negative cost or quantity aborts the whole update through the outer
                        // catch.
                        if (subItem.Purchase_Price < 0 || subItem.Quantity < 0)
                        {
                            throw new Exception("数量和单位成本均不能为负数！");
                        }

                        subItems.Add(subItem);
                    }
                }

                // 子项目
                this.chargeItemInfo.SubItems = subItems;
                #endregion

                #region 字段校验
                // 所属分类
                if (string.IsNullOrEmpty(this.chargeItemInfo.Category_Code))
                {
                    // The validation order and its "01|" messages match Add, so the client
                    // receives the same texts for both actions.
                    errorInfo = "01|[所属分类]该项不能为空!";
                    return false;
                }

                // 项目代码
                if (string.IsNullOrEmpty(this.chargeItemInfo.Item_Code))
                {
                    errorInfo = "01|[项目代码]该项不能为空!";
                    return false;
                }

                // 项目名称
                if (string.IsNullOrEmpty(this.chargeItemInfo.Item_Name))
                {
                    errorInfo = "01|[项目名称]该项不能为空!";
                    return false;
                }

                // 输入码
                if (string.IsNullOrEmpty(this.chargeItemInfo.Input_Code))
                {
                    errorInfo = "01|[输入码]该项不能为空!";
                    return false;
                }

                // 单位
                if (string.IsNullOrEmpty(this.chargeItemInfo.Unit))
                {
                    errorInfo = "01|[单位]该项不能为空!";
                    return false;
                }

                // 提成类型
                if (string.IsNullOrEmpty(this.chargeItemInfo.Commision_Type))
                {
                    errorInfo = "01|[提成类型]该项不能为空!";
                    return false;
                }

                //提成按比例计提时，提成系数不能大于1
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByXS).ToString("d") && this.chargeItemInfo.Commision_XS > 1)
                {
                    errorInfo = "01|当提成类型为按比例计提时，提成系数不能大于1";
                    return false;
                }

                //提成按金额计提时，提成系数不能大于单价
                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByMoney).ToString("d") && this.chargeItemInfo.Commision_XS > this.chargeItemInfo.Price)
                {
                    errorInfo = "01|当提成类型为按金额计提时，提成系数不能大于项目单价";
                    return false;
                }

                //会员折扣不能大于1
                if (this.chargeItemInfo.Member_Discount > 1)
                {
                    errorInfo = "01|会员折扣不能大于1.";
                    return false;
                }

                if (this.chargeItemInfo.Member_Price > this.chargeItemInfo.Price)
                {
                    errorInfo = "01|会员价不能大于非会员价.";
                    return false;
                }

                if (this.chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    this.chargeItemInfo.Commision_XS = 0;
                }


                // 校验项目分类是否存在
                ChargeItemCategoryDictInfo chargeItemCategory = new ChargeItemCategoryDict().GetEntity(this.chargeItemInfo.Category_Code);

                // The category is checked again on update, so moving an item into a deleted or
                // unknown category is refused.
                if (chargeItemCategory == null || string.IsNullOrEmpty(chargeItemCategory.Category_Code))
                {
                    errorInfo = "01|所属分类不存在或已删除！";
                    return false;
                }

                // As in Add, the item type follows the category rather than the posted value.
                this.chargeItemInfo.Item_Type = chargeItemCategory.Item_Type;

                #endregion
            }
            catch (Exception e)
            {
                errorInfo = "数据赋值及校验失败：" + e.Message;
                return false;
            }

            #region 更新信息
            try
            {
                string error_msg = null;
                // The business update receives the old name and type together with the modified
                // entity. A false result passes its error_msg straight back to the caller.
                bool res = this.chargeItem.Update(this.chargeItemInfo, old_itemName, old_itemType, out error_msg);

                if (res) return true;
                else
                {
                    errorInfo = error_msg;
                    return false;
                }
            }
            catch (Exception e)
            {
                errorInfo = "执行更新时发生异常：" + e.Message;
                return false;
            }
            #endregion
        }
    }
}
