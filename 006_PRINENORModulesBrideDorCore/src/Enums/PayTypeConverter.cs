/*
 * Turns a stored pay type code into its Chinese display name for the 22 PayType members, using the
 * same pattern as the other converters in this namespace: empty input passes through, anything
 * else is parsed, and a switch picks the name.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 支付方式转换
    /// </summary>
    public class PayTypeConverter
    {
        /// <summary>
        /// 将支付方式编码转换为名称；空值原样返回
        /// </summary>
        public static string Convert_Value_ToText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Parsing is case-insensitive, so "5" and "cash" both give 现金; a name that is not a
            // member throws ArgumentException, and whitespace-only input does as well.
            PayType o = (PayType)Enum.Parse(typeof(PayType), value, true);
            switch (o)
            {
                case PayType.Wallet:
                    return "储值账户";
                case PayType.Point:
                    return "积分";
                case PayType.Voucher:
                    return "代金券";
                case PayType.Qianfeijizhang:
                    return "欠费记账";
                case PayType.Cash:
                    return "现金";
                case PayType.MasterCard:
                    return "信用卡";
                case PayType.DebitCard:
                    return "借记卡";
                case PayType.Zhifubao:
                    return "支付宝";
                case PayType.Weixin:
                    return "微信";
                case PayType.PointCard:
                    return "计次卡";
                case PayType.Free:
                    return "免单";
                case PayType.Other:
                    return "其他";
                case PayType.Noneed:
                    return "无需付款";
                case PayType.MoneyTransfer:
                    return "转账";
                case PayType.GroupBuy:
                    return "团购";
                case PayType.Cheque:
                    return "支票";
                case PayType.NetPay:
                    return "网上支付";
                case PayType.ICBCPayCard:
                    return "工行支付卡";
                case PayType.BankCard_ICBC:
                    return "工行银行卡";
                case PayType.YLBAOBANK:
                    return "银联宝";
                case PayType.FuYou:
                    return "富友收单";
                case PayType.HuaXia:
                    return "华夏收单";
                // Every defined member has a case above, so only numbers outside 1–22, such as
                // "0", "23" or "-1", reach this branch, and the input string is returned as is.
                default:
                    return value;
            }
        }
    }
}
