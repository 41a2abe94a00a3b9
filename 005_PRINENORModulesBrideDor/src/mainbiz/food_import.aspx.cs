/*
 * Imports food menu items from an uploaded Excel sheet in two postbacks. The check button saves
 * the upload to a temp folder, keeps its path in view state, and checks each row. Only when every
 * row passes are the import button and import-option list turned on. The import button reloads the
 * saved file and creates any missing food category. It then adds one item per row, collecting
 * failures into a table that it puts in session for the error-listing page. The check and import
 * steps read the same column headings and share the label helpers at the end of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using System.IO;
using PRINENOR.Modules.BrideDor.Core.Enums;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using System.Globalization;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public partial class food_import : BasePage_Edit
    {
        /// <summary>
        /// Kept in view state so the import click, on a later postback, can reopen the file saved
        /// by the check click; the getter calls ToString on the entry, so it relies on the
        /// first-load assignment below having stored a value.
        /// </summary>
        private string FilePhyPath
        {
            get
            {
                return ViewState["FilePhyPath"].ToString();
            }
            set
            {
                ViewState["FilePhyPath"] = value;
            }
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            //正在加载页面
            if (!Page.IsPostBack)
            {
                // Starts as empty so the import click can detect that no file has been checked
                // yet.
                FilePhyPath = "";

                //默认情况下，导入按钮不可用
                btnSubmit.Enabled = false;
                //默认情况下，导入选项按钮不可用
                ddlImportOption.Enabled = false;
            }
        }

        protected void btnCheckData_Click(object sender, EventArgs e)
        {
            // The client-side file name is used only to test for emptiness and to take the
            // extension; the saved copy gets a new name below.
            string filePhyPath = fuFile.PostedFile.FileName;
            if (filePhyPath == "" || filePhyPath == null)
            {
                JsHelper2013.Alert(this.ClientScript, this, "请选择好Excel数据文件！");
                return;
            }

            string[] allowFileExtName = { "xls", "xlsx" };

            //上传文件的扩展名
            string fileExtName = filePhyPath.Remove(0, filePhyPath.LastIndexOf(".") + 1).ToLower();

            // The extension is everything after the last dot, lower-cased, so "Menu.XLSX" gives
            // "xlsx"; a name with no dot keeps its whole text, which then fails this test.
            if (Array.IndexOf(allowFileExtName, fileExtName) == -1)
            {
                JsHelper2013.Alert(this.ClientScript, this, "文件格式错误，Excel数据文件的扩展名应为.xls或.xlsx！");
                return;
            }


            // The saved name is a 14-digit local timestamp to the second plus the original
            // extension.
            string randomFileName = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + "." + fileExtName;
            string filePhyUploadPath = "";

            string fileUploadDirName;
            try
            {
                //文件目录路径

                fileUploadDirName = Server.MapPath("/modules/lanrarel/temp/upload");

                // The upload folder is created on first use so SaveAs has a directory to write
                // into.
                if (!Directory.Exists(fileUploadDirName))
                {
                    Directory.CreateDirectory(fileUploadDirName);
                }

                filePhyUploadPath = fileUploadDirName + "\\" + randomFileName;

                // Only after a successful save is the path remembered for the import step.
                fuFile.PostedFile.SaveAs(filePhyUploadPath);
                this.FilePhyPath = filePhyUploadPath;

            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "上传失败：" + exp.Message;
            }

            //读取文件全部内容
            DataTable dataTable = null;
            try
            {
                // Reads the whole sheet into a DataTable; failures are shown in the note row.
                dataTable = ExcelHelper.LoadExcelFileToDataTable(filePhyUploadPath);
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + exp.Message;
            }

            //校验Excel文件是否正确
            try
            {
                // A table with one row or fewer is reported as having no content.
                if (dataTable == null || dataTable.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "数据文件中内容为空！";
                }

                // Starts at 1 and is incremented before each row is checked, so the first data row
                // is reported as row 2.
                int rowNo = 1;
                foreach (DataRow row in dataTable.Rows)
                {
                    rowNo++;



                    // Every row is checked as a food item; the type code is the enum's integer
                    // value as a decimal string.
                    string itemType = ((Int32)ChargeItemType.Food).ToString("d");
                    // Each value is read by column heading, so a sheet missing any of these
                    // headings throws and lands in the outer catch.
                    string categoryName = row["所属分类"].ToString();
                    string itemName = row["菜品名称"].ToString();
                    string itemUnit = row["单位"].ToString();
                    string itemPrice = row["单价"].ToString();
                    string commisionType = "";

                    commisionType = row["提成类型"].ToString();
                    string commisionXS = row["提成系数/金额"].ToString();
                    string memberDiscount = row["会员折扣"].ToString();



                    #region 检查字段长度和数据格式

                    //检查分类的长度
                    if (string.IsNullOrEmpty(categoryName.Trim()))
                    {
                        // Each failed check shows its message with the row number and stops at the
                        // first bad row, leaving the import button disabled.
                        ShowCheckErrorInfo(rowNo, "所属分类不能为空");
                        return;
                    }


                    #region 检查菜品名称

                    //如果菜品名称为空，
                    if (string.IsNullOrEmpty(itemName))
                    {
                        ShowCheckErrorInfo(rowNo, "名称不能为空！");
                        return;
                    }

                    //检查长度
                    if (StringHelper.GetStrBytes(itemName) > 250)
                    {
                        // The limit is on the byte count from StringHelper.GetStrBytes, not on the
                        // character count.
                        ShowCheckErrorInfo(rowNo, "名称超长，不能超过25个汉字或50个英文字符！");
                        return;
                    }

                    #endregion

                    #region 检查单位

                    //如果单位为空，
                    if (string.IsNullOrEmpty(itemUnit))
                    {
                        ShowCheckErrorInfo(rowNo, "单位不能为空！");
                        return;
                    }

                    //检查长度
                    if (StringHelper.GetStrBytes(itemUnit) > 20)
                    {
                        // Units are limited to 20 by the same byte count.
                        ShowCheckErrorInfo(rowNo, "单位超长，不能超过10个汉字或20个英文字符！");
                        return;
                    }

                    #endregion

                    #region 检查单价

                    //如果单价为空，
                    if (string.IsNullOrEmpty(itemPrice))
                    {
                        ShowCheckErrorInfo(rowNo, "单价不能为空！");
                        return;
                    }

                    //如果单价不为空，但不是有效的金额数字，
                    if (!string.IsNullOrEmpty(itemPrice) && !DataValidator.IsDecimal(itemPrice))
                    {
                        // The price must be parseable by DataValidator.IsDecimal, since the import
                        // step parses it with decimal.Parse.
                        ShowCheckErrorInfo(rowNo, "单价不是有效的金额数字！");
                        return;
                    }

                    #endregion

                    #region 检查提成类型、提成系数/金额

                    //如果提成类型不为空，
                    if (!string.IsNullOrEmpty(commisionType) &&
                        commisionType.Equals("不计提") == false && commisionType.Equals("按比例计提") == false && commisionType.Equals("按金额计提") == false)
                    {
                        // A non-empty commission type must be one of the three exact Chinese
                        // labels that the import step later maps to enum codes.
                        ShowCheckErrorInfo(rowNo, "如果提成类型不为空，那么其值必须为“不计提”、“按比例计提”或“按金额计提”！");
                        return;
                    }
                    else
                    {
                        //如果提成系数/金额不为空，
                        if (!string.IsNullOrEmpty(commisionXS))
                        {
                            //如果提成系数/金额不是有效的数字，
                            if (!VA.Utils.DataValidator.IsDecimal(commisionXS))
                            {
                                // The factor or amount is checked only when present; empty is
                                // later imported as 0.
                                ShowCheckErrorInfo(rowNo, "提成系数不是有效的数字！");
                                return;
                            }

                            //如果是按比例计提系数，那么
                            if (commisionType == "按比例计提")
                            {
                                // Only a proportional commission is range-checked: "0.05" passes,
                                // "1.5" fails; an amount commission may be any decimal.
                                float commsionXSFlag = float.Parse(commisionXS);

                                //如果提成系数/金额不在[0 ~ 1]以内，
                                if (commsionXSFlag < 0 || commsionXSFlag > 1)
                                {
                                    ShowCheckErrorInfo(rowNo, "提成系数必须为0 ~ 1之间的数字！");
                                    return;
                                }
                            }
                        }
                    }

                    #endregion

                    #region 检查会员折扣

                    //如果会员折扣不为空，
                    if (!string.IsNullOrEmpty(memberDiscount))
                    {
                        //如果会员折扣不是有效的数字，
                        if (!VA.Utils.DataValidator.IsDecimal(memberDiscount))
                        {
                            ShowCheckErrorInfo(rowNo, "会员折扣不是有效的数字！");
                            return;
                        }
                        else
                        {
                            // A present discount must lie in 0 to 1, for example 0.9; an empty one
                            // is later imported as 1.
                            float rmemberDiscount = float.Parse(memberDiscount);

                            //如果折扣不在 [0 ~ 1] 以内，
                            if (rmemberDiscount < 0 || rmemberDiscount > 1)
                            {
                                ShowCheckErrorInfo(rowNo, "会员折扣必须为0 ~ 1之间的数字！");
                                return;
                            }
                        }
                    }

                    #endregion

                    #endregion
                }

                // Reached only when every row passed, so this clears the note and enables both the
                // import button and the shop option.
                ClearCheckErrorInfo();
                JsHelper2013.Alert(this.ClientScript, this, "数据校验通过！");
                //开启导入按钮
                btnSubmit.Enabled = true;
                //开启导入选项按钮
                ddlImportOption.Enabled = true;

            }
            catch (Exception exp)
            {
                // Any exception during checking, such as a missing column, turns both import
                // controls back off.
                tr_note.Visible = true;
                lblNote.Text = "校验Excel数据时发生异常：" + exp.Message;
                lblNote.ForeColor = System.Drawing.Color.Black;
                //禁用导入按钮
                btnSubmit.Enabled = false;
                //禁用导入选项按钮
                ddlImportOption.Enabled = false;
            }


        }

        //展示数据校验错误信息
        private void ShowCheckErrorInfo(int rowNo, string errorMsg)
        {
            tr_note.Visible = true;
            // Shows the failing row and reason in red and disables import so an unchecked file
            // cannot be submitted.
            lblNote.Text = "校验未通过：第 " + rowNo + " 行：" + errorMsg;
            lblNote.ForeColor = System.Drawing.Color.Red;
            //禁用导入按钮
            btnSubmit.Enabled = false;
        }

        //清除数据校验错误信息
        private void ClearCheckErrorInfo()
        {
            // Hides the note and enables import; called only after all rows pass.
            tr_note.Visible = false;
            lblNote.Text = "";
            lblNote.ForeColor = System.Drawing.Color.Black;
            //开启导入按钮
            btnSubmit.Enabled = true;
        }

        //提交导入事件
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            #region 导入校验

            //检查导入文件是否存在
            if (string.IsNullOrEmpty(FilePhyPath))
            {
                // Guards against submitting before a successful check has saved and remembered a
                // file.
                JsHelper2013.Alert(this.ClientScript, this, "请重新校验数据后再执行导入！");
                return;
            }

            //读取文件全部内容
            DataTable dataTable = null;
            try
            {
                // Reloads the saved file rather than trusting the earlier check, so rows are read
                // again here.
                dataTable = ExcelHelper.LoadExcelFileToDataTable(FilePhyPath);
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + exp.Message;
            }

            #endregion

            #region 执行数据导入操作

            //设置默认的门店编码
            string shopCode = "";
            // Option value "1" assigns items to shop code "000"; any other choice uses the current
            // page's ShopCode.
            if (ddlImportOption.SelectedValue == "1")
            {
                shopCode = "000";
            }
            else
            {
                shopCode = this.ShopCode;
            }

            try
            {
                if (dataTable == null || dataTable.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "Excel数据文件中内容为空！";
                }

                // All categories are loaded once and searched in memory for each row.
                ChargeItemCategoryDict itemCategoryDictInstance = new ChargeItemCategoryDict();

                //取得当前系统所有的菜品分类
                DataTable categoryList = itemCategoryDictInstance.GetDataList("", "Category_Code ASC");

                //声明一个菜品信息实例变量
                ChargeItemDictInfo itemInfo = null;
                ChargeItemDict itemInstance = new ChargeItemDict();
                // Every row of the loaded table counts toward the total, and each row ends up
                // either imported or counted as an error.
                int totalRows = dataTable.Rows.Count, importedRows = 0, errorRows = 0;

                #region 生成错误表结构

                // Two columns are filled for each failed row: the item name and the failure
                // reason. The error page binds this table.
                DataTable importErrors = new DataTable();
                importErrors.Columns.Add(new DataColumn("名称"));
                importErrors.Columns.Add(new DataColumn("导入失败原因"));

                #endregion

                //遍历文件中的所有行
                foreach (DataRow row in dataTable.Rows)
                {
                    #region 读取行中的数据

                    string itemType = ((Int32)ChargeItemType.Food).ToString("d");
                    string categoryName = row["所属分类"].ToString();
                    string categoryCode = "";
                    string itemName = row["菜品名称"].ToString();
                    string itemUnit = row["单位"].ToString();
                    string itemPrice = row["单价"].ToString();
                    string commisionType = "";

                    commisionType = row["提成类型"].ToString();
                    string commisionXS = row["提成系数/金额"].ToString();
                    string memberDiscount = row["会员折扣"].ToString();


                    #endregion

                    #region 创建新数据行

                    //从分类表中取出对应的分类
                    DataRow[] dataRows = categoryList.Select("Category_Name='" + categoryName.Replace("'", "''") + "' AND Item_Type='" + itemType + "'");

                    //如果分类存在，那么
                    if (dataRows != null && dataRows.Length > 0)
                    {
                        // The first category matching both name and food type supplies the code;
                        // the name has its single quotes doubled for the Select filter.
                        categoryCode = dataRows[0]["Category_Code"].ToString();
                    }
                        //如果分类不存在，
                    else
                    {
                        // A missing category is created on the fly with a null code so the Add
                        // call can generate one and return it.
                        ChargeItemCategoryDictInfo newCategoryInfo = new ChargeItemCategoryDictInfo()
                        {
                            Category_Code = null,
                            Category_Name = categoryName,
                            //是否系统预定义
                            Is_SysDefine = ((Int32)DictDataIsSysDefine.No).ToString("d"),
                            Item_Type = itemType,
                            Status = ((Int32)ChargeItemCategoryStatus.Enabled).ToString("d"),
                        };

                        string message = null;
                        string dictIDOutput = null;
                        //创建新分类，并且返回编码
                        bool isSuccess = itemCategoryDictInstance.Add(newCategoryInfo, true, out dictIDOutput, out message);
                        //如果是不成功
                        if (!isSuccess)
                        {
                            // A failed category creation skips the row and records the message
                            // returned by Add.
                            errorRows++;

                            #region 在错误表中增加一行错误数据

                            DataRow errorRow = importErrors.NewRow();
                            errorRow["名称"] = itemName;
                            errorRow["导入失败原因"] = "自动创建分类“" + categoryName + "”失败：" + message;
                            importErrors.Rows.Add(errorRow);

                            #endregion

                            continue;
                        }
                        else
                        {
                            //重新取出分类
                            categoryList = itemCategoryDictInstance.GetDataList("", "Category_Code ASC");
                            // The list is reloaded so later rows with the same new category name
                            // find it instead of creating it again.
                            categoryCode = dictIDOutput;
                        }
                    }

                    //如果提成系数为空，那么设置为 0
                    if (string.IsNullOrEmpty(commisionXS))
                    {
                        // Empty optional values get defaults so decimal.Parse below does not fail:
                        // commission factor 0, type None, discount 1.
                        commisionXS = (0).ToString();
                    }

                    //将提成类型转换为编码
                    if (string.IsNullOrEmpty(commisionType))
                    {
                        // Labels are mapped to enum codes; any other text would stay unchanged,
                        // since the check step rejects it.
                        commisionType = ((Int32)ChargeItemCommisionType.None).ToString("d");
                    }
                    else
                    {
                        if (commisionType == "不计提")
                        {
                            commisionType = ((Int32)ChargeItemCommisionType.None).ToString("d");
                        }
                        else if (commisionType == "按比例计提")
                        {
                            commisionType = ((Int32)ChargeItemCommisionType.ByXS).ToString("d");
                        }
                        else if (commisionType == "按金额计提")
                        {
                            commisionType = ((Int32)ChargeItemCommisionType.ByMoney).ToString("d");
                        }
                    }

                    //如果会员折扣为空，那么设置为 1
                    if (string.IsNullOrEmpty(memberDiscount))
                    {
                        // A discount of 1 is the value used when the column is empty.
                        memberDiscount = (1).ToString();
                    }

                    //生成一条新行
                    try
                    {

                        itemInfo = new ChargeItemDictInfo();
                        itemInfo.Item_Type = itemType;

                        // A fresh item code is requested for every row just before insertion.
                        itemInfo.Item_Code = itemInstance.GetNewItemCode();
                        itemInfo.Item_Name = itemName;
                        // The input code is the upper-case pinyin code of the item name.
                        itemInfo.Input_Code = VA.Utils.CodeChangeHelper.GetPinYinCodeUpper(itemInfo.Item_Name);
                        itemInfo.Unit = itemUnit;
                        // Parse failures here throw into the catch below and are recorded as a
                        // failed row instead of stopping the loop.
                        itemInfo.Price = decimal.Parse(itemPrice);
                        itemInfo.Purchase_Price = 0.0M;             //进货价为0
                        itemInfo.Create_Date = DateTime.Now;
                        itemInfo.Commision_Type = commisionType;
                        itemInfo.Commision_XS = decimal.Parse(commisionXS);
                        itemInfo.Operator_Code = base.EmployeeID;
                        itemInfo.Operator_Name = base.EmployeeName;
                        itemInfo.Is_Support_SaleStrategy = ((Int32)ChargeItemSaleSupport.Yes).ToString("d");
                        itemInfo.Is_SysDefine = ((Int32)DictDataIsSysDefine.No).ToString("d");
                        itemInfo.Remark = "";
                        itemInfo.Member_Discount = decimal.Parse(memberDiscount);
                        itemInfo.Status = ((Int32)ChargeItemStatus.Enabled).ToString("d");
                        itemInfo.Shop_Code = shopCode;
                        itemInfo.Is_BackProcess = "1";
                        itemInfo.Is_StockManage = ((Int32)ChargeItemStockManage.No).ToString("d");
                        itemInfo.Is_Support_Comment = "1";

                        itemInfo.Category_Code = categoryCode;

                        string itemIDOutput = null;
                        //开始添加菜品
                        if (itemInstance.Add(itemInfo, out itemIDOutput))
                        {
                            importedRows++;
                            continue;
                        }
                        else
                        {
                            // When Add returns false, the out value is thrown as the message so
                            // the catch records it as the reason.
                            throw new Exception(itemIDOutput);
                        }
                    }
                    catch (Exception exp)
                    {
                        // Each row failure is recorded with the exception message and the loop
                        // moves on to the next row.
                        errorRows++;

                        #region 在错误表中增加一行错误数据

                        DataRow errorRow = importErrors.NewRow();
                        errorRow["名称"] = itemName;
                        errorRow["导入失败原因"] = exp.Message;
                        importErrors.Rows.Add(errorRow);

                        #endregion

                        continue;
                    }

                    #endregion
                }

                #region 展示导入日志

                tr_note.Visible = true;

                // Full success shows green, disables import so the same file is not added twice,
                // and deletes the saved upload.
                if (importedRows == totalRows)
                {
                    ShowNoteInfo("导入完毕！共 " + totalRows.ToString() + " 条记录， 全部导入成功！",
                         System.Drawing.Color.Green);

                    //禁用导入按钮
                    btnSubmit.Enabled = false;

                    #region 删除上传的Excel文件

                    try
                    {
                        // Deletion errors are swallowed so a leftover temp file does not turn a
                        // successful import into an error.
                        System.IO.File.Delete(FilePhyPath);
                    }
                    catch
                    {
                    }

                    #endregion
                }
                else
                {
                    // Partial failure keeps the file and stores the error table under the session
                    // key that the error page reads.
                    Session["GOODS_DICT_IMPORTERRORS"] = importErrors;

                    // The message includes a link calling the page's client-side viewerrors
                    // function to open the failure details.
                    ShowNoteInfo("导入完毕！共 " + totalRows.ToString() + " 条记录， 成功导入 " + importedRows.ToString() + " 条，失败 " + errorRows.ToString() +
                       " 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", System.Drawing.Color.Red);
                }

                #endregion
            }
            catch (Exception exp)
            {
                // Errors outside the per-row handling, such as loading categories, end the import
                // with this message in red.
                ShowNoteInfo("导入数据时发生异常：" + exp.Message, System.Drawing.Color.Red);
            }

            #endregion
        }

        //显示信息
        private void ShowNoteInfo(string noteMsg, System.Drawing.Color color)
        {
            tr_note.Visible = true;
            // Shows any message in the given colour; used for the import summaries and errors.
            lblNote.Text = noteMsg;
            lblNote.ForeColor = color;
        }
    }
}
