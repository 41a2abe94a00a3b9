using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// Converts a member status to display text; empty input is returned as is.
    /// </summary>
    public class MemberStatusConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            MemberStatus statusId = (MemberStatus)System.Enum.Parse(typeof(MemberStatus), value.ToString(), true);
            switch (statusId)
            {
                case MemberStatus.Normal: return "正常";
                case MemberStatus.Freezed: return "冻结";
                default: return value.ToString();
            }
        }
    }
}
