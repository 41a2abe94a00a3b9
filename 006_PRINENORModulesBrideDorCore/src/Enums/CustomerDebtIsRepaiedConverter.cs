/*
 * Converts a stored CustomerDebtIsRepaied value into a settled or unsettled label, as plain text
 * or as an HTML font element that shows settled debts in green. Null or empty input is returned
 * unchanged. Other input is parsed case-insensitively by name or number, and numbers with no
 * matching case are echoed back.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class CustomerDebtIsRepaiedConverter
    {
        public static string Convert_Value_ToText(string value)
        {

            if (string.IsNullOrEmpty(value)) { return value; }

            CustomerDebtIsRepaied statusId = (CustomerDebtIsRepaied)System.Enum.Parse(typeof(CustomerDebtIsRepaied), value.ToString(), true);
            switch (statusId)
            {
                case CustomerDebtIsRepaied.No: return "未结";
                case CustomerDebtIsRepaied.Yes: return "已结";
                default: return value.ToString();
            }
        }

        /// <summary>
        /// showColor is not read; choosing this overload is what selects the coloured form.
        /// </summary>
        public static string Convert_Value_ToText(string value,bool showColor)
        {

            if (string.IsNullOrEmpty(value)) { return value; }

            CustomerDebtIsRepaied statusId = (CustomerDebtIsRepaied)System.Enum.Parse(typeof(CustomerDebtIsRepaied), value.ToString(), true);
            switch (statusId)
            {
                case CustomerDebtIsRepaied.No: return "<font color='#000000'>未结</font>";
                case CustomerDebtIsRepaied.Yes: return "<font color='green'>已结</font>";
                default: return value.ToString();
            }
        }
    }
}
