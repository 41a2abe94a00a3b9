/*
 * Converts how a voucher was given (free, with a top-up, or with a purchase) into a Chinese label,
 * plain or wrapped in an HTML font tag. There is no null or empty check, so such input throws.
 * Numbers that parse but match no case are returned unchanged.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class VoucherDonateTypeConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            VoucherDonateType statusId = (VoucherDonateType)System.Enum.Parse(typeof(VoucherDonateType), value.ToString(), true);
            switch (statusId)
            {
                case VoucherDonateType.FreeDonate: return "自由赠送";
                case VoucherDonateType.ChargeDonate: return "充值赠送";
                case VoucherDonateType.ConsumeDonate: return "消费赠送";
                default: return value.ToString();
            }
        }
        /// <summary>
        /// Only FreeDonate is shown in green; the other two kinds share grey #aaaaaa. showColor is
        /// not read.
        /// </summary>
        public static string Convert_Value_ToText(string value,bool showColor)
        {
            VoucherDonateType statusId = (VoucherDonateType)System.Enum.Parse(typeof(VoucherDonateType), value.ToString(), true);
            switch (statusId)
            {
                case VoucherDonateType.FreeDonate: return "<font color='green'>自由赠送</font>";
                case VoucherDonateType.ChargeDonate: return "<font color='#aaaaaa'>充值赠送</font>";
                case VoucherDonateType.ConsumeDonate: return "<font color='#aaaaaa'>消费赠送</font>";
                default: return value.ToString();
            }
        }
    }
}
