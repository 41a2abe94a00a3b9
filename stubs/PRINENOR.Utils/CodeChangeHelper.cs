// Stand-in for the maker's CodeChangeHelper (PRINENOR.Utils / VA.Utils): the input code (pinyin
// initials, upper case) of an item name, e.g. 宫保鸡丁 -> GBJD. The level-1 characters of GB2312
// (B0A1-D7F9) are laid out in pinyin order, so the first letter follows from where a character's
// GB2312 code falls among the codes where each initial begins. Level-2 characters (ordered by
// radical) and other non-ASCII signs have no initial this way and are left out; ASCII letters and
// digits are kept.
using System.Text;

namespace PRINENOR.Utils
{
    public abstract class CodeChangeHelper
    {
        // First GB2312 code (high byte * 256 + low byte) of each initial; I, U and V begin no syllable.
        private static readonly int[] InitialStarts =
        {
            0xB0A1, 0xB0C5, 0xB2C1, 0xB4EE, 0xB6EA, 0xB7A2, 0xB8C1, 0xB9FE, 0xBBF7, 0xBFA6, 0xC0AC, 0xC2E8,
            0xC4C3, 0xC5B6, 0xC5BE, 0xC6DA, 0xC8BB, 0xC8F6, 0xCBFA, 0xCDDA, 0xCEF4, 0xD1B9, 0xD4D1
        };
        private const string Initials = "ABCDEFGHJKLMNOPQRSTWXYZ";
        private const int Level1End = 0xD7F9;

        public static string GetPinYinCodeUpper(string text)
        {
            if (string.IsNullOrEmpty(text)) { return string.Empty; }
            Encoding gb2312 = Encoding.GetEncoding("GB2312");
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (c < 0x80)
                {
                    if (char.IsLetterOrDigit(c)) { sb.Append(char.ToUpperInvariant(c)); }
                    continue;
                }
                byte[] bytes = gb2312.GetBytes(c.ToString());
                if (bytes.Length != 2) { continue; }
                int code = bytes[0] * 256 + bytes[1];
                if (code < InitialStarts[0] || code > Level1End) { continue; }
                int i = InitialStarts.Length - 1;
                while (code < InitialStarts[i]) { i--; }
                sb.Append(Initials[i]);
            }
            return sb.ToString();
        }
    }
}
