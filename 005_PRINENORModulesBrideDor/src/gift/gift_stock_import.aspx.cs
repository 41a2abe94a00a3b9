/*
 * Imports opening gift stock from Excel in two postbacks. The check click refuses soft levels 1
 * and 2 and saves the upload to a temp folder. It then requires every 品名 to match a gift
 * dictionary name exactly and every 库存数量 to be a decimal of zero or more. The submit click refuses
 * once stock initialisation is done and reloads the file. It maps each name to an item code and
 * unit from the dictionary entries for shop 000 or the current shop, and skips items that already
 * have stock in this shop. The rest are saved as one checked in-bill through InBill.Add, and
 * skipped rows go to Session for the failure-detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using VA.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.Core.Business.Gift;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.gift
{
    /// <summary>
    /// 礼品库存批量导入页面
    /// </summary>
    public partial class gift_stock_import : WebBase.BasePage_Edit
    {
        protected global::System.Web.UI.WebControls.FileUpload fuFile;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_note;
        protected global::System.Web.UI.WebControls.Label lblNote;
        protected global::System.Web.UI.WebControls.Button btnSubmit;

        #region 当前页面参数

        /// <summary>
        /// 上传的Excel文件服务器端物理路径
        /// </summary>
        private string FilePhyPath
        {
            // Page_Load sets this to an empty string on the first request, so later postbacks
            // always find a ViewState entry.
            get { return ViewState["FilePhyPath"].ToString(); }
            set { ViewState["FilePhyPath"] = value; }
        }

        #endregion

        #region Page_Load

        /// <summary>
        /// Page_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Submit starts disabled and is enabled only by ClearCheckErrorInfo after a
                // passing check.
                FilePhyPath = "";
                btnSubmit.Enabled = false;
            }
        }

        #endregion

        #region 校验数据

        /// <summary>
        /// 校验数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCheckData_Click(object sender, EventArgs e)
        {
            // Soft levels 1 and 2 get the message from GetSoftFunctionLimitNoteMsg and stop here.
            // Submit then stays disabled, so these levels cannot import at all.
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2")
            {
                JsHelper2013.Alert(Page.ClientScript, this, GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName));
                return;
            }

            string fileName = fuFile.PostedFile.FileName;
            if (fileName == "" || fileName == null)
            {
                JsHelper2013.Alert(Page.ClientScript, this, "请选择好Excel数据文件！");
                return;
            }
            string[] allowType = new string[] { "xls", "xlsx" };
            // Takes the text after the last dot, lower-cased; a name with no dot stays whole and
            // fails the allow-list.
            string fileExtension = fileName.Remove(0, fileName.LastIndexOf(".") + 1).ToLower();
            if (Array.IndexOf(allowType, fileExtension) == -1)
            {
                JsHelper2013.Alert(Page.ClientScript, this, "文件格式错误，Excel数据文件的扩展名应为.xls或.xlsx！");
                return;
            }

            //1. 先将数据文件保存到服务器上
            //文件名重命名为年月日时分秒格式，防止中文乱码
            string newFileName = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "." + fileExtension;
            string saveFilePath = "";
            try
            {
                //创建存放Excel上传文件的目录
                string tempFile = Server.MapPath("/modules/lanrarel/temp/upload");
                if (!System.IO.Directory.Exists(tempFile))
                {
                    System.IO.Directory.CreateDirectory(tempFile);
                }
                saveFilePath = tempFile + @"\" + newFileName;
                //保存文件到 /temp/　　文件夹下
                fuFile.PostedFile.SaveAs(saveFilePath);
                // Set only after SaveAs returns; a failed save leaves the earlier path in place.
                FilePhyPath = saveFilePath;
            }
            catch (Exception saveExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "上传失败：" + saveExc.Message;
            }

            //2. 加载Excel数据
            DataTable myData = null;
            try
            {
                myData = ExcelHelper.LoadExcelFileToDataTable(saveFilePath);
            }
            catch (Exception loadExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + loadExc.Message;
            }
            //3. 检查数据是否符合规范
            try
            {
                // Reports one row or fewer as empty but goes on; a null table throws in the loop
                // and lands in the outer catch.
                if (myData == null || myData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "数据文件中内容为空！";
                }

                //已有的礼品字典数据(商品或服务)
                DataTable giftDictData = new GiftDict().GetDataList("", "RID ASC");

                // Raised before each row, so the first DataTable row is reported as row 2.
                int rowIndex = 1;
                foreach (DataRow myRow in myData.Rows)
                {
                    rowIndex++;
                    string itemName = myRow["品名"].ToString();
                    string stockQuantity = myRow["库存数量"].ToString();

                    if (string.IsNullOrEmpty(itemName))
                    {
                        ShowCheckErrorInfo(rowIndex, "品名不能为空！");
                        return;
                    }
                    
                    //验证导入的品名是否已存在于系统(商品服务字典中)
                    bool isExist = false;
                    // Each row scans the whole dictionary and needs an exact, case-sensitive match
                    // on Item_Name. Here the dictionary is read with an empty filter, while submit
                    // filters by shop code.
                    foreach (DataRow gift in giftDictData.Rows)
                    {
                        if (itemName == gift["Item_Name"].ToString())
                        {
                            isExist = true;
                            break;
                        }
                    }
                    if (!isExist)
                    {
                        ShowCheckErrorInfo(rowIndex, "系统中不存在该礼品名称，请先将其添加到礼品字典中！");
                        return;
                    }

                    if (string.IsNullOrEmpty(stockQuantity))
                    {
                        ShowCheckErrorInfo(rowIndex, "库存数量不能为空！");
                        return;
                    }
                    // IsDecimal must pass before decimal.Parse below. The negative test then lets
                    // zero through: "0" passes and "-1" fails.
                    if (!DataValidator.IsDecimal(stockQuantity))
                    {
                        ShowCheckErrorInfo(rowIndex, "库存数量不是有效的数字！");
                        return;
                    }
                    if (decimal.Parse(stockQuantity) < 0)
                    {
                        ShowCheckErrorInfo(rowIndex, "库存数量不能为小于0的数字！");
                        return;
                    }
                }

                // A pass runs ClearCheckErrorInfo, which is the step that enables submit.
                ClearCheckErrorInfo();
                JsHelper2013.Alert(Page.ClientScript, this, "数据校验通过！");
            }
            catch (Exception checkExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "校验Excel数据时发生异常：" + checkExc.Message;
                lblNote.ForeColor = System.Drawing.Color.Black;
                // Any exception while checking leaves submit disabled.
                btnSubmit.Enabled = false;
            }
        }


        /// <summary>
        /// 展示校验错误信息
        /// </summary>
        /// <param name="rowNo"></param>
        /// <param name="errorMsg"></param>
        private void ShowCheckErrorInfo(int rowNo, string errorMsg)
        {
            tr_note.Visible = true;
            lblNote.Text = "校验未通过：第 " + rowNo + " 行：" + errorMsg;
            lblNote.ForeColor = System.Drawing.Color.Red;
            // Disables submit, so a file that failed the check cannot be imported.
            btnSubmit.Enabled=false;
        }


        /// <summary>
        /// 清理校验错误信息
        /// </summary>
        private void ClearCheckErrorInfo()
        {
            tr_note.Visible = false;
            lblNote.Text = "";
            lblNote.ForeColor=System.Drawing.Color.Black;
            btnSubmit.Enabled=true;
        }

        #endregion

        #region 执行导入

        /// <summary>
        /// 执行导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            //判断是否已做过库存初始化
            bool stockInitStatus = false;
            // CheckStockInitStatus reports through its out value whether stock initialisation is
            // done for this shop. Once it is, imports are refused before the file is read.
            new Stock().CheckStockInitStatus(this.ShopCode, out stockInitStatus);
            if (stockInitStatus == true)
            {
                tr_note.Visible = true;
                lblNote.Text = "礼品库存初始化已完成，不允许再导入库存！";
                lblNote.ForeColor = System.Drawing.Color.Red;
                return;
            }

            // An empty path means no check postback has saved a file.
            if (string.IsNullOrEmpty(FilePhyPath))
            {
                JsHelper2013.Alert(Page.ClientScript, this, "请重新校验数据后再执行导入！");
                return;
            }

            //加载Excel数据
            DataTable myData = null;
            try
            {
                myData = ExcelHelper.LoadExcelFileToDataTable(FilePhyPath);
            }
            catch (Exception loadExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + loadExc.Message;
            }

            try
            {
                // One row or fewer is reported, but execution goes on; a null table throws at
                // Clone and lands in the outer catch.
                if (myData == null || myData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "Excel数据文件中内容为空！";
                }

                //已有的礼品字典数据(商品或服务)
                DataTable giftDictData = new GiftDict().GetDataList("Shop_Code='000' OR Shop_Code='" + SqlEscape(this.ShopCode) + "'", "RID ASC");

                //错误信息表：用于存储导入失败的信息
                DataTable errorsTable = myData.Clone();
                // The added column carries the failure reason; only 品名 and the reason are filled
                // for a failed row.
                errorsTable.Columns.Add(new DataColumn("导入失败原因"));

                int totalCount = myData.Rows.Count;
                int succCount = 0;
                int errorCount = 0;

                //构造入库单数据
                Stock stockBLL=new Stock();
                List<BillItemInfo> items = new List<BillItemInfo>();
                BillItemInfo item = null;
                foreach (DataRow myRow in myData.Rows)
                {
                    string itemCode="";
                    string itemName = myRow["品名"].ToString();
                    string unit="";
                    string stockQuantity = myRow["库存数量"].ToString();
                    // Takes the code and unit of the first dictionary entry with the same name. If
                    // none matches, both stay empty and the row goes on with an empty item code.
                    foreach (DataRow gift in giftDictData.Rows)
                    {
                        if (itemName == gift["Item_Name"].ToString())
                        {
                            itemCode=gift["Item_Code"].ToString();
                            unit=gift["Unit"].ToString();
                            break;
                        }
                    }

                    //检查该礼品是否已经存在库存表，如存在则不能导入
                    if (stockBLL.GetDataListCnt("Stock_Shop_Code='" + SqlEscape(this.ShopCode) + "' AND Item_Code='" + SqlEscape(itemCode) + "' ") > 0)
                    {
                        // An item that already has a stock record in this shop is counted as a
                        // failure and left out of the bill. Every other row counts as a success
                        // before the bill is saved.
                        errorCount++;
                        DataRow errorRow = errorsTable.NewRow();
                        errorRow["品名"] = itemName;
                        errorRow["导入失败原因"] = "已存在库存记录，不能重复导入！";
                        errorsTable.Rows.Add(errorRow);
                        continue;
                    }

                    item=new BillItemInfo();
                    item.Item_Name = itemName;
                    item.Item_Code = itemCode;
                    item.Unit = unit;
                    // Each line is priced at 0.1, so Amount is 0.1 × quantity: 25 units give 2.5.
                    item.Price = 0.1M;
                    // This parse relies on the earlier check; a non-numeric value in the reread
                    // file throws into the outer catch.
                    item.Quantity = decimal.Parse(stockQuantity);
                    item.Amount = item.Price * item.Quantity;

                    items.Add(item);
                    succCount++;
                }

                // All accepted rows go into a single in-bill, so InBill.Add saves them together.
                InBillInfo billInfo = new InBillInfo();
                billInfo.Out_Bill_No = "";
                billInfo.Invoice_No = "";
                billInfo.Storage_Code = "";
                billInfo.Storage_Name = "";
                // In class "01", named 初始入库, marks the bill as opening stock. The current employee
                // is both register and checker, and the status is Checked.
                billInfo.In_Class_Code = "01";
                billInfo.In_Class_Name = "初始入库";
                billInfo.Supplier_Code = "";
                billInfo.Supplier_Name = "";
                billInfo.Supplier_Type = ((int)ChargeItemSupplierType.Unknown).ToString("d");
                billInfo.Register_Code = EmployeeID;
                billInfo.Register_Name = EmployeeName;
                billInfo.Register_Date = DateTime.Now;
                billInfo.Checker_Code = EmployeeID;
                billInfo.Checker_Name = EmployeeName;
                billInfo.Check_Date = DateTime.Now;
                // Bill_Amount is the sum of the line amounts: lines of 2.5 and 1.0 give 3.5.
                billInfo.Bill_Amount = items.Sum(p => { return p.Amount; });
                billInfo.Print_Count = 0;
                // DateHelper.NULL_DATE stands in for a bill that has never been printed.
                billInfo.Last_Print_Date = DateHelper.NULL_DATE;
                billInfo.Status = ((int)ChargeItemBillStatus.Checked).ToString("d");
                billInfo.Remark = "库存批量导入";

                billInfo.Shop_Code = ShopCode;
                billInfo.Shop_Name = ShopName;

                billInfo.Items = items;

                //批量入库
                if (billInfo.Items.Count == 0)
                {
                    // When every row was skipped, no bill is saved; only the error table and the
                    // counts are shown.
                    Session["GIFT_STOCK_IMPORTERRORS"] = errorsTable;
                    string noteMsg = string.Format("导入完毕！共 {0} 条记录， 成功导入 {1} 条，失败 {2} 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", totalCount.ToString(), succCount.ToString(), errorCount.ToString());
                    ShowNoteInfo(noteMsg, System.Drawing.Color.Red);
                }
                else
                {
                    // When all rows were accepted, the bill is saved, the temp file deleted and
                    // submit disabled. Otherwise the bill with the accepted rows is still saved.
                    // In both cases a false return from Add becomes an exception for the outer
                    // catch.
                    if (succCount == totalCount)
                    {
                        string errorMsg = null;
                        if (new InBill().Add(billInfo, SystemConfig, out errorMsg))
                        {
                            string noteMsg2 = string.Format("导入完毕！共 {0} 条记录， 全部导入成功！", totalCount.ToString());
                            ShowNoteInfo(noteMsg2, System.Drawing.Color.Green);

                            btnSubmit.Enabled = false;
                            try
                            {
                                System.IO.File.Delete(FilePhyPath);
                            }
                            catch { }
                        }
                        else
                        {
                            throw new Exception(errorMsg);
                        }
                    }
                    else
                    {
                        string errorMsg = null;
                        if (new InBill().Add(billInfo, SystemConfig, out errorMsg))
                        {
                            // The file and path are kept here. A second submit would find stock
                            // records for the rows just saved and count them as failures.
                            Session["GIFT_STOCK_IMPORTERRORS"] = errorsTable;
                            string noteMsg = string.Format("导入完毕！共 {0} 条记录， 成功导入 {1} 条，失败 {2} 条(<a href='javascript:viewerrors();' class='error'>点此查看失败明细</a>)", totalCount.ToString(), succCount.ToString(), errorCount.ToString());
                            ShowNoteInfo(noteMsg, System.Drawing.Color.Red);
                        }
                        else
                        {
                            throw new Exception(errorMsg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading, the dictionary or stock queries, or InBill.Add ends
                // here as a red message.
                ShowNoteInfo("导入数据时发生异常：" + ex.Message, System.Drawing.Color.Red);
                return;
            }
        }

        //显示提示信息
        private void ShowNoteInfo(string noteMsg, System.Drawing.Color color)
        {
            tr_note.Visible = true;
            lblNote.Text = noteMsg;
            lblNote.ForeColor = color;
        }

        //转义SQL条件中的单引号
        private static string SqlEscape(string value)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal: a'b
            // becomes a''b. A null value becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
