/*
 * Turns stored charge-record codes into Chinese display labels. The codes cover customer type,
 * business type, charge or refund, bill status, order type and invoice flag, with one nested
 * converter class per enum. Every method first handles null or empty input, then parses the text
 * case-insensitively with Enum.Parse into the matching ConsumeCharge enum and switches on the
 * result to pick a label. The two-argument overloads return the label inside an HTML font tag, and
 * the one-argument forms return bare text. No state is kept between calls, so the methods can be
 * called in any order.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// Has no members of its own and only groups the nested converters, so callers reach them as
    /// ConsumeChargeConverter.CustomerTypeConverter.Convert_Value_ToText(...) and so on.
    /// </summary>
    public class ConsumeChargeConverter
    {
        /// <summary>
        /// 客户类型转换
        /// </summary>
        public class CustomerTypeConverter
        {
            /// <summary>
            /// 将客户类型编码转换为客户类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Null and empty are handled before parsing because Enum.Parse throws on both;
                // null in gives null out and an empty string comes back as it came.
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // With ignoreCase true, Enum.Parse takes a member name in any casing, such as
                // "member" or "MEMBER", or the member's numeric value written as text; a name that
                // matches no member throws ArgumentException instead of reaching the default
                // branch.
                ConsumeCharge.CustomerType o = (ConsumeCharge.CustomerType)Enum.Parse(typeof(ConsumeCharge.CustomerType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.CustomerType.FreeCustomer:
                        return "散客";
                    case ConsumeCharge.CustomerType.Member:
                        return "会员";
                    case ConsumeCharge.CustomerType.Member_Ls:
                        return "连锁会员";
                    // Reached only by text that parses to a value naming none of the three
                    // members, such as a number outside the enum; that input is echoed back
                    // unchanged instead of being labelled.
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将客户类型编码转换为客户类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <param name="showColor"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Parses and fails exactly like the one-argument form; only the returned label
                // differs, wrapped in a black font tag for HTML display.
                ConsumeCharge.CustomerType o = (ConsumeCharge.CustomerType)Enum.Parse(typeof(ConsumeCharge.CustomerType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.CustomerType.FreeCustomer:
                        return "<font color='#000000'>散客</font>";
                    case ConsumeCharge.CustomerType.Member:
                        return "<font color='#000000'>会员</font>";
                    case ConsumeCharge.CustomerType.Member_Ls:
                        return "<font color='#000000'>连锁会员</font>";
                    // The fallback is returned without any font tag, so HTML callers get plain
                    // text for unmatched numbers.
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 业务类型转换
        /// </summary>
        public class ChargeBizTypeConverter
        {
            /// <summary>
            /// 将业务类型编码转换为业务类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Four business types are mapped. Enum.Parse tolerates surrounding spaces, so "
                // PointCardConsumeCharge " still yields 划次收银.
                ConsumeCharge.ChargeBizType o = (ConsumeCharge.ChargeBizType)Enum.Parse(typeof(ConsumeCharge.ChargeBizType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.ChargeBizType.NormalConsumeCharge:
                        return "普通收银";
                    case ConsumeCharge.ChargeBizType.PointCardConsumeCharge:
                        return "划次收银";
                    case ConsumeCharge.ChargeBizType.NormalPointConsumeCharge:
                        return "赠品划次";
                    case ConsumeCharge.ChargeBizType.SimpleConsumeCharge:
                        return "快速收银";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将业务类型编码转换为业务类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <param name="showColor"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Same parse as the plain overload; each of the four labels comes back wrapped in
                // the same black font tag.
                ConsumeCharge.ChargeBizType o = (ConsumeCharge.ChargeBizType)Enum.Parse(typeof(ConsumeCharge.ChargeBizType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.ChargeBizType.NormalConsumeCharge:
                        return "<font color='#000000'>普通收银</font>";
                    case ConsumeCharge.ChargeBizType.PointCardConsumeCharge:
                        return "<font color='#000000'>划次收银</font>";
                    case ConsumeCharge.ChargeBizType.NormalPointConsumeCharge:
                        return "<font color='#000000'>赠品划次</font>";
                    case ConsumeCharge.ChargeBizType.SimpleConsumeCharge:
                        return "<font color='#000000'>快速收银</font>";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 收费类型转换
        /// </summary>
        public class OperateTypeConverter
        {
            /// <summary>
            /// 将收费类型编码转换为收费类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Enum.Parse combines comma-separated names with a bitwise OR, so "Charge,Refund"
                // parses to one combined value; unless that value equals Charge or Refund, it
                // falls to the default and the original list text is returned.
                ConsumeCharge.OperateType o = (ConsumeCharge.OperateType)Enum.Parse(typeof(ConsumeCharge.OperateType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.OperateType.Charge:
                        return "收银";
                    case ConsumeCharge.OperateType.Refund:
                        return "退费";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将收费类型编码转换为收费类型名称
            /// </summary>
            /// <param name="value"></param>
            /// <param name="showColor"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Charge and refund get the same black tag here, so the two are told apart by the
                // text alone.
                ConsumeCharge.OperateType o = (ConsumeCharge.OperateType)Enum.Parse(typeof(ConsumeCharge.OperateType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.OperateType.Charge:
                        return "<font color='#000000'>收银</font>";
                    case ConsumeCharge.OperateType.Refund:
                        return "<font color='#000000'>退费</font>";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 单据状态转换
        /// </summary>
        public class BillStatusConverter
        {
            /// <summary>
            /// 将单据状态编码转换为单据状态名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Parses into ConsumeCharge.BillStatus, whose members used here are Valid and
                // Canceled, not the top-level BillStatus that the namespace-level
                // BillStatusConverter uses.
                ConsumeCharge.BillStatus o = (ConsumeCharge.BillStatus)Enum.Parse(typeof(ConsumeCharge.BillStatus), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.BillStatus.Valid:
                        return "正常";
                    case ConsumeCharge.BillStatus.Canceled:
                        return "作废";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将单据状态编码转换为单据状态名称
            /// </summary>
            /// <param name="value"></param>
            /// <param name="showColor"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                ConsumeCharge.BillStatus o = (ConsumeCharge.BillStatus)Enum.Parse(typeof(ConsumeCharge.BillStatus), value.ToString(), true);
                switch (o)
                {
                    // Bill status gets a color cue in this overload: green for a valid bill and
                    // grey #aaaaaa for a canceled one.
                    case ConsumeCharge.BillStatus.Valid:
                        return "<font color='green'>正常</font>";
                    case ConsumeCharge.BillStatus.Canceled:
                        return "<font color='#aaaaaa'>作废</font>";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 服务单类型转换
        /// </summary>
        public class OrderTypeConverter
        {
            /// <summary>
            /// 将服务单类型编码转换为名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Order type has only this plain-text form; there is no two-argument overload for
                // it.
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                ConsumeCharge.OrderType o = (ConsumeCharge.OrderType)Enum.Parse(typeof(ConsumeCharge.OrderType), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.OrderType.Dianneixiaofei:
                        return "店内消费";
                    case ConsumeCharge.OrderType.Waimai:
                        return "外卖收银";
                    case ConsumeCharge.OrderType.NoOrder:
                        return "自由收银";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 已开发票转换
        /// </summary>
        public class InvoiceGivedConverter
        {
            /// <summary>
            /// 将已开发票编码转换为名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Unlike the other converters here, null or empty is not echoed back but read as
                // no invoice issued, yielding 未开, the same label as InvoiceGived.No.
                if (string.IsNullOrEmpty(value))
                {
                    return "未开";
                }
                ConsumeCharge.InvoiceGived o = (ConsumeCharge.InvoiceGived)Enum.Parse(typeof(ConsumeCharge.InvoiceGived), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.InvoiceGived.No:
                        return "未开";
                    case ConsumeCharge.InvoiceGived.Yes:
                        return "已开";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将已开发票编码转换为名称
            /// </summary>
            /// <param name="value"></param>
            /// <param name="showColor"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                // The colored form treats empty input the same way and returns the black-tagged
                // 未开; an issued invoice (Yes) is shown in green.
                if (string.IsNullOrEmpty(value))
                {
                    return "<font color='#000000'>未开</font>";
                }
                ConsumeCharge.InvoiceGived o = (ConsumeCharge.InvoiceGived)Enum.Parse(typeof(ConsumeCharge.InvoiceGived), value.ToString(), true);
                switch (o)
                {
                    case ConsumeCharge.InvoiceGived.No:
                        return "<font color='#000000'>未开</font>";
                    case ConsumeCharge.InvoiceGived.Yes:
                        return "<font color='green'>已开</font>";
                    default:
                        return value.ToString();
                }
            }
        }
    }
}
