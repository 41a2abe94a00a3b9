/*
 * Adds or edits one charge item (a goods or service dictionary entry) through a single page that
 * runs in one of two modes. When the query string carries "act", the request is an ajax save:
 * Page_Load sends it to Add or Update, which read the posted form fields, validate them, take the
 * item type from the chosen category and call the ChargeItemDict business object, and the outcome
 * goes back through ResponseOk or ResponseError. Without "act", the page renders the form instead:
 * RID from the query string picks add or edit mode, and on first load the category list, a new
 * item code and, when editing, the stored record's values are filled in. The hidden fields
 * hfShopCode and hfKey written during rendering are what Add and Update later read back from the
 * posted form, so the form must be rendered before it can be saved.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Evvilio.CN.SysMembership.API;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_edit : BasePage_Edit
    {
        /// <summary>
        /// 收费项目实体
        /// </summary>
        public ChargeItemDictInfo chargeItemInfo = new ChargeItemDictInfo();
        /// <summary>
        /// Business object shared by rendering and saving: it supplies the new item code, loads the
        /// record by RID, and performs the final Add or Update.
        /// </summary>
        ChargeItemDict chargeItem = new ChargeItemDict();

        /// <summary>
        /// Stays 0 unless Page_Load finds an RID other than -1; in the ajax branch a local bool of
        /// the same name hides this field.
        /// </summary>
        public int flag;//修改还是添加 0表示添加 1表示修改
        /// <summary>
        /// Read from the query string in render mode only; the code treats -1 as add mode and any
        /// other value as the record to edit.
        /// </summary>
        private int RID;//主键

        /// <summary>
        /// 页面加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 式1：在该页面直接处理EasyUI的ajax请求

            // A non-empty act marks an ajax save; the form-rendering code below is then skipped
            // entirely.
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lowered so that "Add" or "UPDATE" still match the cases below.
                act = act.ToLower();
                // Local result of the save, which hides the int field flag for the rest of this
                // block.
                bool flag = false;
                string errorInfo = null;
                switch (act)
                {
                    case "add"://添加收费项目
                        flag = Add(out errorInfo);
                        break;
                    case "update"://修改收费项目
                        flag = Update(out errorInfo);
                        break;
                    default:
                        break;
                }

                // An unknown act leaves flag false and errorInfo null, so the message is replaced
                // below; for add or update the text from the failed method is passed on, prefixed
                // "01|" for validation failures and with no prefix when an exception was caught.
                if (flag)
                {
                    ResponseOk();
                }
                else
                {
                    if (act != "add" && act != "update")
                    {
                        errorInfo = "未知的参数值：act=" + act;
                    }
                    ResponseError(errorInfo);
                }

                // Ends the request here so an ajax save never runs the form initialisation below.
                return;
            }
            #endregion

            #region 式2：用hidden控件传参

            RID = context.GetIntFromQueryString("RID");

            //根据RID是否等于-1，设置flag
            if (RID != -1)
            {
                flag = 1;
            }

            #endregion

            #region 数据初始化

            // Runs only on the first GET, so a postback does not overwrite control values the
            // browser sent back.
            if (!Page.IsPostBack)
            {
                #region 设置商品类型下拉框

                // The shop code is checked only when adding; in edit mode the stored record's shop
                // code applies, and Update checks it.
                if (flag == 0)//添加时设置商品类型
                {
                    //表示全局商品字典
                    string shopCode = SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["shopcode"]);
                    // A missing shopcode defaults to "000", which the code treats as the global
                    // dictionary.
                    if (string.IsNullOrEmpty(shopCode))
                    {
                        shopCode = "000";
                    }
                    else if (shopCode != "000" && shopCode != this.ShopCode)
                    {
                        Response.Write("参数shopcode的值无效！");
                        // Response.End stops the page here, so an invalid shop code never reaches
                        // the form.
                        Response.End();
                    }
                    // Add reads this hidden value back from the posted form and checks it again on
                    // the server.
                    hfShopCode.Value = shopCode;

                    if (shopCode == "000")//表示全局商品字典
                    { //全局商品字典
                        //判断当前员工是否有管理权限
                        if (!Privilege.HasGlobalDataPrivs(this.UserID))
                        {
                            Response.Write("您没有管理全局商品/项目字典的权限！");
                            Response.End();
                        }

                        // The title suffix is added only when SoftType is "2".
                        if (Core.SystemInfo.SoftInfo.SoftType == "2")//多店管理版
                        {
                            lblFormTitle.Text += "(全局)";
                        }
                    }
                    else
                    {
                        if (Core.SystemInfo.SoftInfo.SoftType == "2")//多店管理版
                        {
                            lblFormTitle.Text += "(本店)";
                        }
                    }
                }

                // Cleared first so repeated loads do not stack duplicate categories.
                ddlCategory.Items.Clear();//先清空下拉框
                //加载所有的非病历模板的分类
                ChargeItemCategoryDict categoryCtrl = new ChargeItemCategoryDict();
                // Only categories whose Status equals the Enabled value are listed, ordered by
                // category code.
                System.Data.DataTable categoryTable = categoryCtrl.GetDataList("Status='" + ChargeItemCategoryStatus.Enabled.ToString("d") + "'", "Category_Code ASC");
                if (categoryTable != null && categoryTable.Rows.Count > 0)
                {
                    foreach (System.Data.DataRow row in categoryTable.Rows)
                    {
                        string itemType = row["Item_Type"].ToString();
                        string categoryName = row["Category_Name"].ToString();
                        string categoryCode = row["Category_Code"].ToString();

                        // The value packs code and item type, e.g. category "01" of type "1"
                        // becomes "01|1"; Add and Update keep only the part before '|', and edit
                        // mode rebuilds the same string to preselect it.
                        ListItem item = new ListItem(categoryName, categoryCode + '|' + itemType);
                        ddlCategory.Items.Add(item);
                    }
                }
                
                #endregion

                // A new code is generated on every first load, even in edit mode, where the stored
                // code replaces it further down.
                txtItemCode.Text = chargeItem.GetNewItemCode();//自动获取项目代码

                // Defaults for a new item: no commission coefficient and a discount of 1; edit
                // mode overwrites both.
                txtCommisionXS.Text = "0";
                txtMemberDiscount.Text = "1";//默认不打折

                //flag表示操作类型：0表示添加操作，1表示修改操作
                if (flag == 1)//flag=1表示修改
                {
                    // Any value other than -1 is looked up directly; a record with RID 0 is
                    // treated as not found.
                    chargeItemInfo = chargeItem.GetEntity(RID, false);

                    if (chargeItemInfo.RID == 0)
                    {
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }
                    // Items with code "00000" are refused on this page.
                    if (chargeItemInfo.Item_Code == "00000")
                    {
                        Response.Write("不允许在此处编辑快速收银项目!");
                        Response.End();
                    }

                    // Add and Update HtmlEncode text before saving, so it is decoded here to show
                    // the raw text in the box.
                    txtItemCode.Text = StringHelper.HtmlDecode(chargeItemInfo.Item_Code);
                    // Disabled because Update never reads txtItemCode; the stored code is kept.
                    txtItemCode.Enabled = false;

                    txtItemName.Text = StringHelper.HtmlDecode(chargeItemInfo.Item_Name);
                    txtInputCode.Text = StringHelper.HtmlDecode(chargeItemInfo.Input_Code);

                    // FindByValue returns null when no item matches, and the resulting exception
                    // is caught to leave the list with nothing selected.
                    try
                    {
                        ddlCategory.ClearSelection();
                        ddlCategory.Items.FindByValue(chargeItemInfo.Category_Code + '|' + chargeItemInfo.Item_Type).Selected = true;
                    }
                    catch
                    {
                        ddlCategory.SelectedIndex = -1;
                    }

                    txtUnit.Text = StringHelper.HtmlDecode(chargeItemInfo.Unit);
                    // The unit is also mirrored into a hidden field next to the textbox.
                    txtUnit_hiddenValue.Value = StringHelper.HtmlDecode(chargeItemInfo.Unit);

                    // Prices show two decimals, e.g. 12.5 becomes "12.50".
                    txtPrice.Text = chargeItemInfo.Price.ToString("F2");
                    txtPurchasePrice.Text = chargeItemInfo.Purchase_Price.ToString("F2");

                    txtRemark.Text = StringHelper.HtmlDecode(chargeItemInfo.Remark);

                    try
                    {
                        ddlCommisionType.ClearSelection();
                        ddlCommisionType.Items.FindByValue(chargeItemInfo.Commision_Type).Selected = true;
                    }
                    catch
                    {
                        ddlCommisionType.SelectedIndex = -1;
                    }

                    txtCommisionXS.Text = chargeItemInfo.Commision_XS.ToString();

                    try
                    {
                        ddlIsSupportSaleStrategy.ClearSelection();
                        ddlIsSupportSaleStrategy.Items.FindByValue(chargeItemInfo.Is_Support_SaleStrategy).Selected = true;
                    }
                    catch
                    {
                        ddlIsSupportSaleStrategy.SelectedIndex = -1;
                    }

                    txtMemberDiscount.Text = chargeItemInfo.Member_Discount.ToString();
                    txtMemberPrice.Text = chargeItemInfo.Member_Price.ToString("F2");

                    try
                    {
                        ddlStockManage.ClearSelection();
                        ddlStockManage.Items.FindByValue(chargeItemInfo.Is_StockManage).Selected = true;
                    }
                    catch
                    {
                        ddlStockManage.SelectedIndex = -1;
                    }

                    txtMinLevelNumber.Text = chargeItemInfo.Min_Level_Number.ToString();

                    txtItemImage.Text = chargeItemInfo.Image;

                    // Update reads this key back from the posted form to load the record again.
                    hfKey.Value = chargeItemInfo.RID.ToString();

                    // Replaces the whole title, so the add-mode shop suffix never shows while
                    // editing.
                    lblFormTitle.Text = "修改商品/服务项目";
                }
            }
            #endregion
        }

        /// <summary>
        /// 装载收费项目类型数据
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
            //加载字典项
            Array arr = Enum.GetValues(typeof(ChargeItemType));
            // Each enum value is unboxed as int; Product is skipped, and every other value becomes
            // an option whose text comes from the converter and whose value is the number.
            foreach (int i in arr)
            {
                if (i == (int)ChargeItemType.Product)
                    continue;

                ListItem item = new ListItem(PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemTypeConverter.Convert_Value_ToText(i.ToString()), i.ToString());
                this.ddlItemType.Items.Add(item);
            }
        }

        #region Add方法

        /// <summary>
        /// "添加"页面逻辑处理
        /// </summary>
        private bool Add(out string errorInfo)
        {
            // Set first so every return path leaves errorInfo with a value.
            errorInfo = string.Empty;

            //实例化对象，准备添加
            chargeItemInfo = new ChargeItemDictInfo();

            //1、实体数据赋值并验证
            try
            {
                // The posted hidden value is checked again here, because the render-time check
                // does not cover the post itself.
                chargeItemInfo.Shop_Code = Request.Form["hfShopCode"];//从隐藏字段中获取店铺代码
                if (chargeItemInfo.Shop_Code != "000" && chargeItemInfo.Shop_Code != this.ShopCode)
                {
                    errorInfo = "01|参数shopcode的值无效！";
                    return false;
                }
                if (chargeItemInfo.Shop_Code == "000" && !Privilege.HasGlobalDataPrivs(this.UserID))
                {
                    errorInfo = "01|您没有管理全局商品/项目字典的权限！";
                    return false;
                }
                // Taken from the posted textbox, which holds the code generated when the form was
                // rendered.
                chargeItemInfo.Item_Code = StringHelper.HtmlEncode(Request.Form["txtItemCode"]);//项目代码自动生成
                chargeItemInfo.Item_Name = StringHelper.HtmlEncode(Request.Form["txtItemName"]);//项目名称
                // After encoding, any remaining commas and quotes in the name are swapped for
                // their full-width forms.
                chargeItemInfo.Item_Name = chargeItemInfo.Item_Name.Replace(",", "，").Replace("'", "‘").Replace("\"", "“");//防sql注入
                chargeItemInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);//输入码
                chargeItemInfo.Input_Code = chargeItemInfo.Input_Code.ToUpper();
                chargeItemInfo.Unit = StringHelper.HtmlEncode(Request.Form["txtUnit"]);//单位
                chargeItemInfo.Unit = chargeItemInfo.Unit.Replace(",", "，");
                // Only the code before '|' is kept; a value without '|' is kept whole.
                chargeItemInfo.Category_Code = StringHelper.HtmlEncode(Request.Form["ddlCategory"]).Split('|')[0];//所属分类
                // decimal.Parse throws on blank or non-numeric input, which the catch below turns
                // into a "数据赋值及校验失败" message.
                chargeItemInfo.Price = decimal.Parse(Request.Form["txtPrice"]);//非会员价
                chargeItemInfo.Purchase_Price = decimal.Parse(Request.Form["txtPurchasePrice"]);//进价
                chargeItemInfo.Commision_Type = StringHelper.HtmlEncode(Request.Form["ddlCommisionType"]);//提成类型
                // For the None commission type the coefficient is forced to 0 and txtCommisionXS
                // is not parsed, so a blank box there cannot fail.
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    chargeItemInfo.Commision_XS = 0;
                }
                else
                {
                    chargeItemInfo.Commision_XS = decimal.Parse(Request.Form["txtCommisionXS"]);//提成系数
                }
                chargeItemInfo.Is_Support_SaleStrategy = Request.Form["ddlIsSupportSaleStrategy"];//是否支持时价、折扣
                chargeItemInfo.Is_StockManage = Request.Form["ddlStockManage"];//是否管理库存
                chargeItemInfo.Min_Level_Number = decimal.Parse(Request.Form["txtMinLevelNumber"]);//预警下限更新
                // The upper stock level is not on the form and is always fixed at this value.
                chargeItemInfo.Max_Level_Number = 9999999;
                chargeItemInfo.Member_Discount = decimal.Parse(Request.Form["txtMemberDiscount"]);
                chargeItemInfo.Member_Price = decimal.Parse(Request.Form["txtMemberPrice"]);
                chargeItemInfo.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);//备注
                chargeItemInfo.Image = StringHelper.HtmlEncode(Request.Form["txtItemImage"]);

                //数据校验
                if (string.IsNullOrEmpty(chargeItemInfo.Category_Code))
                {
                    errorInfo = "01|[所属分类]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Item_Code))
                {
                    errorInfo = "01|[项目代码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Item_Name))
                {
                    errorInfo = "01|[项目名称]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Input_Code))
                {
                    errorInfo = "01|[输入码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Unit))
                {
                    errorInfo = "01|[单位]该项不能为空!";
                    return false;
                }

                if (string.IsNullOrEmpty(chargeItemInfo.Commision_Type))
                {
                    errorInfo = "01|[提成类型]该项不能为空!";
                    return false;
                }

                // For ratio commissions the coefficient is a fraction, e.g. 0.15 passes and 1.5 is
                // rejected; for amount commissions it is compared with the price, e.g. 120 on a
                // price of 100 is rejected.
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByXS).ToString("d") && chargeItemInfo.Commision_XS > 1)
                {
                    errorInfo = "01|当提成类型为按比例计提时，提成系数不能大于1";
                    return false;
                }
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByMoney).ToString("d") && chargeItemInfo.Commision_XS > chargeItemInfo.Price)
                {
                    errorInfo = "01|当提成类型为按金额计提时，提成系数不能大于项目单价";
                    return false;
                }

                // A discount of 0.9 passes and 1.1 is rejected; exactly 1 means no discount.
                if (chargeItemInfo.Member_Discount > 1)
                {
                    errorInfo = "01|会员折扣不能大于1.";
                    return false;
                }

                // A member price equal to the normal price is allowed; only a higher one fails.
                if (chargeItemInfo.Member_Price > chargeItemInfo.Price)
                {
                    errorInfo = "01|会员价不能大于非会员价.";
                    return false;
                }

                //根据分类代码查找分类
                ChargeItemCategoryDict categoryCon = new ChargeItemCategoryDict();
                ChargeItemCategoryDictInfo category = categoryCon.GetEntity(chargeItemInfo.Category_Code);
                // A null result or an empty category code both mean the category is missing.
                if (category == null || string.IsNullOrEmpty(category.Category_Code))
                {
                    errorInfo = "01|所属分类不存在或已删除！";
                    return false;
                }

                // The item type comes from the stored category, not from the type packed into the
                // dropdown value.
                chargeItemInfo.Item_Type = category.Item_Type;
                // Products always have stock management switched on, whatever the stock dropdown
                // said.
                if (chargeItemInfo.Item_Type == ((int)ChargeItemType.Product).ToString("d"))
                {
                    chargeItemInfo.Is_StockManage = ((int)ChargeItemStockManage.Yes).ToString("d");
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            //2、执行添加
            try
            {
                // These fields are not on the form and are set on the server for every new item.
                chargeItemInfo.Is_BackProcess = "0";
                chargeItemInfo.Status = ((int)ChargeItemStatus.Enabled).ToString("d");
                chargeItemInfo.Is_SysDefine = ((int)DictDataIsSysDefine.No).ToString("d");
                chargeItemInfo.Create_Date = DateTime.Now;
                chargeItemInfo.Operator_Code = this.EmployeeID;
                chargeItemInfo.Operator_Name = this.EmployeeName;

                string errInfo = null;
                // On failure the business layer's message is passed back unchanged.
                bool success = chargeItem.Add(chargeItemInfo, out errInfo);
                if (success)
                {
                    return true;
                }
                else
                {
                    errorInfo = errInfo;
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


        #region Update方法
        /// <summary>
        /// “修改”页面逻辑处理
        /// </summary> 
        /// <returns></returns>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;

            // Written by the render step; a blank or non-numeric key makes int.Parse throw, which
            // is reported as "获取源数据失败".
            string modifyKey = Request.Form["hfKey"];

            string oldItemName = null;//商品名称（用来测试商品名称是否发生了更改）
            string oldItemType = null;//商品类型（用来测试商品类型是否发生了更改）

            try
            {
                // The posted edits are applied onto the stored record, so fields not on the form,
                // such as the item code and shop code, keep their stored values.
                chargeItemInfo = chargeItem.GetEntity(int.Parse(modifyKey),false);

                // Captured before the form overwrites them, so chargeItem.Update receives the
                // previous name and type alongside the new values.
                oldItemName = chargeItemInfo.Item_Name;
                oldItemType = chargeItemInfo.Item_Type;

                // Permission is judged by the stored record's shop code, not by anything posted.
                if (chargeItemInfo.Shop_Code != "000" && chargeItemInfo.Shop_Code != this.ShopCode)
                {
                    errorInfo = "01|您没有修改该记录的权限！";
                    return false;
                }
                if (chargeItemInfo.Shop_Code == "000" && !Privilege.HasGlobalDataPrivs(this.UserID))
                {
                    errorInfo = "01|您没有管理全局商品/项目字典的权限！";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }

            //1、实体数据赋值并验证
            try
            {
                // Same reading and encoding steps as in Add, but without item code, shop code or
                // upper stock level.
                chargeItemInfo.Item_Name = StringHelper.HtmlEncode(Request.Form["txtItemName"]);//项目名称
                chargeItemInfo.Item_Name = chargeItemInfo.Item_Name.Replace(",", "，").Replace("'", "‘").Replace("\"", "“");//防sql注入
                chargeItemInfo.Input_Code = StringHelper.HtmlEncode(Request.Form["txtInputCode"]);//输入码
                chargeItemInfo.Input_Code = chargeItemInfo.Input_Code.ToUpper();
                chargeItemInfo.Unit = StringHelper.HtmlEncode(Request.Form["txtUnit"]);//单位
                chargeItemInfo.Category_Code = StringHelper.HtmlEncode(Request.Form["ddlCategory"]).Split('|')[0];//所属分类
                chargeItemInfo.Price = decimal.Parse(Request.Form["txtPrice"]);//售价
                chargeItemInfo.Purchase_Price = decimal.Parse(Request.Form["txtPurchasePrice"]);//进价
                chargeItemInfo.Commision_Type = StringHelper.HtmlEncode(Request.Form["ddlCommisionType"]);//提成类型
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    chargeItemInfo.Commision_XS = 0;
                }
                else
                {
                    chargeItemInfo.Commision_XS = decimal.Parse(Request.Form["txtCommisionXS"]);//提成系数
                }
                chargeItemInfo.Is_Support_SaleStrategy = Request.Form["ddlIsSupportSaleStrategy"];//是否支持时价、折扣
                chargeItemInfo.Is_StockManage = Request.Form["ddlStockManage"];//是否管理库存
                chargeItemInfo.Min_Level_Number = decimal.Parse(Request.Form["txtMinLevelNumber"]);//预警下限更新
                chargeItemInfo.Member_Discount = decimal.Parse(Request.Form["txtMemberDiscount"]);
                chargeItemInfo.Member_Price = decimal.Parse(Request.Form["txtMemberPrice"]);
                chargeItemInfo.Remark = StringHelper.HtmlEncode(Request.Form["txtRemark"]);//备注
                chargeItemInfo.Image = StringHelper.HtmlEncode(Request.Form["txtItemImage"]);

                if (string.IsNullOrEmpty(chargeItemInfo.Category_Code))
                {
                    errorInfo = "01|[所属分类]该项不能为空!";
                    return false;
                }
                // This checks the stored code, since the form's code box is not read during an
                // update.
                if (string.IsNullOrEmpty(chargeItemInfo.Item_Code))
                {
                    errorInfo = "01|[项目代码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Item_Name))
                {
                    errorInfo = "01|[项目名称]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Input_Code))
                {
                    errorInfo = "01|[输入码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(chargeItemInfo.Unit))
                {
                    errorInfo = "01|[单位]该项不能为空!";
                    return false;
                }


                if (string.IsNullOrEmpty(chargeItemInfo.Commision_Type))
                {
                    errorInfo = "01|[提成类型]该项不能为空!";
                    return false;
                }

                // The same commission bounds apply here: at most 1 for ratio commissions, and at
                // most the price for amount commissions.
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByXS).ToString("d") && chargeItemInfo.Commision_XS > 1)
                {
                    errorInfo = "01|当提成类型为按比例计提时，提成系数不能大于1";
                    return false;
                }
                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.ByMoney).ToString("d") && chargeItemInfo.Commision_XS > chargeItemInfo.Price)
                {
                    errorInfo = "01|当提成类型为按金额计提时，提成系数不能大于项目单价";
                    return false;
                }


                if (chargeItemInfo.Member_Discount > 1)
                {
                    errorInfo = "01|会员折扣不能大于1.";
                    return false;
                }

                if (chargeItemInfo.Member_Price > chargeItemInfo.Price)
                {
                    errorInfo = "01|会员价不能大于非会员价.";
                    return false;
                }

                if (chargeItemInfo.Commision_Type == ((int)ChargeItemCommisionType.None).ToString("d"))
                {
                    chargeItemInfo.Commision_XS = 0;
                }

                //根据分类代码查找分类
                ChargeItemCategoryDict categoryCtrl = new ChargeItemCategoryDict();
                ChargeItemCategoryDictInfo category = categoryCtrl.GetEntity(chargeItemInfo.Category_Code);
                if (category == null || string.IsNullOrEmpty(category.Category_Code))
                {
                    errorInfo = "01|所属分类不存在或已删除！";
                    return false;
                }

                // As in Add, the type follows the category, and switching to a product category
                // forces stock management on.
                chargeItemInfo.Item_Type = category.Item_Type;
                if (chargeItemInfo.Item_Type == ((int)ChargeItemType.Product).ToString("d"))
                {
                    chargeItemInfo.Is_StockManage = ((int)ChargeItemStockManage.Yes).ToString("d");
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            //2、执行更新
            try
            {
                string errInfo = null;
                // The old name and type go to the business layer together with the edited record.
                bool success = chargeItem.Update(chargeItemInfo, oldItemName, oldItemType, out errInfo);
                if (success)
                {
                    return true;
                }
                else
                {
                    errorInfo = errInfo;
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
    }
}
