// Stand-in for the maker's DataValidator (PRINENOR.Utils / VA.Utils): the checks the pages run on
// query-string and Excel values before they use them as a date, an amount or a count.
using System;
using System.Globalization;

namespace PRINENOR.Utils
{
    public abstract class DataValidator
    {
        public static bool IsDateTime(string value)
        {
            DateTime result;
            return !string.IsNullOrEmpty(value) && DateTime.TryParse(value.Trim(), out result);
        }

        public static bool IsDecimal(string value)
        {
            decimal result;
            return !string.IsNullOrEmpty(value)
                && decimal.TryParse(value.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out result);
        }

        public static bool IsInt(string value)
        {
            int result;
            return !string.IsNullOrEmpty(value)
                && int.TryParse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }
    }
}
