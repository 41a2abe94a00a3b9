// Stand-in for the maker's StringHelper (PRINENOR.Utils / VA.Utils): HTML encoding of what the edit
// pages store and show, the GB2312 byte length the import pages check name lengths with, and the
// clean-up of a free-text form field.
using System.Text;
using System.Web;

namespace PRINENOR.Utils
{
    public abstract class StringHelper
    {
        public static string HtmlEncode(string text)
        {
            return text == null ? string.Empty : HttpUtility.HtmlEncode(text);
        }

        public static string HtmlDecode(string text)
        {
            return text == null ? string.Empty : HttpUtility.HtmlDecode(text);
        }

        /// <summary>Length in GB2312 bytes: a Chinese character counts 2, a Latin one 1.</summary>
        public static int GetStrBytes(string text)
        {
            return string.IsNullOrEmpty(text) ? 0 : Encoding.GetEncoding("GB2312").GetByteCount(text);
        }

        /// <summary>A form value as text to store: a missing field gives "", spaces around are cut.</summary>
        public static string ParseString(string text)
        {
            return text == null ? string.Empty : text.Trim();
        }
    }
}
