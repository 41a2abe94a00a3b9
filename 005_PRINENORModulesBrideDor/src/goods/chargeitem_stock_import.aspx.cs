/*
 * Sets a shop's opening stock from an uploaded Excel sheet of item names and quantities. The check
 * button, blocked for software levels "1" and "2", saves the upload under a timestamped name and
 * keeps its path in ViewState. It then matches each row against the charge-item dictionary for
 * shop "000" and the current shop, stopping at the first bad row. The import button refuses once
 * the shop's stock is initialised, reloads the file and skips items that already have stock. It
 * writes the remaining rows as one checked in-bill of class "01" and puts any skipped rows into
 * Session.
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
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Gift;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_stock_import : BasePage_Edit
    {
        protected global::System.Web.UI.WebControls.FileUpload fuFile;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_note;
        protected global::System.Web.UI.WebControls.Label lblNote;
        /// <summary>
        /// Disabled on first load and by any failed check; only ClearCheckErrorInfo enables it.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnSubmit;

        #region declare　viewstate

        /// <summary>
        /// 上传的文件的物理路径
        /// </summary>
        private string FilePhyPath
        {
            // Throws on a missing ViewState entry, so Page_Load must seed an empty string on the
            // first request before anything reads this.
            get { return this.ViewState["FilePhyPath"].ToString(); }
            set { this.ViewState["FilePhyPath"] = value; }
        }

        #endregion

        #region event handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                FilePhyPath = "";
                //初始化导入按钮状态为disabled
                btnSubmit.Enabled = false;
            }
        }
        
        /// <summary>
        /// 校验数据
        /// </summary>
        protected void btnCheckData_Click(object sender, EventArgs e)
        {
            // Levels "1" and "2" stop here before the upload is touched. Because the import button
            // is enabled only by a passing check, those levels cannot import through this page
            // either.
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2")
            {
                JsHelper2013.Alert(this.ClientScript, this, this.GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName));
                return;
            }

            string fileName = fuFile.PostedFile.FileName;
            if (fileName == "" || fileName == null)
            {
                JsHelper2013.Alert(this.ClientScript, this, "请选择好Excel数据文件！");
                return;
            }

            string[] excelPostFix = { "xls", "xlsx" };
            // Keeps everything after the last dot, lowercased, which must be xls or xlsx; for
            // example "stock.XLS" gives "xls".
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
                // The same temp folder as the charge-item import, created if it is missing.
                string directory = Server.MapPath("/modules/lanrarel/temp/upload");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                serverSideFilePhyPath = directory + "\\" + serverSideFileName;
                fuFile.PostedFile.SaveAs(serverSideFilePhyPath);
                // Stored only after a successful save; btnSubmit_Click reads the file back from
                // this path on a later postback.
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
                // Columns are addressed below by header text, so a missing header throws inside
                // the loop and is reported by the catch at the end of the check.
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

                // Limited to shared items (shop "000") and this shop's own items, the same set the
                // import step uses.
                DataTable dtProducts = new PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemDict().GetDataList("Shop_Code='000' OR Shop_Code='" + EscapeQuote(this.ShopCode) + "'", "RID ASC");

                // Starts at 1 and is incremented before each row, so the first DataRow is reported
                // as row 2, matching the sheet when row 1 holds the headers.
                int rowNoCounter = 1;
                foreach (DataRow dr in dtExcelData.Rows)
                {
                    rowNoCounter++;

                    //商品名称
                    string itemName = dr["品名"].ToString();
                    //库存数量
                    string quantity = dr["库存数量"].ToString();

                    if (string.IsNullOrEmpty(itemName))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "品名不能为空！");
                        return;
                    }
                    else
                    {
                        //判定商品是否在字典中存在
                        bool flag0 = false;
                        // A linear, exact, case-sensitive match on Item_Name, so a name with
                        // surrounding spaces does not match.
                        foreach (DataRow dr0 in dtProducts.Rows)
                        {
                            if (itemName == dr0["Item_Name"].ToString())
                            {
                                flag0 = true;
                                break;
                            }
                        }
                        if (flag0 == false)
                        {
                            ShowCheckErrorInfo(rowNoCounter, "系统中不存在该商品名称，请先将其添加到商品字典中！");
                            return;
                        }
                    }
                    if (string.IsNullOrEmpty(quantity))
                    {
                        ShowCheckErrorInfo(rowNoCounter, "库存数量不能为空！");
                        return;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(quantity) && !DataValidator.IsDecimal(quantity))
                        {
                            ShowCheckErrorInfo(rowNoCounter, "库存数量不是有效的数字！");
                            return;
                        }
                        else
                        {
                            // Zero is accepted; only negative quantities such as -3 are rejected.
                            if (decimal.Parse(quantity) < 0)
                            {
                                ShowCheckErrorInfo(rowNoCounter, "库存数量不能为小于0的数字！");
                                return;
                            }
                        }
                    }
                }

                //记录校验通过的结果
                ClearCheckErrorInfo();
                // Reached only when every row passed; ClearCheckErrorInfo has already enabled the
                // import button.
                JsHelper2013.Alert(this.ClientScript, this, "数据校验通过！");
            }
            catch (Exception exp)
            {
                // Any exception during the check shows its message and keeps the import button
                // disabled.
                tr_note.Visible = true;
                lblNote.Text = "校验Excel数据时发生异常：" + exp.Message;
                lblNote.ForeColor = System.Drawing.Color.Black;
                btnSubmit.Enabled = false;
            }
        }

        /// <summary>
        /// 显示校验失败原因
        /// </summary>
        /// <param name="rowNo">第几行导致的校验失败</param>
        /// <param name="errorMsg"></param>
        private void ShowCheckErrorInfo(int rowNo, string errorMsg)
        {
            // Shows the failing row and reason in red and disables the import button until a later
            // check passes.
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
            // The initialisation status is checked before the file is read; once
            // CheckStockInitStatus reports the shop as initialised, no further stock import is
            // accepted here.
            bool isAlreadyInit = false;
            Stock stockBll = new Stock();
            stockBll.CheckStockInitStatus(this.ShopCode, out isAlreadyInit);
            if (isAlreadyInit)
            {
                tr_note.Visible = true;
                lblNote.Text = "商品库存初始化已完成，不允许再导入库存！";
                lblNote.ForeColor = System.Drawing.Color.Red;
                return;
            }

            // An empty path means no upload was saved in this page's ViewState.
            if (string.IsNullOrEmpty(FilePhyPath))
            {
                JsHelper2013.Alert(this.ClientScript, this, "请重新校验数据后再执行导入！");
                return;
            }

            //从上传的数据文件中获得数据
            DataTable dtExcelData = null;
            try
            {
                // The file is read again from disk and its rows are not re-validated, so the
                // dictionary match below relies on the earlier check.
                dtExcelData = ExcelHelper.LoadExcelFileToDataTable(FilePhyPath);//加载Excel数据
            }
            catch (Exception exp)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + exp.Message;
            }

            try
            {
                //对读取出来的数据进行校验（导入之前的校验）
                if (dtExcelData == null || dtExcelData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "Excel数据文件中内容为空！";
                }

                // Products are queried again with the same shop filter the check used.
                DataTable dtProducts = new PRINENOR.Modules.BrideDor.Core.Business.Goods.ChargeItemDict().GetDataList("Shop_Code='000' OR Shop_Code='" + EscapeQuote(this.ShopCode) + "'", "RID ASC");
                // The failure table copies the sheet's columns and adds a reason column; only the
                // name and the reason are filled for each failure.
                DataTable dtImportFailedData = dtExcelData.Clone();
                dtImportFailedData.Columns.Add(new DataColumn("导入失败原因"));
                int importCnt = dtExcelData.Rows.Count;
                int importOKCnt = 0, importFailedCnt = 0;

                #region import data to database
                //填充入库单关联的商品项目清单
                List<BillItemInfo> billItems = new List<BillItemInfo>();
                BillItemInfo ix = null;
                
                foreach (DataRow dr in dtExcelData.Rows)
                {
                    string itemCode = "";
                    string itemName = dr["品名"].ToString();
                    string itemUnit = "";
                    string quantity = dr["库存数量"].ToString();
                    // The first dictionary row with the same name, in RID order, supplies the item
                    // code and unit; if no row matches, both stay empty.
                    foreach (DataRow dr0 in dtProducts.Rows)
                    {
                        if (itemName == dr0["Item_Name"].ToString())
                        {
                            itemCode = dr0["Item_Code"].ToString();
                            itemUnit = dr0["Unit"].ToString();
                            break;
                        }
                    }
                    //如果商品库存已存在则不允许导入
                    if (stockBll.GetDataListCnt("Stock_Shop_Code='" + EscapeQuote(this.ShopCode) + "' AND Item_Code='" + EscapeQuote(itemCode) + "' ") > 0)
                    {
                        importFailedCnt++;
                        DataRow targetRow = dtImportFailedData.NewRow();
                        targetRow["品名"] = itemName;
                        targetRow["导入失败原因"] = "已存在库存记录，不能重复导入！";
                        dtImportFailedData.Rows.Add(targetRow);
                        continue;
                    }
                    // Imported items carry a price of 0, so each Amount is 0 whatever the quantity
                    // (12 × 0 = 0), and Bill_Amount sums to 0.
                    ix = new BillItemInfo();
                    ix.Item_Name = itemName;
                    ix.Item_Code = itemCode;//商品编码
                    ix.Unit = itemUnit;//商品单位
                    ix.Price = 0.0M;
                    ix.Quantity = decimal.Parse(quantity);
                    ix.Amount = ix.Price * ix.Quantity;
                    billItems.Add(ix);
                    importOKCnt++;
                }
                //初始库存应该直接生成一个”初始入库“的单据
                InBillInfo inBillInfo = new InBillInfo();
                // The bill has no supplier, storage or source bill, and it is created already
                // checked, with the current employee as both register and checker.
                inBillInfo.Out_Bill_No = "";
                inBillInfo.Invoice_No = "";
                inBillInfo.Storage_Code = "";
                inBillInfo.Storage_Name = "";
                inBillInfo.In_Class_Code = "01";//入库类型编码（初始入库）
                inBillInfo.In_Class_Name = "初始入库";//入库类型名称
                inBillInfo.Supplier_Code = "";
                inBillInfo.Supplier_Name = "";
                inBillInfo.Supplier_Type = Convert.ToInt32(PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemSupplierType.Unknown).ToString("d");
                inBillInfo.Register_Code = EmployeeID;
                inBillInfo.Register_Name = EmployeeName;
                inBillInfo.Register_Date = DateTime.Now;
                inBillInfo.Checker_Code = EmployeeID;
                inBillInfo.Checker_Name = EmployeeName;
                inBillInfo.Check_Date = DateTime.Now;
                inBillInfo.Bill_Amount = billItems.Sum(p => p.Amount);
                inBillInfo.Print_Count = 0;
                inBillInfo.Last_Print_Date = PRINENOR.Utils.DateHelper.NULL_DATE;
                inBillInfo.Status = Convert.ToInt32(PRINENOR.Modules.BrideDor.Core.Enums.ChargeItemBillStatus.Checked).ToString("d");
                inBillInfo.Remark = "库存批量导入";
                // All rows that passed go into this single bill under the current shop.
                inBillInfo.Shop_Code = this.ShopCode;
                inBillInfo.Shop_Name = this.ShopName;
                inBillInfo.Items = billItems;
                // If every row was skipped, no bill is written and only the failure list is
                // stored.
                if (inBillInfo.Items.Count == 0)
                {
                    Session["GOODS_STOCK_IMPORTERRORS"] = dtImportFailedData;
                    ShowNoteInfo("导入完毕！共 " + importCnt.ToString() + " 条记录， 成功导入 " + importOKCnt.ToString() + " 条，失败 " + importFailedCnt.ToString() + " 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", System.Drawing.Color.Red);
                }
                else
                {
                    // Full success writes the bill, disables the button and deletes the upload,
                    // ignoring any error from the delete. A false result from InBill.Add is
                    // rethrown to the outer catch.
                    if (importOKCnt == importCnt)
                    {
                        string errorMsg = null;
                        if (new InBill().Add(inBillInfo, SystemConfig, out errorMsg))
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
                            throw new Exception(errorMsg);
                    }
                    else
                    {
                        // Partial success still writes the bill for the rows that passed, then
                        // stores the failures and links to them. For example, 10 rows with 3
                        // existing stock records give a bill of 7 items.
                        string errorMsg = null;
                        if (new InBill().Add(inBillInfo, SystemConfig, out errorMsg))
                        {
                            // The stock import stores its failures under its own Session key,
                            // separate from the charge-item import's key.
                            Session["GOODS_STOCK_IMPORTERRORS"] = dtImportFailedData;
                            ShowNoteInfo("导入完毕！共 " + importCnt.ToString() + " 条记录， 成功导入 " + importOKCnt.ToString() + " 条，失败 " + importFailedCnt.ToString() + " 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", System.Drawing.Color.Red);
                        }
                        else
                            throw new Exception(errorMsg);
                    }
                }

                #endregion
            }
            catch (Exception exp)
            {
                // Failures outside the row loop, including a rejected bill, end here with the
                // message shown in red.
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
            // Leaves the import button state to the caller.
            tr_note.Visible = true;
            lblNote.Text = noteMsg;
            lblNote.ForeColor = color;
        }

        /// <summary>
        /// 转义查询条件中的单引号
        /// </summary>
        private static string EscapeQuote(string value)
        {
            // Doubles single quotes before a value is placed inside a quoted filter, so "Men's"
            // becomes "Men''s"; null becomes empty.
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
