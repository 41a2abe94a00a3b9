/*
 * Converts a stored DictDataStatus into an enabled or disabled label, either plainly or as an HTML
 * font element coloured green for enabled and grey for disabled. Neither overload checks for null
 * or empty input, so such input throws instead of passing through.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class DictDataStatusConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            DictDataStatus statusId = (DictDataStatus)System.Enum.Parse(typeof(DictDataStatus), value.ToString(), true);
            switch (statusId)
            {
                case DictDataStatus.Enabled: return "正常";
                case DictDataStatus.Disabled: return "停用";
                default: return value.ToString();
            }
        }
        /// <summary>
        /// showColor is not read; the choice of overload alone selects the coloured form.
        /// </summary>
        public static string Convert_Value_ToText(string value,bool showColor)
        {
            DictDataStatus statusId = (DictDataStatus)System.Enum.Parse(typeof(DictDataStatus), value.ToString(), true);
            switch (statusId)
            {
                case DictDataStatus.Enabled: return "<font color='green'>正常</font>";
                case DictDataStatus.Disabled: return "<font color='#aaaaaa'>停用</font>";
                default: return value.ToString();
            }
        }
    }
}
