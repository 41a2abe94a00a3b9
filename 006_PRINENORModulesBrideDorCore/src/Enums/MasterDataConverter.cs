/*
 * Maps master-data and business enum codes to Chinese display labels, mostly through static
 * Convert_Value_ToText methods, each with a plain form and usually a font-tagged HTML form.
 * Enum-backed converters parse the string case-insensitively with Enum.Parse and switch on the
 * result. Most have no empty-input guard, so null or empty input makes Enum.Parse throw, while the
 * SaleStrategyConverter classes return such input unchanged. SMS send status, software type and
 * software level are matched by direct string comparison against constants. Other classes only
 * hold stock in/out codes and texts and the administrator code, and SaleStrategy and MemberLevel
 * declare the enums their converters parse.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 员工状态的编码转文本
    /// </summary>
    public class EmployeeStatusConverter
    {
        /// <summary>
        /// 将员工状态编码转换为员工状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // No empty check comes before the parse: null makes Enum.Parse throw
            // ArgumentNullException and an empty or blank string throws ArgumentException, so
            // callers must pass a member name or number.
            EmployeeStatus o = (EmployeeStatus)Enum.Parse(typeof(EmployeeStatus), value.ToString(), true);
            switch (o)
            {
                case EmployeeStatus.OnTheJob:
                    return "在职";
                case EmployeeStatus.Dimission:
                    return "离职";
                // Only text that parses to a number naming neither OnTheJob nor Dimission arrives
                // here, and it is returned exactly as the caller typed it.
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将员工状态编码转换为员工状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Same parse and same exceptions as the one-argument form; the label is green for
            // staff on the job and grey #aaaaaa for those who have left.
            EmployeeStatus o = (EmployeeStatus)Enum.Parse(typeof(EmployeeStatus), value.ToString(), true);
            switch (o)
            {
                case EmployeeStatus.OnTheJob:
                    return "<font color='green'>在职</font>";
                case EmployeeStatus.Dimission:
                    return "<font color='#aaaaaa'>离职</font>";
                default:
                    // The fallback carries no font tag, unlike the two matched labels.
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 门店状态的编码转文本
    /// </summary>
    public class ShopStatusConverter
    {
        /// <summary>
        /// 将门店状态编码转换为门店状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Enabled and Disabled are matched by name or numeric value, and names ignore case, so
            // "enabled" gives 启用; a misspelled name throws rather than reaching the default.
            ShopStatus o = (ShopStatus)Enum.Parse(typeof(ShopStatus), value.ToString(), true);
            switch (o)
            {
                case ShopStatus.Enabled:
                    return "启用";
                case ShopStatus.Disabled:
                    return "停用";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将门店状态编码转换为门店状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Colored like the other status converters: green 启用, grey 停用, and an untagged
            // fallback.
            ShopStatus o = (ShopStatus)Enum.Parse(typeof(ShopStatus), value.ToString(), true);
            switch (o)
            {
                case ShopStatus.Enabled:
                    return "<font color='green'>启用</font>";
                case ShopStatus.Disabled:
                    return "<font color='#aaaaaa'>停用</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 美容卡状态编码转文本
    /// </summary>
    public class PointCardStatusConverter
    {
        /// <summary>
        /// 将划次卡状态编码转换为划次卡状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // The labels match those of ShopStatusConverter, but the text is parsed against
            // PointCardStatus, so only names and numbers of that enum are accepted.
            PointCardStatus o = (PointCardStatus)Enum.Parse(typeof(PointCardStatus), value.ToString(), true);
            switch (o)
            {
                case PointCardStatus.Enabled:
                    return "启用";
                case PointCardStatus.Disabled:
                    return "停用";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将划次卡状态编码转换为划次卡状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Green marks an enabled card and grey a disabled one; null or empty input throws here
            // as well.
            PointCardStatus o = (PointCardStatus)Enum.Parse(typeof(PointCardStatus), value.ToString(), true);
            switch (o)
            {
                case PointCardStatus.Enabled:
                    return "<font color='green'>启用</font>";
                case PointCardStatus.Disabled:
                    return "<font color='#aaaaaa'>停用</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 美容卡生效规则编码文本
    /// </summary>
    public class PointCardEnableRuleConverter
    {
        /// <summary>
        /// 将划次卡生效规则编码转换为划次卡生效规则名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Two activation rules are labelled: immediate effect (即时生效) and effect from the start
            // of the month (月初生效).
            PointCardEnableRule o = (PointCardEnableRule)Enum.Parse(typeof(PointCardEnableRule), value.ToString(), true);
            switch (o)
            {
                case PointCardEnableRule.Enable_Immediate:
                    return "即时生效";
                case PointCardEnableRule.Enable_NextMonth:
                    return "月初生效";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将划次卡生效规则编码转换为划次卡生效规则名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // The immediate rule is shown in green and the start-of-month rule in grey.
            PointCardEnableRule o = (PointCardEnableRule)Enum.Parse(typeof(PointCardEnableRule), value.ToString(), true);
            switch (o)
            {
                case PointCardEnableRule.Enable_Immediate:
                    return "<font color='green'>即时生效</font>";
                case PointCardEnableRule.Enable_NextMonth:
                    return "<font color='#aaaaaa'>月初生效</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 美容卡类型编码转文本
    /// </summary>
    public class PointCardTypeConverter
    {
        /// <summary>
        /// 将划次卡类型编码转换为划次卡类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Free-consume and fixed-consume cards are labelled; any other number is echoed back
            // and a bad name throws.
            PointCardType o = (PointCardType)Enum.Parse(typeof(PointCardType), value.ToString(), true);
            switch (o)
            {
                case PointCardType.FreeConsume:
                    return "自由消费卡";
                case PointCardType.FixedConsume:
                    return "包月消费卡";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将划次卡类型编码转换为划次卡类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Parses the same way as the plain form; the free-consume label comes wrapped in a
            // black font tag.
            PointCardType o = (PointCardType)Enum.Parse(typeof(PointCardType), value.ToString(), true);
            switch (o)
            {
                case PointCardType.FreeConsume:
                    return "<font color='#000000'>自由消费卡</font>";
                case PointCardType.FixedConsume:
                    return "包月消费卡";
                default:
                    return value.ToString();
            }
        }
    }


    /// <summary>
    /// 优惠策略
    /// </summary>
    public class SaleStrategy
    {
        /// <summary>
        /// //业务类型
        /// </summary>
        public enum BizType
        {
            /// <summary>
            /// 充值
            /// </summary>
            Charge = 1,
            /// <summary>
            /// 消费
            /// </summary>
            Consume = 2
        }

        /// <summary>
        /// //限制客户类型
        /// </summary>
        public enum LimitCustomerType
        {
            /// <summary>
            /// 会员
            /// </summary>
            Member = 1,
            /// <summary>
            /// 散客
            /// </summary>
            FreeCustomer = 2,
            /// <summary>
            /// 全部
            /// </summary>
            All = 3
        }
        /// <summary>
        /// //策略状态
        /// </summary>
        public enum StrategyStatus
        {
            /// <summary>
            /// 未启用
            /// </summary>
            Initial = 0,

            /// <summary>
            /// 已启用
            /// </summary>
            Enabled = 1,

            /// <summary>
            /// 已停用
            /// </summary>
            Disabled = 2
        }
    }

    /// <summary>
    /// 优惠策略
    /// </summary>
    public class SaleStrategyConverter
    {

        /// <summary>
        /// 业务类型
        /// </summary>
        public class BizTypeConverter
        {
            /// <summary>
            /// 将业务类型转换为中文
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Like the ConsumeCharge converters, these return null or empty input unchanged
                // instead of letting Enum.Parse throw.
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Input may be "1"/"2" or "Charge"/"Consume" in any case: "2" parses to Consume
                // and gives 消费, while "5" parses to an undefined value and comes back as "5". Text
                // beyond the int range, such as "99999999999", throws OverflowException, because
                // BizType is int-based.
                SaleStrategy.BizType o = (SaleStrategy.BizType)Enum.Parse(typeof(SaleStrategy.BizType), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.BizType.Charge:
                        return "充值";
                    case SaleStrategy.BizType.Consume:
                        return "消费";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将业务类型转换为中文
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
                // Both business types share the black tag; only the text tells them apart.
                SaleStrategy.BizType o = (SaleStrategy.BizType)Enum.Parse(typeof(SaleStrategy.BizType), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.BizType.Charge:
                        return "<font color='#000000'>充值</font>";
                    case SaleStrategy.BizType.Consume:
                        return "<font color='#000000'>消费</font>";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 限制客户类型
        /// </summary>
        public class LimitCustomerTypeConverter
        {
            /// <summary>
            /// 将限制客户类型转换为中文
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Because Enum.Parse ORs comma-separated names, "Member,FreeCustomer" parses to 1
                // | 2 = 3, which is All, and so yields 全部.
                SaleStrategy.LimitCustomerType o = (SaleStrategy.LimitCustomerType)Enum.Parse(typeof(SaleStrategy.LimitCustomerType), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.LimitCustomerType.Member:
                        return "会员";
                    case SaleStrategy.LimitCustomerType.FreeCustomer:
                        return "散客";
                    case SaleStrategy.LimitCustomerType.All:
                        return "全部";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将限制客户类型转换为中文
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
                // Member, free customer and all are tagged alike in black.
                SaleStrategy.LimitCustomerType o = (SaleStrategy.LimitCustomerType)Enum.Parse(typeof(SaleStrategy.LimitCustomerType), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.LimitCustomerType.Member:
                        return "<font color='#000000'>会员</font>";
                    case SaleStrategy.LimitCustomerType.FreeCustomer:
                        return "<font color='#000000'>散客</font>";
                    case SaleStrategy.LimitCustomerType.All:
                        return "<font color='#000000'>全部</font>";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 策略状态
        /// </summary>
        public class StrategyStatusConverter
        {
            /// <summary>
            /// 将策略状态转换为中文
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    return value;
                }
                // Initial is 0, so "0" is a valid code here and yields 未启用, while "3" is undefined
                // and is echoed back.
                SaleStrategy.StrategyStatus o = (SaleStrategy.StrategyStatus)Enum.Parse(typeof(SaleStrategy.StrategyStatus), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.StrategyStatus.Initial:
                        return "未启用";
                    case SaleStrategy.StrategyStatus.Enabled:
                        return "已启用";
                    case SaleStrategy.StrategyStatus.Disabled:
                        return "已停用";
                    default:
                        return value.ToString();
                }
            }
            /// <summary>
            /// 将策略状态转换为中文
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
                // Same parse as the plain form; the strategy's status decides the color below.
                SaleStrategy.StrategyStatus o = (SaleStrategy.StrategyStatus)Enum.Parse(typeof(SaleStrategy.StrategyStatus), value.ToString(), true);
                switch (o)
                {
                    case SaleStrategy.StrategyStatus.Initial:
                        return "<font color='#000000'>未启用</font>";
                    case SaleStrategy.StrategyStatus.Enabled:
                        // Enabled strategies show in green, disabled ones in grey #aaaaaa, and the
                        // not-yet-enabled state in black.
                        return "<font color='green'>已启用</font>";
                    case SaleStrategy.StrategyStatus.Disabled:
                        return "<font color='#aaaaaa'>已停用</font>";
                    default:
                        return value.ToString();
                }
            }
        }
    }

    /// <summary>
    /// 优惠券赠送类型编码转文本
    /// </summary>
    public class GiftDonateTypeConverter
    {
        /// <summary>
        /// 将优惠券赠送类型编码转换为优惠券赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Three donation types are labelled: free, charge-triggered and consume-triggered;
            // there is no empty guard, so null or empty throws.
            GiftDonateType o = (GiftDonateType)Enum.Parse(typeof(GiftDonateType), value.ToString(), true);
            switch (o)
            {
                case GiftDonateType.FreeDonate:
                    return "自由赠送";
                case GiftDonateType.ChargeDonate:
                    return "充值赠送";
                case GiftDonateType.ConsumeDonate:
                    return "消费赠送";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将优惠券赠送类型编码转换为优惠券赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Only free donation is green; charge and consume donations share the grey color.
            GiftDonateType o = (GiftDonateType)Enum.Parse(typeof(GiftDonateType), value.ToString(), true);
            switch (o)
            {
                case GiftDonateType.FreeDonate:
                    return "<font color='green'>自由赠送</font>";
                case GiftDonateType.ChargeDonate:
                    return "<font color='#aaaaaa'>充值赠送</font>";
                case GiftDonateType.ConsumeDonate:
                    return "<font color='#aaaaaa'>消费赠送</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 票据类型转换
    /// </summary>
    public class BillTypeConverter
    {
        /// <summary>
        /// 将票据类型编码转换为票据类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Maps NormalBill to 正常单 and CXBill to 冲销单; any other parsed number is returned as
            // given.
            BillType o = (BillType)Enum.Parse(typeof(BillType), value.ToString(), true);
            switch (o)
            {
                case BillType.NormalBill:
                    return "正常单";
                case BillType.CXBill:
                    return "冲销单";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将票据类型编码转换为票据类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // A normal bill shows green and a CX bill grey.
            BillType o = (BillType)Enum.Parse(typeof(BillType), value.ToString(), true);
            switch (o)
            {
                case BillType.NormalBill:
                    return "<font color='green'>正常单</font>";
                case BillType.CXBill:
                    return "<font color='#aaaaaa'>冲销单</font>";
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
            // Shares its simple name with ConsumeChargeConverter.BillStatusConverter but is a
            // separate top-level class that parses the top-level BillStatus, using its Normal and
            // Canceled members, and labels cancellation 已撤 rather than 作废.
            BillStatus o = (BillStatus)Enum.Parse(typeof(BillStatus), value.ToString(), true);
            switch (o)
            {
                case BillStatus.Normal:
                    return "正常";
                case BillStatus.Canceled:
                    return "已撤";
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
            // Green for a normal bill and grey for a withdrawn one; callers must pick the right
            // BillStatusConverter by namespace or nesting.
            BillStatus o = (BillStatus)Enum.Parse(typeof(BillStatus), value.ToString(), true);
            switch (o)
            {
                case BillStatus.Normal:
                    return "<font color='green'>正常</font>";
                case BillStatus.Canceled:
                    return "<font color='#aaaaaa'>已撤</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 积分赠送方式编码转文本
    /// </summary>
    public class PointDonateTypeConverter
    {
        /// <summary>
        /// 将积分赠送类型编码转换为积分赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Gives the same three labels as GiftDonateTypeConverter, but parses against
            // PointDonateType, so names are checked against that enum.
            PointDonateType o = (PointDonateType)Enum.Parse(typeof(PointDonateType), value.ToString(), true);
            switch (o)
            {
                case PointDonateType.FreeDonate:
                    return "自由赠送";
                case PointDonateType.ChargeDonate:
                    return "充值赠送";
                case PointDonateType.ConsumeDonate:
                    return "消费赠送";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将积分赠送类型编码转换为积分赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Free point donation is green; both charge and consume donations are grey.
            PointDonateType o = (PointDonateType)Enum.Parse(typeof(PointDonateType), value.ToString(), true);
            switch (o)
            {
                case PointDonateType.FreeDonate:
                    return "<font color='green'>自由赠送</font>";
                case PointDonateType.ChargeDonate:
                    return "<font color='#aaaaaa'>充值赠送</font>";
                case PointDonateType.ConsumeDonate:
                    return "<font color='#aaaaaa'>消费赠送</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 产品入库类型编码文本
    /// </summary>
    public class ChargeItemInClass
    {
        /// <summary>
        /// 初始入库
        /// </summary>
        public const string 初始入库_Code = "01";

        /// <summary>
        /// 采购入库
        /// </summary>
        public const string 采购入库_Code = "02";

        /// <summary>
        /// 撤单入库
        /// </summary>
        public const string 撤单入库_Code = "03";

        /// <summary>
        /// 赠送入库
        /// </summary>
        public const string 赠送入库_Code = "04";

        /// <summary>
        /// 盘盈入库
        /// </summary>
        public const string 盘盈入库_Code = "05";

        /// <summary>
        /// 校正入库
        /// </summary>
        public const string 校正入库_Code = "06";

        /// <summary>
        /// 其他入库
        /// </summary>
        public const string 其他入库_Code = "99";

        /// <summary>
        /// 初始入库
        /// </summary>
        public const string 初始入库_Text = "初始入库";

        /// <summary>
        /// 撤单入库
        /// </summary>
        public const string 撤单入库_Text = "撤单入库";
    }

    /// <summary>
    /// 产品出库类型编码文本
    /// </summary>
    public class ChargeItemOutClass
    {
        /// <summary>
        /// 销售出库
        /// </summary>
        public const string 销售出库_Code = "01";

        /// <summary>
        /// 返厂出库
        /// </summary>
        public const string 返厂出库_Code = "02";

        /// <summary>
        /// 报损出库
        /// </summary>
        public const string 报损出库_Code = "03";

        /// <summary>
        /// 盘亏出库
        /// </summary>
        public const string 盘亏出库_Code = "04";

        /// <summary>
        /// 赠送出库
        /// </summary>
        public const string 赠送出库_Code = "05";

        /// <summary>
        /// 消耗出库
        /// </summary>
        public const string 消耗出库_Code = "09";
        /// <summary>
        /// 其他出库
        /// </summary>
        public const string 其他出库_Code = "99";

        /// <summary>
        /// 销售出库
        /// </summary>
        public const string 销售出库_Text = "销售出库";

        /// <summary>
        /// 赠送出库
        /// </summary>
        public const string 赠送出库_Text = "赠送出库";

        /// <summary>
        /// 消耗出库
        /// </summary>
        public const string 消耗出库_Text = "消耗出库";
    }

    /// <summary>
    /// 产品赠送类型编码转文本
    /// </summary>
    public class ChargeItemDonateTypeConverter
    {
        /// <summary>
        /// 将产品赠送类型编码转换为产品赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // A third copy of the donation-type labels, parsed against ChargeItemDonateType for
            // donated products.
            ChargeItemDonateType o = (ChargeItemDonateType)Enum.Parse(typeof(ChargeItemDonateType), value.ToString(), true);
            switch (o)
            {
                case ChargeItemDonateType.FreeDonate:
                    return "自由赠送";
                case ChargeItemDonateType.ChargeDonate:
                    return "充值赠送";
                case ChargeItemDonateType.ConsumeDonate:
                    return "消费赠送";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将产品赠送类型编码转换为产品赠送类型名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Same colors as the gift and point donation converters: green for free, grey for the
            // other two.
            ChargeItemDonateType o = (ChargeItemDonateType)Enum.Parse(typeof(ChargeItemDonateType), value.ToString(), true);
            switch (o)
            {
                case ChargeItemDonateType.FreeDonate:
                    return "<font color='green'>自由赠送</font>";
                case ChargeItemDonateType.ChargeDonate:
                    return "<font color='#aaaaaa'>充值赠送</font>";
                case ChargeItemDonateType.ConsumeDonate:
                    return "<font color='#aaaaaa'>消费赠送</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 短信模板状态转换
    /// </summary>
    public class SMSTemplateStatusConverter
    {
        /// <summary>
        /// 将短信模板状态编码转换为短信模板状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Enabled is labelled 正常 (normal) here, not 启用 as in the shop and card converters;
            // Disabled is still 停用.
            SMSTemplateStatus o = (SMSTemplateStatus)Enum.Parse(typeof(SMSTemplateStatus), value.ToString(), true);
            switch (o)
            {
                case SMSTemplateStatus.Enabled:
                    return "正常";
                case SMSTemplateStatus.Disabled:
                    return "停用";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将短信模板状态编码转换为短信模板状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // A normal template shows green and a disabled one grey.
            SMSTemplateStatus o = (SMSTemplateStatus)Enum.Parse(typeof(SMSTemplateStatus), value.ToString(), true);
            switch (o)
            {
                case SMSTemplateStatus.Enabled:
                    return "<font color='green'>正常</font>";
                case SMSTemplateStatus.Disabled:
                    return "<font color='#aaaaaa'>停用</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 短信发送状态编码
    /// </summary>
    public class SMSSendStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const string SUC = "1";

        /// <summary>
        ///  失败
        /// </summary>
        public const string FAIL = "0";

        /// <summary>
        /// 等待发送
        /// </summary>
        public const string UNKNOWN = "";
    }

    /// <summary>
    /// 短信发送状态转换
    /// </summary>
    public class SMSSendStatusConverter
    {
        /// <summary>
        /// 将短信发送状态编码转换为短信发送状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // No enum parsing happens here: the raw string is compared with the SMSSendStatus
            // constants by exact, case-sensitive equality, so "1" gives 成功 and "0" gives 失败; any
            // other text is returned unchanged.
            switch (value)
            {
                case SMSSendStatus.SUC:
                    return "成功";
                case SMSSendStatus.FAIL:
                    return "失败";
                case SMSSendStatus.UNKNOWN:
                    return "等待发送";
                default:
                    return value.ToString();
            }
        }
        /// <summary>
        /// 将短信发送状态编码转换为短信发送状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // Three distinct colors mark the outcome: green for success, red for failure and
            // orange for a message still waiting to be sent.
            switch (value)
            {
                case SMSSendStatus.SUC:
                    return "<font color='green'>成功</font>";
                case SMSSendStatus.FAIL:
                    return "<font color='red'>失败</font>";
                case SMSSendStatus.UNKNOWN:
                    return "<font color='orange'>等待发送</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 赠品入库类型编码文本
    /// </summary>
    public class GiftInClass
    {
        /// <summary>
        /// 初始入库
        /// </summary>
        public const string 初始入库_Code = "01";

        /// <summary>
        /// 采购入库
        /// </summary>
        public const string 采购入库_Code = "02";

        /// <summary>
        /// 撤单入库
        /// </summary>
        public const string 撤单入库_Code = "03";

        /// <summary>
        /// 赠送入库
        /// </summary>
        public const string 赠送入库_Code = "04";

        /// <summary>
        /// 盘盈入库
        /// </summary>
        public const string 盘盈入库_Code = "05";

        /// <summary>
        /// 校正入库
        /// </summary>
        public const string 校正入库_Code = "06";

        /// <summary>
        /// 其他入库
        /// </summary>
        public const string 其他入库_Code = "99";

        /// <summary>
        /// 初始入库
        /// </summary>
        public const string 初始入库_Text = "初始入库";
    }

    /// <summary>
    /// 赠品出库类型编码文本
    /// </summary>
    public class GiftOutClass
    {
        /// <summary>
        /// 兑换出库
        /// </summary>
        public const string 兑换出库_Code = "01";

        /// <summary>
        /// 返厂出库
        /// </summary>
        public const string 返厂出库_Code = "02";

        /// <summary>
        /// 报损出库
        /// </summary>
        public const string 报损出库_Code = "03";

        /// <summary>
        /// 盘亏出库
        /// </summary>
        public const string 盘亏出库_Code = "04";

        /// <summary>
        /// 赠送出库
        /// </summary>
        public const string 赠送出库_Code = "05";

        /// <summary>
        /// 其他出库
        /// </summary>
        public const string 其他出库_Code = "99";

        /// <summary>
        /// 兑换出库
        /// </summary>
        public const string 兑换出库_Text = "兑换出库";

        /// <summary>
        /// 赠送出库
        /// </summary>
        public const string 赠送出库_Text = "赠送出库";
    }

    /// <summary>
    /// 日结状态编码文本
    /// </summary>
    public class DayAccountStatusConverter
    {
        /// <summary>
        /// 将日结状态编码转换为日结状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // Parses against DayAccountStatus with no empty guard; Normal gives 正常 and Canceled
            // gives 已撤销.
            DayAccountStatus o = (DayAccountStatus)Enum.Parse(typeof(DayAccountStatus), value.ToString(), true);
            switch (o)
            {
                case DayAccountStatus.Normal:
                    return "正常";
                case DayAccountStatus.Canceled:
                    return "已撤销";
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// 将日结状态编码转换为日结状态名称
        /// </summary>
        /// <param name="value"></param>
        /// <param name="showColor"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value, bool showColor)
        {
            // A canceled day account appears in orange here, not the grey used for canceled bills.
            DayAccountStatus o = (DayAccountStatus)Enum.Parse(typeof(DayAccountStatus), value.ToString(), true);
            switch (o)
            {
                case DayAccountStatus.Normal:
                    return "<font color='green'>正常</font>";
                case DayAccountStatus.Canceled:
                    return "<font color='orange'>已撤销</font>";
                default:
                    return value.ToString();
            }
        }
    }

    /// <summary>
    /// 软件类型转换
    /// </summary>
    public class SoftType
    {
        /// <summary>
        /// 单店版
        /// </summary>
        public const string SingleShop = "1";
        /// <summary>
        /// 连锁版
        /// </summary>
        public const string MultiShop = "2";

        /// <summary>
        /// The case labels repeat the values of SingleShop and MultiShop as literals, so changing a
        /// constant does not change this lookup; any other code, null included, falls out of the
        /// switch and gets an empty string.
        /// </summary>
        public static string GetSoftTypeName(string softType)
        {
            switch (softType)
            {
                case "2":
                    return "连锁版";
                case "1":
                    return "单店版";
            }
            return "";
        }
    }

    /// <summary>
    /// 软件等级转换
    /// </summary>
    public class SoftLevel
    {
        /// <summary>
        /// 免费版
        /// </summary>
        public const string Free = "1";
        /// <summary>
        /// 普及版
        /// </summary>
        public const string Basic = "2";
        /// <summary>
        /// 标准版
        /// </summary>
        public const string Standard = "3";
        /// <summary>
        /// 企业版
        /// </summary>
        public const string Enterprise = "4";
        /// <summary>
        /// 旗舰版
        /// </summary>
        public const string Ultimate = "5";
        /// <summary>
        /// 特别版
        /// </summary>
        public const string Special = "99";

        /// <summary>
        /// Codes "1" to "5" are matched as literal strings and "99" through the Special constant;
        /// anything else returns an empty string. Matching is exact, so " 3" or "03" does not give
        /// 标准版.
        /// </summary>
        public static string GetSoftLevelName(string level)
        {
            switch (level)
            {
                case "1":
                    return "免费版";
                case "2":
                    return "普及版";
                case "3":
                    return "标准版";
                case "4":
                    return "企业版";
                case "5":
                    return "旗舰版";
                case Special:
                    return "特别版";
                default:
                    return "";
            }
        }
    }


    #region 会员卡List-账户信息名称编码转文本

    /// <summary>
    /// 会员卡List-账户信息名称编码转文本
    /// </summary>
    public class MemberKeyInfoTypeConverter
    {
        /// <summary>
        /// 会员卡List-账户信息名称编码转文本
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Convert_Value_ToText(string value)
        {
            // No empty guard precedes the parse, so null or empty throws. Nine account-info keys
            // are labelled, from card number to account-manager code, and only a plain-text form
            // exists.
            MemberKeyInfoType o = (MemberKeyInfoType)Enum.Parse(typeof(MemberKeyInfoType), value.ToString(), true);
            switch (o)
            {
                case MemberKeyInfoType.CardNo:
                    return "会员卡号";
                case MemberKeyInfoType.MemberLevel:
                    return "会员级别";
                case MemberKeyInfoType.MobileNo:
                    return "手机号";
                case MemberKeyInfoType.Password:
                    return "会员卡密码";
                case MemberKeyInfoType.MemberStatus:
                    return "会员状态";
                case MemberKeyInfoType.MemberAccountBalance:
                    return "账户余额";
                case MemberKeyInfoType.MemberAccountPoints:
                    return "账户积分";
                case MemberKeyInfoType.IntroducerID:
                    return "推荐人ID";
                case MemberKeyInfoType.SalesmanCode:
                    return "客户经理编号";
                // A numeric key that names none of the nine members is returned unchanged.
                default:
                    return value.ToString();
            }
        }
    }

    #endregion


    #region 会员卡模块转换

    /// <summary>
    /// 会员级别
    /// </summary>
    public class MemberLevel
    {
        //是否是默认级别
        public enum IsDefault
        {
            /// <summary>
            /// The explicit values let the flag be stored as "0" or "1"; IsDefaultConverter turns
            /// "1" into 是 and "0" into 否.
            /// </summary>
            No = 0,
            Yes = 1,
        }

        //状态
        public enum Status
        {
            /// <summary>
            /// Enabled is 1 and Disabled is 2, so StatusConverter turns "2" into 停用, while "0" is
            /// undefined and comes back as "0".
            /// </summary>
            Disabled = 2,
            Enabled = 1,
        }
    }

    /// <summary>
    /// 会员级别模块转换
    /// </summary>
    public class MemberLevelConverter
    {

        /// <summary>
        /// 启用状态转换
        /// </summary>
        public class StatusConverter
        {
            /// <summary>
            /// 将启用状态编码转换为启用状态名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Parses against MemberLevel.Status by name or number; null or empty input throws
                // because there is no guard.
                MemberLevel.Status o = (MemberLevel.Status)Enum.Parse(typeof(MemberLevel.Status), value.ToString(), true);
                switch (o)
                {
                    case MemberLevel.Status.Enabled:
                        return "启用";
                    case MemberLevel.Status.Disabled:
                        return "停用";
                    default:
                        return value.ToString();
                }
            }
        }

        /// <summary>
        /// 默认级别状态转换
        /// </summary>
        public class IsDefaultConverter
        {
            /// <summary>
            /// 将默认级别编码转换为默认级别名称
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            public static string Convert_Value_ToText(string value)
            {
                // Both "No"/"Yes" in any case and "0"/"1" are accepted; any other number is echoed
                // back.
                MemberLevel.IsDefault o = (MemberLevel.IsDefault)Enum.Parse(typeof(MemberLevel.IsDefault), value.ToString(), true);
                switch (o)
                {
                    case MemberLevel.IsDefault.No:
                        return "否";
                    case MemberLevel.IsDefault.Yes:
                        return "是";
                    default:
                        return value.ToString();
                }
            }
        }
    }

    #endregion


    #region 员工模块用到的常量值
    /// <summary>
    /// 员工模块用到的常量值
    /// </summary>
    public class EmployeeConst
    {
        /// <summary>
        /// 系统管理员的编码固定为0000
        /// </summary>
        public const string ADMINISTRATOR_EMPLOYEE_CODE = "0000"; 
    }
    #endregion
}
