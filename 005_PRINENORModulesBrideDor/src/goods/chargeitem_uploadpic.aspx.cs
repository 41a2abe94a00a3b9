/*
 * Handles one picture upload for charge items. UpLoad checks that a file was chosen and that its
 * extension is an allowed image type. It saves the file under a new time-stamped name in the src
 * folder and builds three fixed-size thumbnails from that saved copy in the s, m and l folders.
 * The same name is used in all four folders and is passed to the client-side onUploaded function.
 * Any failure stops the method with a message in lblUploadInfo and no callback.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Utils;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_edit_uploadpic : BasePage_Edit
    {
        protected void Page_Load(object sender, EventArgs e)
        { }

        public void UpLoad(object sender, System.EventArgs e)
        {
            #region 上传提示
            // Set first so that later steps can overwrite it with an error; on success this text
            // is left as it is.
            lblUploadInfo.Text = "上传中……";
            #endregion


            #region 获取文件名
            string fileName = upFileObj.PostedFile.FileName; //客户端文件路径名
            if (fileName == "" || fileName == null)
            {
                lblUploadInfo.Text = "请指定要上传的文件!";
                return;
            }
            #endregion

            #region 检查文件类型
            string[] validFileTypes = {"gif", "jpg", "jpeg", "bmp","png"};
            // The type is everything after the last dot, lowercased: C:\pics\Cake.JPG gives jpg.
            // With no dot, LastIndexOf gives -1, nothing is removed, and the whole name is tested
            // instead.
            string fileType = fileName.Remove(0, fileName.LastIndexOf(".") + 1).ToLower();
            if (Array.IndexOf(validFileTypes, fileType) == -1)
            {
                lblUploadInfo.Text = "文件格式错误!";

                return;
            }
            #endregion

            #region 保存文件


            // The new name is a one-second time stamp followed by a unique suffix, so uploads in the
            // same second do not share a name.
            fileName = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + "_" + Guid.NewGuid().ToString("N") + "." + fileType;
            // The thumbnails reuse the exact new name, so one stored name locates the original and
            // every size.
            string fileName_s = fileName;

            //生成缩略图
            int width_s = 150; int height_s = 100;//小缩略图
            int width_m = 300; int height_m = 200;//中缩略图
            int width_l = 450; int height_l = 301;//大缩略图


            try
            {
                #region 相关目录处理

                // A leading slash makes MapPath resolve from the site root; the four folder paths
                // below are built from it.
                string rootPath = Server.MapPath("/resources/pics/chargeitem");
                string srcDir = rootPath + "\\src";
                string srcFile = srcDir + "\\" + fileName;
                string thumDirS = rootPath + "\\s";
                string thumDirM = rootPath + "\\m";
                string thumDirL = rootPath + "\\l";
                string thumFileS = thumDirS + "\\" + fileName_s;
                string thumFileM = thumDirM + "\\" + fileName_s;
                string thumFileL = thumDirL + "\\" + fileName_s;
                if (!Directory.Exists(srcDir))
                {
                    Directory.CreateDirectory(srcDir);
                }
                if (!Directory.Exists(thumDirS))
                {
                    Directory.CreateDirectory(thumDirS);
                }
                if (!Directory.Exists(thumDirM))
                {
                    Directory.CreateDirectory(thumDirM);
                }
                if (!Directory.Exists(thumDirL))
                {
                    Directory.CreateDirectory(thumDirL);
                }
                #endregion


                // The original must be on disk before the thumbnails, because each CreateThumPic
                // call takes srcFile as its input.
                upFileObj.PostedFile.SaveAs(srcFile);

                //缩略图
                PicOpr.CreateThumPic(srcFile, thumFileS, width_s, height_s, fileType, string.Empty);
                PicOpr.CreateThumPic(srcFile, thumFileM, width_m, height_m, fileType, string.Empty);
                PicOpr.CreateThumPic(srcFile, thumFileL, width_l, height_l, fileType, string.Empty);

            }
            catch (Exception ex)
            {
                // Errors from folder creation, saving or any thumbnail all end here and return
                // before the callback, so onUploaded is not called for a failed upload.
                lblUploadInfo.Text = "上传失败：" + ex.Message;
                return;
            }
            #endregion

            #region 回调(注意:回调的是带扩展名的图片名称!)

            //使本页面的Javascript函数执行对应的主页面的回调函数
            string scriptName = "onUploaded";
            // The script runs when the returned page loads and calls onUploaded, a function in
            // this page's markup, with the stored name.
            if (!Page.ClientScript.IsStartupScriptRegistered(GetType(), scriptName))
            {
                // The callback gets the file name with its extension, e.g. 20240510143015_<suffix>.jpg.
                Page.ClientScript.RegisterStartupScript(GetType(), "", "<script>" + scriptName + "('" + fileName_s + "');</script>");
            }

            #endregion


        }
    }
}
