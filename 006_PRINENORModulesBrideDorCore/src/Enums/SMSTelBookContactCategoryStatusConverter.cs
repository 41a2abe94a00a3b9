/*
 * Converts the status of an SMS contact category into an enabled or disabled label, as plain text
 * or as an HTML font element in green or grey. Both overloads call Enum.Parse directly, so null or
 * empty input throws, while undefined numbers are returned as given.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{

    public class SMSTelBookContactCategoryStatusConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            SMSTelBookContactCategoryStatus statusId = (SMSTelBookContactCategoryStatus)System.Enum.Parse(typeof(SMSTelBookContactCategoryStatus), value.ToString(), true);
            switch (statusId)
            {
                case SMSTelBookContactCategoryStatus.Enabled: return "正常";
                case SMSTelBookContactCategoryStatus.Disabled: return "停用";
                default: return value.ToString();
            }
        }

        /// <summary>
        /// The body ignores showColor; picking this overload yields the coloured markup, in the
        /// same colours DictDataStatusConverter uses.
        /// </summary>
        public static string Convert_Value_ToText(string value,bool showColor)
        {
            SMSTelBookContactCategoryStatus statusId = (SMSTelBookContactCategoryStatus)System.Enum.Parse(typeof(SMSTelBookContactCategoryStatus), value.ToString(), true);
            switch (statusId)
            {
                case SMSTelBookContactCategoryStatus.Enabled: return "<font color='green'>正常</font>";
                case SMSTelBookContactCategoryStatus.Disabled: return "<font color='#aaaaaa'>停用</font>";
                default: return value.ToString();
            }
        }
    }


}
