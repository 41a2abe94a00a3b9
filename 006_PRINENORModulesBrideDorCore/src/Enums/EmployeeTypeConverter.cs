/*
 * Maps a stored EmployeeType value, given as a member name or number and parsed
 * case-insensitively, to a Chinese job label. There is no empty-input check, so null or empty
 * strings throw. Numbers outside the five cases are returned unchanged.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class EmployeeTypeConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            EmployeeType statusId = (EmployeeType)System.Enum.Parse(typeof(EmployeeType), value.ToString(), true);
            switch (statusId)
            {
                case EmployeeType.Shouyin: return "收银";
                case EmployeeType.Fuwu: return "服务";
                case EmployeeType.Houchu: return "后厨";
                case EmployeeType.Xinzhengguanli: return "行政";
                case EmployeeType.Qita: return "其他";
                default: return value.ToString();
            }
        }
    }
}
