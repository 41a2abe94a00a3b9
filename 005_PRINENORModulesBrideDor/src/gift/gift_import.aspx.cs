/*
 * Imports gift dictionary items from Excel in two postbacks. The check click saves the uploaded
 * xls/xlsx under a timestamp name in a temp upload folder and keeps that path in ViewState. It
 * then loads the file into a DataTable and validates the 名称 and 单位 columns row by row; only a full
 * pass enables submit and the import option. The submit click reloads the saved file and adds each
 * row through GiftDict, collecting failed rows into a table. That table is put in Session for the
 * failure-detail page, and the temp file is deleted only when every row succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;

namespace PRINENOR.Modules.BrideDor.gift
{
    /// <summary>
    /// 礼品字典信息批量导入页面
    /// </summary>
    public partial class gift_import : WebBase.BasePage_Edit
    {
        protected global::System.Web.UI.WebControls.FileUpload fuFile;
        protected global::System.Web.UI.WebControls.DropDownList ddlImportOption;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_note;
        protected global::System.Web.UI.WebControls.Label lblNote;
        protected global::System.Web.UI.WebControls.Button btnSubmit;

        #region 当前页面参数

        /// <summary>
        /// 上传的Excel文件服务器端物理路径
        /// </summary>
        private string FilePhyPath
        {
            // Page_Load stores an empty string on the first request, so this getter finds an entry
            // on every later postback of the page.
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
            // On the first request the path is cleared and both submit controls are disabled, so
            // an import can only follow a check postback that passed.
            if (!Page.IsPostBack)
            {
              
                FilePhyPath = "";
                btnSubmit.Enabled = false;
                ddlImportOption.Enabled = false;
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
            string fileName = fuFile.PostedFile.FileName;
            if (fileName == "" || fileName == null)
            {
                JsHelper2013.Alert(Page.ClientScript,this ,"请选择好Excel数据文件！");
                return;
            }
            string[] allowType = new string[] { "xls", "xlsx" };
            // Keeps the text after the last dot, lower-cased: "Gifts.XLSX" gives "xlsx". A name
            // with no dot gives LastIndexOf -1, so Remove(0, 0) keeps the whole name, which then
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
                // The folder and file name are joined with a backslash, as in a Windows path.
                saveFilePath = tempFile + @"\" + newFileName;
                //保存文件到 /temp/　　文件夹下
                fuFile.PostedFile.SaveAs(saveFilePath);
                // The path is recorded only after SaveAs returns, so a failed save leaves the
                // earlier value (empty on a fresh page) in ViewState.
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
                // One row or fewer is reported as empty, but execution still goes on to the loop.
                // A null table makes the loop throw, which the outer catch reports as a check
                // exception.
                if (myData == null || myData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "数据文件中内容为空！";
                }

                // rowIndex starts at 1 and is raised before each row is read. The first DataTable
                // row is therefore reported as row 2, and row N as N+1.
                int rowIndex = 1;
                foreach (DataRow myRow in myData.Rows)
                {
                    rowIndex++;
                    string itemName = myRow["名称"].ToString();
                    string unit = myRow["单位"].ToString();
                
                    // Each check returns at the first failing row, so one error is shown per check
                    // and ShowCheckErrorInfo leaves submit disabled.
                    if (string.IsNullOrEmpty(itemName))
                    {
                        ShowCheckErrorInfo(rowIndex, "名称不能为空！");
                        return;
                    }
                    
                    // The limit is 250 as counted by StringHelper.GetStrBytes; the unit check
                    // below uses 20.
                    if (StringHelper.GetStrBytes(itemName) > 250)
                    {
                        ShowCheckErrorInfo(rowIndex, "名称超长，不能超过25个汉字或50个英文字符！");
                        return;
                    }

                    if (string.IsNullOrEmpty(unit))
                    {
                        ShowCheckErrorInfo(rowIndex, "单位不能为空！");
                        return;
                    }
                   
                    if (StringHelper.GetStrBytes(unit) > 20)
                    {
                        ShowCheckErrorInfo(rowIndex, "单位超长，不能超过10个汉字或20个英文字符！");
                        return;
                    }
                }

                // Reached only when every row passed; from here both the submit button and the
                // import option are enabled.
                ClearCheckErrorInfo();
                JsHelper2013.Alert(Page.ClientScript, this, "数据校验通过！");
                btnSubmit.Enabled = true;
                ddlImportOption.Enabled = true;
            }
            catch (Exception checkExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "校验Excel数据时发生异常：" + checkExc.Message;
                // Any exception during checking disables submit and the option, so a partly
                // checked file cannot be imported.
                lblNote.ForeColor = System.Drawing.Color.Black;
                btnSubmit.Enabled = false;
                ddlImportOption.Enabled=false;
            }
        }


        /// <summary>
        /// 展示校验错误信息
        /// </summary>
        /// <param name="rowNo"></param>
        /// <param name="errorMsg"></param>
        private void ShowCheckErrorInfo(int rowNo, string errorMsg)
        {
            // Shows the failing row in red and disables submit; the import option keeps whatever
            // state it had.
            tr_note.Visible = true;
            lblNote.Text = "校验未通过：第 " + rowNo + " 行：" + errorMsg;
            lblNote.ForeColor = System.Drawing.Color.Red;
            btnSubmit.Enabled=false;
        }


        /// <summary>
        /// 清理校验错误信息
        /// </summary>
        private void ClearCheckErrorInfo()
        {
            // Hides the note row and re-enables submit after a passing check.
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
            // FilePhyPath stays empty until a check postback has saved a file, so a submit without
            // a check is refused.
            if (string.IsNullOrEmpty(FilePhyPath))
            {
                JsHelper2013.Alert(Page.ClientScript, this, "请重新校验数据后再执行导入！");
                return;
            }

            //加载Excel数据
            DataTable myData = null;
            try
            {
                // The file is read again from disk, because the DataTable from the check postback
                // is not kept across requests.
                myData = ExcelHelper.LoadExcelFileToDataTable(FilePhyPath);
            }
            catch (Exception loadExc)
            {
                tr_note.Visible = true;
                lblNote.Text = "加载Excel数据时发生异常：" + loadExc.Message;
            }

            string myShopCode = "";
            // Option value "1" stores the items under shop code "000"; any other value stores them
            // under the current shop.
            if (ddlImportOption.SelectedValue == "1")
                myShopCode = "000";
            else
                myShopCode = ShopCode;

            try
            {
                if (myData == null || myData.Rows.Count <= 1)
                {
                    tr_note.Visible = true;
                    lblNote.Text = "Excel数据文件中内容为空！";
                }

                //取第一个商品分类编码
                DataTable myClassTable = new Modules.BrideDor.Core.Business.Gift.GiftCategoryDict().GetDataList("", "cast(Category_Code as int) ASC");
                Modules.BrideDor.Core.Model.Gift.GiftDictInfo newObj = null;
                Modules.BrideDor.Core.Business.Gift.GiftDict myBLL = new Core.Business.Gift.GiftDict();

                int totalCount = myData.Rows.Count;
                int succCount = 0;
                int errorCount = 0;

                // errorsTable copies myData's columns but none of its rows, and adds a
                // failure-reason column. For a failed row only 名称 and the reason are filled.
                DataTable errorsTable = myData.Clone();
                errorsTable.Columns.Add(new DataColumn("导入失败原因"));
                foreach (DataRow myRow in myData.Rows)
                {
                    string giftType = Core.Enums.GiftType.Goods.ToString("d");
                    string itemName = myRow["名称"].ToString();
                    string unit = myRow["单位"].ToString();

                    if (giftType == "服务")
                    {
                        giftType = Core.Enums.GiftType.Service.ToString("d");
                    }
                    else if (giftType == "商品")
                    {
                        giftType = Core.Enums.GiftType.Goods.ToString("d");
                    }

                    // Each row is added in its own try, so a failing row is counted and recorded
                    // without stopping the rest. A false return from Add is turned into an
                    // exception so it takes the same path.
                    try
                    {
                        newObj = new Core.Model.Gift.GiftDictInfo();
 
                        newObj.Item_Type = giftType;
                        // GiftDict supplies a new item code for each row before Add.
                        newObj.Item_Code = myBLL.GetNewItemCode();
                        newObj.Item_Name = itemName;
                        // Input_Code is the upper-case pinyin code of the name, built by
                        // CodeChangeHelper.
                        newObj.Input_Code = CodeChangeHelper.GetPinYinCodeUpper(newObj.Item_Name);
                        newObj.Unit = unit;
                        // Every imported item gets a purchase price of 0.1, zero cost points, an
                        // empty remark and Normal status.
                        newObj.Purchase_Price = 0.1M;
                        newObj.Create_Date = DateTime.Now;
                        newObj.Operator_Code = this.EmployeeID;
                        newObj.Operator_Name = this.EmployeeName;
                        // Every row gets the first category of a list sorted by Category_Code cast
                        // to int. For codes 10, 2 and 1 that is 1. With no categories,
                        // Category_Code is left unset.
                        if (myClassTable != null && myClassTable.Rows.Count > 0)
                        {
                            newObj.Category_Code = myClassTable.Rows[0]["Category_Code"].ToString();
                        }
                        newObj.Cost_Points = 0;
                        newObj.Remark = "";
                        newObj.Status = ((int)Core.Enums.GiftStatus.Normal).ToString("d");
                        
                        newObj.Shop_Code = myShopCode.ToString();

                        string errorMsg = null;
                        if (myBLL.Add(newObj, out errorMsg))
                        {
                            succCount++;
                        }
                        else
                        {
                            throw new Exception(errorMsg);
                        }
                    }
                    catch (Exception importExc)
                    {
                        errorCount++;
                        DataRow errorRow = errorsTable.NewRow();
                        errorRow["名称"] = itemName;
                        errorRow["导入失败原因"] = importExc.Message;
                        errorsTable.Rows.Add(errorRow);
                    }
                }

                tr_note.Visible = true;
                // On full success the temp file is deleted and submit is disabled, so the same
                // file is not imported twice; a failed delete is ignored.
                if (succCount == totalCount)
                {
                    string noteMsg = "导入完毕！共 " + totalCount.ToString() + " 条记录， 全部导入成功！";
                    ShowNoteInfo(noteMsg, System.Drawing.Color.Green);

                    btnSubmit.Enabled = false;
                    //删除服务器上的临时Excel数据文件
                    try
                    {
                        System.IO.File.Delete(FilePhyPath);
                    }
                    catch { }
                }
                else
                {
                    // On partial failure the file and its path are kept. The error table is stored
                    // in Session under GIFT_DICT_IMPORTERRORS for the failure-detail page that the
                    // viewerrors link opens. With 10 rows and 8 added, the note shows 8 succeeded
                    // and 2 failed.
                    Session["GIFT_DICT_IMPORTERRORS"] = errorsTable;
                    string noteMsg = "导入完毕！共 " + totalCount.ToString() + " 条记录， 成功导入 " + succCount.ToString() + " 条"
                    + "，失败 " + errorCount.ToString() + " 条"
                    + "(<a href='javascript:viewerrors();' class='error'>" + "点此查看失败明细</a>)";
                    ShowNoteInfo(noteMsg, System.Drawing.Color.Red);
                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the per-row try end up here with a red message, for example
                // from a null table or from the category query.
                ShowNoteInfo("导入数据时发生异常：" + ex.Message, System.Drawing.Color.Red);
                return;
            }
        }

        //显示提示信息
        private void ShowNoteInfo(string noteMsg, System.Drawing.Color color)
        {
            // Unlike the check helpers, this leaves the button states as they are.
            tr_note.Visible = true;
            lblNote.Text = noteMsg;
            lblNote.ForeColor = color;
        }

        #endregion
    }
}
