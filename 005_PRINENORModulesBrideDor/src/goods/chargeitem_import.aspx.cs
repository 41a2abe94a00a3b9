/*
 * Imports charge items from an uploaded Excel sheet over two postbacks. The check button saves the
 * upload under a timestamped name in a server temp folder and keeps its path in ViewState. It then
 * loads the file into a DataTable and validates the rows, stopping at the first bad one; a full
 * pass is the only way to enable the import button and the shop option. The import button reads
 * the same file back from that path, maps the text labels to enum codes and creates missing
 * categories as needed. It adds each row as a separate item and collects per-row failures into a
 * table stored in Session for the error-list page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Data;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_import : BasePage_Edit
    {
        protected global::System.Web.UI.WebControls.FileUpload fuFile;
        /// <summary>
        /// Import option: value "1" files the new items under shop code "000", and any other value
        /// files them under the current shop (see btnSubmit_Click).
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlImportOption;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_note;
        protected global::System.Web.UI.WebControls.Label lblNote;
        protected global::System.Web.UI.WebControls.Button btnSubmit;

        #region declare　viewstate

        /// <summary>
        /// 上传的文件的物理路径
        /// </summary>
        private string FilePhyPath
        {
            // Reads ViewState directly, so the key must already exist when this runs; ToString on
            // a missing entry would throw, which is why Page_Load seeds an empty string on the
            // first request.
            get { return this.ViewState["FilePhyPath"].ToString(); }
            set { this.ViewState["FilePhyPath"] = value; }
        }

        #endregion

        #region event handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // On the first request the path is seeded and both the import button and the shop
            // option start disabled. They are enabled only by a passing check in
            // btnCheckData_Click, and ViewState carries that state across later postbacks.
            if (!Page.IsPostBack)
            {
                FilePhyPath = "";
                //初始化导入按钮状态为disabled
                btnSubmit.Enabled = false;
                ddlImportOption.Enabled = false;
            }
        }
        
        /// <summary>
        /// 校验数据
        /// </summary>
        protected void btnCheckData_Click(object sender, EventArgs e)
        {
            // The client-supplied file name is used only to read its extension.
            string fileName = fuFile.PostedFile.FileName;
            if (fileName == "" || fileName == null)
            {
                JsHelper2013.Alert(this.ClientScript, this, "请选择好Excel数据文件！");
                return;
            }

            string[] excelPostFix = { "xls", "xlsx" };
            // Keeps everything after the last dot and lowercases it, so "Items.XLSX" gives "xlsx".
            // A name with no dot gives LastIndexOf -1, so nothing is removed and the whole name is
            // compared against the list.
            string postFix = fileName.Remove(0, fileName.LastIndexOf(".") + 1).ToLower();
            if (Array.IndexOf(excelPostFix, postFix) == -1)//Excel数据文件扩展名为.xls或.xlsx
            {
                JsHelper2013.Alert(this.ClientScript, this, "文件格式错误，Excel数据文件的扩展名应为.xls或.xlsx！");
                return;
            }

            //为避免文件被其它用户同名覆盖，将保存在服务端的Excel数据文件名使用时间的形式命名
            string serverSideFileName = System.DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "." + postFix;

            string serverSideFilePhyPath = "";
            //先将文件保存在服务器上，然后取出该文件加载出来的数据
            //保存文件
            try
            {
                // Server.MapPath turns the application-root path into a physical folder, which is
                // created on first use.
                string directory = Server.MapPath("/modules/lanrarel/temp/upload");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                serverSideFilePhyPath = directory + "\\" + serverSideFileName;
                fuFile.PostedFile.SaveAs(serverSideFilePhyPath);
                // The path is stored only after SaveAs succeeds, so a failed save leaves the
                // earlier value in ViewState. btnSubmit_Click later reads the file back from this
                // path instead of receiving the upload again.
                FilePhyPath = serverSideFilePhyPath;
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "上传失败：" + exp.Message;
            }

            //从上传的数据文件中获得数据
            DataTable dtExcelData = null;
            try
            {
                // The loop below addresses columns by their header text, so a sheet lacking one of
                // those headers makes the DataRow indexer throw ArgumentException, which is
                // reported by the catch at the end of the check.
                dtExcelData = ExcelHelper.LoadExcelFileToDataTable(serverSideFilePhyPath);//加载Excel数据
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + exp.Message;
            }

            //对读取出来的数据进行校验（导入之前的校验）
            try
            {
                if (dtExcelData == null || dtExcelData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "数据文件中内容为空！";
                }

                // Starts at 1 and is incremented before each row, so the first DataRow is reported
                // as row 2; that matches the sheet when row 1 holds the headers.
                int rowNoCounter = 1;
                foreach (DataRow dr in dtExcelData.Rows)
                {
                    rowNoCounter++;

                    //数据类型
                    string itemType = dr["项目类型"].ToString();
                    //所属分类
                    string itemCategory = dr["所属分类"].ToString();
                    //名称
                    string itemName = dr["项目名称"].ToString();
                    //单位
                    string unit = dr["单位"].ToString();
                    //价格
                    string price = dr["单价"].ToString();
                    //提成类型
                    string commisionType = dr["提成类型"].ToString();
                    //提成系数/金额
                    string commissionXSOrMaxValue = dr["提成系数/金额"].ToString();
                    //会员折扣
                    string memberDiscount = dr["会员折扣"].ToString();

                    // The item type must equal one of five fixed labels exactly, since Equals is
                    // case- and whitespace-sensitive. The first failing row ends the whole check
                    // through ShowCheckErrorInfo, which disables the import button.
                    if (string.IsNullOrEmpty(itemType))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "项目类型不能为空！");
                        return;
                    }
                    else if (!string.IsNullOrEmpty(itemType) && (!itemType.Equals("服务") && !itemType.Equals("商品") && !itemType.Equals("菜品") && !itemType.Equals("半成品/原料") && !itemType.Equals("消耗品/耗材")))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "项目类型必须为“服务”、“商品”、“半成品/原料”、“”或“消耗品/耗材”！");
                        return;
                    }
                    // Only the category is trimmed before the blank test, so a cell of spaces
                    // fails here, while the name and unit checks count spaces as content.
                    if (string.IsNullOrEmpty(itemCategory.Trim()))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "所属分类不能为空");
                        return;
                    }
                    // Length limits use StringHelper.GetStrBytes: a name above 250 or a unit above
                    // 20 is rejected.
                    if (string.IsNullOrEmpty(itemName))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "名称不能为空！");
                        return;
                    }
                    else if (StringHelper.GetStrBytes(itemName) > 250)
                    {
                        ShowCheckErrorInfo(rowNoCounter, "名称超长，不能超过25个汉字或50个英文字符！");
                        return;
                    }
                    if (string.IsNullOrEmpty(unit))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "单位不能为空！");
                        return;
                    }
                    else if (StringHelper.GetStrBytes(unit) > 20)
                    {
                        ShowCheckErrorInfo(rowNoCounter, "单位超长，不能超过10个汉字或20个英文字符！");
                        return;
                    }
                    // Price is required and must pass DataValidator.IsDecimal, because
                    // btnSubmit_Click later hands it to decimal.Parse.
                    if (string.IsNullOrEmpty(price))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "单价不能为空！");
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(price) && !DataValidator.IsDecimal(price))
                        {
                            ShowCheckErrorInfo(rowNoCounter, "单价不是有效的金额数字！");
                            return;
                        }
                    }
                    // Commission type may be blank; when filled, it must be one of the three
                    // commission labels.
                    if (!string.IsNullOrEmpty(commisionType) && !commisionType.Equals("不计提") && !commisionType.Equals("按比例计提") && !commisionType.Equals("按金额计提"))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "如果提成类型不为空，那么其值必须为“不计提”、“按比例计提”或“按金额计提”！");
                        return;
                    }
                    // The coefficient is checked only when present. It must be numeric, and it
                    // must lie in 0..1 only when the type is the by-ratio label. For example, 1.5
                    // fails under by-ratio but passes under by-amount or a blank type.
                    if (!string.IsNullOrEmpty(commissionXSOrMaxValue))
                    {
                        if (!DataValidator.IsDecimal(commissionXSOrMaxValue))
                        {
                            ShowCheckErrorInfo(rowNoCounter, "提成系数不是有效的数字！");
                            return;
                        }
                        else
                        {
                            if (commisionType != "不计提")
                            {
                                if (commisionType == "按比例计提")
                                {
                                    float commissionXS = float.Parse(commissionXSOrMaxValue);
                                    if (commissionXS < 0 || commissionXS > 1)
                                    {
                                        ShowCheckErrorInfo(rowNoCounter, "提成系数必须为0 ~ 1之间的数字！");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    // Member discount is optional, but when given it must be numeric and within
                    // 0..1 inclusive: 0.85 passes and 1.2 fails.
                    if (!string.IsNullOrEmpty(memberDiscount))
                    {
                        if (!DataValidator.IsDecimal(memberDiscount))
                        {
                            ShowCheckErrorInfo(rowNoCounter, "会员折扣不是有效的数字！");
                            return;
                        }
                        float discount = float.Parse(memberDiscount);
                        if (discount < 0 || discount > 1)
                        {
                            ShowCheckErrorInfo(rowNoCounter, "会员折扣必须为0 ~ 1之间的数字！");
                            return;
                        }
                    }
                }

                //记录校验通过的结果
                ClearCheckErrorInfo();
                // Reached only when every row passed. ClearCheckErrorInfo has hidden the note and
                // enabled submit, and the shop option is enabled here as well.
                JsHelper2013.Alert(this.ClientScript, this, "数据校验通过！");
                btnSubmit.Enabled = true;
                ddlImportOption.Enabled = true;
            }
            catch (Exception exp)
            {
                // Any exception during the check, such as a missing header column or a null table,
                // shows its message and disables both controls again.
                tr_note.Visible = true;
                lblNote.Text = "校验Excel数据时发生异常：" + exp.Message;
                lblNote.ForeColor = System.Drawing.Color.Black;
                btnSubmit.Enabled = false;
                ddlImportOption.Enabled = false;
            }
        }

        /// <summary>
        /// 显示校验失败原因
        /// </summary>
        /// <param name="rowNo">第几行导致的校验失败</param>
        /// <param name="errorMsg"></param>
        private void ShowCheckErrorInfo(int rowNo, string errorMsg)
        {
            // Shows the failing row number and reason in red and disables the import button, so
            // the file must pass a fresh check before it can be imported.
            tr_note.Visible = true;
            lblNote.Text = "校验未通过：第 " + rowNo + " 行：" + errorMsg;
            lblNote.ForeColor = System.Drawing.Color.Red;
            btnSubmit.Enabled = false;
        }
        /// <summary>
        /// 清空校验失败原因
        /// </summary>
        private void ClearCheckErrorInfo()
        {
            // Hides the note and re-enables the import button; in this page it is called only
            // after every row has passed.
            tr_note.Visible = false;
            lblNote.Text = "";
            lblNote.ForeColor = System.Drawing.Color.Black;
            btnSubmit.Enabled = true;
        }

        /// <summary>
        /// 执行数据导入操作
        /// </summary>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            // An empty path means no upload was saved in this page's ViewState, for example right
            // after a fresh page load, so the user is sent back to the check.
            if (string.IsNullOrEmpty(FilePhyPath))
            {
                JsHelper2013.Alert(this.ClientScript, this, "请重新校验数据后再执行导入！");
                return;
            }

            //从上传的数据文件中获得数据
            DataTable dtExcelData = null;
            try
            {
                // The file is read again from disk and its rows are not re-validated here, so the
                // label mappings below rely on the earlier check.
                dtExcelData = ExcelHelper.LoadExcelFileToDataTable(FilePhyPath);//加载Excel数据
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + exp.Message;
            }
            string shopCode = "";
            // Option "1" stores the items under shop code "000", the code the stock import also
            // matches alongside the current shop; any other value uses this shop's code.
            if (ddlImportOption.SelectedValue == "1")
            {
                shopCode = "000";
            }
            else
            {
                shopCode = base.ShopCode;
            }

            try
            {
                //对读取出来的数据进行校验（导入之前的校验）
                if (dtExcelData == null || dtExcelData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "Excel数据文件中内容为空！";
                }

                #region import data to database

                // Categories are loaded once and matched in memory by name and item type. The
                // table is reloaded after each auto-created category so that later rows with the
                // same category reuse it.
                ChargeItemCategoryDict chargeItemCategoryDictBll = new ChargeItemCategoryDict();
                DataTable dtCategory = chargeItemCategoryDictBll.GetDataList("", "Category_Code ASC");
                ChargeItemDictInfo model = null;

                ChargeItemDict chargeItemDictBll = new ChargeItemDict();
                // importCnt counts every data row and is compared with importOKCnt to choose
                // between the all-succeeded message and the partial-failure message.
                int importCnt = dtExcelData.Rows.Count;
                int importOKCnt = 0, importFailedCnt = 0;
                // Failed rows are collected as a name plus a reason and are later put into Session
                // for the error-list page.
                DataTable dtImportFailedData = new DataTable();
                dtImportFailedData.Columns.Add(new DataColumn("名称"));
                dtImportFailedData.Columns.Add(new DataColumn("导入失败原因"));
                foreach (DataRow dr in dtExcelData.Rows)
                {
                    //数据类型
                    string itemType = dr["项目类型"].ToString();
                    //所属分类
                    string itemCategory = dr["所属分类"].ToString();
                    string itemCategoryCode = "";
                    //项目名称
                    string itemName = dr["项目名称"].ToString();
                    //单位
                    string unit = dr["单位"].ToString();
                    //价格
                    string price = dr["单价"].ToString();
                    //提成类型
                    string commisionType = dr["提成类型"].ToString();
                    //提成系数/金额
                    string commissionXSOrMaxValue = dr["提成系数/金额"].ToString();
                    //会员折扣
                    string memberDiscount = dr["会员折扣"].ToString();

                    // Maps each type label to its ChargeItemType number as a string via
                    // ToString("d"); any label not in this list passes through unchanged.
                    if (itemType == "服务")
                        itemType = Convert.ToInt32(ChargeItemType.ServiceItem).ToString("d");
                    else if (itemType == "商品")
                        itemType = Convert.ToInt32(ChargeItemType.Product).ToString("d");
                    else if (itemType == "菜品")
                        itemType = Convert.ToInt32(ChargeItemType.Food).ToString("d");
                    else if (itemType == "半成品/原料")
                        itemType = Convert.ToInt32(ChargeItemType.Meterials).ToString("d");
                    else if (itemType == "消耗品/耗材")
                        itemType = Convert.ToInt32(ChargeItemType.Xiaohaopin).ToString("d");


                    // Looks up the category by name and numeric item type, with quotes doubled by
                    // EscapeQuote. The same category name under two item types is therefore
                    // treated as two separate categories.
                    DataRow[] targetCategoryRows = dtCategory.Select("Category_Name='" + EscapeQuote(itemCategory) + "' AND Item_Type='" + EscapeQuote(itemType) + "'");
                    if (targetCategoryRows != null && targetCategoryRows.Length > 0)
                        itemCategoryCode = targetCategoryRows[0]["Category_Code"].ToString();
                    else//如果不存在就添加一个新分类
                    {
                        // When nothing matches, an enabled, non-system category is created with a
                        // null code; the code generated by Add is returned through
                        // newItemCategoryCode.
                        PRINENOR.Modules.BrideDor.Core.Model.Goods.ChargeItemCategoryDictInfo newItemCategory = new PRINENOR.Modules.BrideDor.Core.Model.Goods.ChargeItemCategoryDictInfo();
                        newItemCategory.Category_Code = null;//自动生成的分类编码
                        newItemCategory.Category_Name = itemCategory;
                        newItemCategory.Is_SysDefine = Convert.ToInt32(DictDataIsSysDefine.No).ToString("d");
                        newItemCategory.Item_Type = itemType;
                        newItemCategory.Status = Convert.ToInt32(ChargeItemCategoryStatus.Enabled).ToString("d");
                        string errorMsg0 = null;
                        string newItemCategoryCode = null;
                        bool flag0 = chargeItemCategoryDictBll.Add(newItemCategory, true, out newItemCategoryCode, out errorMsg0);
                        // If the category cannot be created, the row is logged as failed and
                        // skipped, and no item is added for it.
                        if (false == flag0)
                        {
                            importFailedCnt++;
                            DataRow targetRow = dtImportFailedData.NewRow();
                            targetRow["名称"] = itemName;
                            targetRow["导入失败原因"] = "自动创建分类“" + itemCategory + "”失败：" + errorMsg0;
                            dtImportFailedData.Rows.Add(targetRow);
                            continue;
                        }
                        else
                        {
                            //重新加载分类字典
                            dtCategory = chargeItemCategoryDictBll.GetDataList("", "Category_Code ASC");
                        }

                        itemCategoryCode = newItemCategoryCode;
                    }

                    // An empty coefficient becomes 0, whatever the commission type.
                    if (string.IsNullOrEmpty(commissionXSOrMaxValue))
                    {
                        commissionXSOrMaxValue = "0";
                    }
                    // A blank type and the no-commission label both map to
                    // ChargeItemCommisionType.None; the by-ratio and by-amount labels map to ByXS
                    // and ByMoney.
                    if (string.IsNullOrEmpty(commisionType))
                        commisionType = Convert.ToInt32(ChargeItemCommisionType.None).ToString("d");
                    else if (commisionType == "不计提")
                        commisionType = Convert.ToInt32(ChargeItemCommisionType.None).ToString("d");
                    else if (commisionType == "按比例计提")
                        commisionType = Convert.ToInt32(ChargeItemCommisionType.ByXS).ToString("d");
                    else if (commisionType == "按金额计提")
                        commisionType = Convert.ToInt32(ChargeItemCommisionType.ByMoney).ToString("d");
                    // A blank discount becomes 1, the top of the 0..1 range the check accepts.
                    if (string.IsNullOrEmpty(memberDiscount))
                        memberDiscount = "1";
                    // Each row has its own try, so one failing parse or Add is logged and the loop
                    // moves on. A false result from Add is turned into an exception so it reaches
                    // the same handler.
                    try
                    {
                        model = new ChargeItemDictInfo();
                        model.Item_Type = itemType;
                        // A new item code is requested for every row, and the input code is
                        // derived from the name by CodeChangeHelper.GetPinYinCodeUpper.
                        model.Item_Code = chargeItemDictBll.GetNewItemCode();
                        model.Item_Name = itemName;
                        model.Input_Code = CodeChangeHelper.GetPinYinCodeUpper(model.Item_Name);
                        model.Unit = unit;
                        model.Price = decimal.Parse(price);
                        // Imported items start with a purchase price of 0 and stock management
                        // off. The commission coefficient, already defaulted to "0" when blank, is
                        // parsed as a decimal.
                        model.Purchase_Price = 0.0M;
                        model.Create_Date = DateTime.Now;
                        model.Operator_Code = EmployeeID;
                        model.Operator_Name = EmployeeName;
                        model.Commision_Type = commisionType;
                        model.Commision_XS = decimal.Parse(commissionXSOrMaxValue);
                        model.Is_Support_SaleStrategy = Convert.ToInt32(ChargeItemSaleSupport.Yes).ToString("d");
                        model.Is_SysDefine = "0";
                        model.Remark = "";
                        model.Member_Discount = decimal.Parse(memberDiscount);
                        model.Status = Convert.ToInt32(ChargeItemStatus.Enabled).ToString("d");
                        model.Shop_Code = shopCode;
                        model.Is_BackProcess = "0";
                        model.Is_StockManage = Convert.ToInt32(ChargeItemStockManage.No).ToString("d");
                        model.Is_Support_Comment = "1";
                        model.Category_Code = itemCategoryCode;
                        string errorMsg = null;
                        bool flag = chargeItemDictBll.Add(model, out errorMsg);
                        if (flag)
                        {
                            importOKCnt++;
                        }
                        else
                        {
                            throw new Exception(errorMsg);
                        }
                    }
                    catch (Exception exp)
                    {
                        importFailedCnt++;
                        DataRow targetRow = dtImportFailedData.NewRow();
                        targetRow["名称"] = itemName;
                        targetRow["导入失败原因"] = exp.Message;
                        dtImportFailedData.Rows.Add(targetRow);
                    }
                }

                tr_note.Visible = true;
                // Full success disables the button and deletes the temporary upload, ignoring any
                // error from the delete. With, say, 10 rows and 8 added, the else branch instead
                // reports 8 succeeded and 2 failed, and the file is kept.
                if (importOKCnt == importCnt)
                {
                    ShowNoteInfo("导入完毕！共 " + importCnt.ToString() + " 条记录， 全部导入成功！", System.Drawing.Color.Green);
                    btnSubmit.Enabled = false;
                    //删除为了导入临时上传的数据文件
                    try
                    {
                        File.Delete(FilePhyPath);
                    }
                    catch
                    {

                    }
                }
                else
                {
                    // The failed-row table goes into Session under the key that
                    // chargeitem_importerrors reads, and the note's link calls viewerrors() in the
                    // page script to show it.
                    Session["GOODS_DICT_IMPORTERRORS"] = dtImportFailedData;
                    ShowNoteInfo("导入完毕！共 " + importCnt.ToString() + " 条记录， 成功导入 " + importOKCnt.ToString() + " 条，失败 " + importFailedCnt.ToString() + " 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", System.Drawing.Color.Red);
                }

                #endregion
            }
            catch (Exception exp)
            {
                // Errors outside the per-row try, such as a null table after a failed load or a
                // failing category query, end the import here. Rows already added are not undone
                // by this handler.
                ShowNoteInfo("导入数据时发生异常：" + exp.Message, System.Drawing.Color.Red);
            }
        }

        /// <summary>
        /// 显示导入结果
        /// </summary>
        /// <param name="noteMsg"></param>
        /// <param name="color"></param>
        private void ShowNoteInfo(string noteMsg, System.Drawing.Color color)
        {
            // Unlike ShowCheckErrorInfo, this takes its color from the caller and leaves the
            // import button as it is.
            tr_note.Visible = true;
            lblNote.Text = noteMsg;
            lblNote.ForeColor = color;
        }

        /// <summary>
        /// 转义筛选条件中的单引号
        /// </summary>
        private static string EscapeQuote(string value)
        {
            // Doubles single quotes before a value is placed inside a quoted DataTable.Select
            // filter, so "Men's" becomes "Men''s"; null becomes empty.
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
