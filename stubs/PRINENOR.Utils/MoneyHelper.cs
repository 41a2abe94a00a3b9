// Stand-in for the maker's MoneyHelper (PRINENOR.Utils): writes an amount in Chinese capital
// numerals (大写金额), as on the day-account sheet, e.g. "1004.50" -> 壹仟零肆元伍角整.
using System;
using System.Globalization;
using System.Text;

namespace PRINENOR.Utils
{
    public class MoneyHelper
    {
        private static readonly string[] Digits = { "零", "壹", "贰", "叁", "肆", "伍", "陆", "柒", "捌", "玖" };
        private static readonly string[] PlaceUnits = { "", "拾", "佰", "仟" };
        private static readonly string[] SectionUnits = { "", "万", "亿", "万亿" };

        public string MoneyToChinese(string money)
        {
            decimal amount = Math.Round(decimal.Parse(money.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture), 2);
            string sign = amount < 0 ? "负" : string.Empty;
            amount = Math.Abs(amount);

            long yuan = (long)Math.Truncate(amount);
            int cents = (int)((amount - yuan) * 100);
            int jiao = cents / 10, fen = cents % 10;

            if (yuan == 0 && cents == 0) { return "零元整"; }

            StringBuilder sb = new StringBuilder(sign);
            if (yuan > 0) { sb.Append(IntegerToChinese(yuan)).Append("元"); }
            if (jiao > 0) { sb.Append(Digits[jiao]).Append("角"); }
            else if (fen > 0 && yuan > 0) { sb.Append("零"); }
            if (fen > 0) { sb.Append(Digits[fen]).Append("分"); }
            else { sb.Append("整"); }
            return sb.ToString();
        }

        // Four-digit sections from the top; one 零 stands for any run of zeros between figures.
        private static string IntegerToChinese(long value)
        {
            int[] sections = new int[SectionUnits.Length];
            for (int i = 0; i < sections.Length && value > 0; i++)
            {
                sections[i] = (int)(value % 10000);
                value /= 10000;
            }
            StringBuilder sb = new StringBuilder();
            bool pendingZero = false;
            for (int i = sections.Length - 1; i >= 0; i--)
            {
                int section = sections[i];
                if (section == 0)
                {
                    if (sb.Length > 0) { pendingZero = true; }
                    continue;
                }
                if (sb.Length > 0 && (pendingZero || section < 1000)) { sb.Append("零"); }
                sb.Append(SectionToChinese(section)).Append(SectionUnits[i]);
                pendingZero = false;
            }
            return sb.ToString();
        }

        private static string SectionToChinese(int section)
        {
            StringBuilder sb = new StringBuilder();
            bool pendingZero = false;
            for (int place = 3; place >= 0; place--)
            {
                int digit = section / (int)Math.Pow(10, place) % 10;
                if (digit == 0)
                {
                    if (sb.Length > 0) { pendingZero = true; }
                    continue;
                }
                if (pendingZero) { sb.Append("零"); pendingZero = false; }
                sb.Append(Digits[digit]).Append(PlaceUnits[place]);
            }
            return sb.ToString();
        }
    }
}
