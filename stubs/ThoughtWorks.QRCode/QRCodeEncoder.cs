// Stand-in for ThoughtWorks.QRCode's QRCodeEncoder (namespace ThoughtWorks.QRCode.Codec), as the
// QR-code tool page (005 tools/qrcode_creator) uses it: the QR code of a text as a bitmap. The code
// is made by QRCoder, with ThoughtWorks' defaults: error correction M, 4 pixels a module. UTF-8 text
// is marked as such in the code (ECI), so scanners read Chinese text right.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        private const int PixelsPerModule = 4;

        /// <summary>The QR code of content, its text written in encoding (UTF-8, or QRCoder's own choice otherwise).</summary>
        public Bitmap Encode(string content, Encoding encoding)
        {
            bool utf8 = encoding != null && encoding.CodePage == Encoding.UTF8.CodePage;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M, utf8, false,
                utf8 ? QRCodeGenerator.EciMode.Utf8 : QRCodeGenerator.EciMode.Default))
            using (QRCoder.QRCode code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(PixelsPerModule);
            }
        }
    }
}
