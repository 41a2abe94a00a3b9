/*
 * Converts a stored DeviceType value into a display label, keeping PC and Pad as they are and
 * giving Mobile a Chinese label. There is no guard, so null or empty input throws.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class DeviceTypeConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            DeviceType statusId = (DeviceType)System.Enum.Parse(typeof(DeviceType), value.ToString(), true);
            switch (statusId)
            {
                case DeviceType.PC: return "PC";
                case DeviceType.Mobile: return "手机";
                case DeviceType.Pad: return "Pad";
                default: return value.ToString();
            }
        }
    }
}
