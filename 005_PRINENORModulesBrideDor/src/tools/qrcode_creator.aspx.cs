/*
 * Encodes the text typed into TextBox1 as a QR code when Button1 is clicked, saves the image under
 * ~/resources/tools/qrcode/ and shows it in Image1.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using System.Drawing;
using ThoughtWorks.QRCode.Codec;

namespace PRINENOR.Modules.BrideDor.tools
{
    public class qrcode_creator : BasePage_Edit
    {

        protected HtmlForm Form1;
        protected TextBox TextBox1;
        protected Button Button1;
        protected System.Web.UI.WebControls.Image Image1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            create_two(TextBox1.Text);
        }
        /// <summary>
        /// The text is encoded as UTF-8, so non-ASCII characters are kept in the code.
        /// </summary>
        private void create_two(string nr)
        {
            Bitmap image;//创建二维码
            string filename = nr;
            //实例化二维码生成工具
            QRCodeEncoder encoder = new QRCodeEncoder();
            //设置二维码编码格式
            image = encoder.Encode(filename, System.Text.Encoding.UTF8);
            // The name comes from the current time to the second. The Replace calls strip the dot,
            // so "yyyyMMddHHmmss.jpg" becomes "yyyyMMddHHmmssjpg" and ".jpg" is added again below;
            // clicks within the same second share one file name.
            string image_name = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";//获取时间随机数为文件命名
            //去除文件名中的" "
            image_name = image_name.Replace(" ", "");
            //去除文件名中的":"
            image_name = image_name.Replace(":", "");
            //去除文件名中的"-"
            image_name = image_name.Replace("-", "");
            //去除文件名中的"."
            image_name = image_name.Replace(".", "");
            string imgPath = Server.MapPath("~/resources/tools/qrcode/") + image_name + ".jpg";

            image.Save(imgPath);
            this.Image1.ImageUrl = "~/resources/tools/qrcode/" + image_name + ".jpg";
        }
    }
}
