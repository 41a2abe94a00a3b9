/*
 * Defines the numeric codes for charge item status, category status, commission method, discount
 * support, supplier type and the system-defined flag, plus three static converters that turn a
 * stored code string into display text. Each converter returns null or empty input unchanged,
 * parses anything else case-insensitively with Enum.Parse, and switches on the result. Because of
 * this, either a digit string such as "2" or a member name such as "disabled" is accepted. A
 * number with no matching case still parses and falls to the default branch, which echoes the
 * input. The converters hold no state and can be called in any order.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    // 收费项目（商品、服务、菜品）与其分类字典用到的编码，保存为 ((int)E.X).ToString("d")。
    // 状态 '1' 为启用（见 Stat 的库存不足查询）；提成方式 '0'/'1'/'2' 为不提成/按比例/按金额
    // （见 Stat 的员工提成查询）；是否系统自带 '1' 为是（见 ChargeItemCategoryDict）。

    /// <summary>
    /// 收费项目状态
    /// </summary>
    public enum ChargeItemStatus
    {
        Enabled = 1,//启用
        Disabled = 2//停用
    }

    /// <summary>
    /// 收费项目分类状态
    /// </summary>
    public enum ChargeItemCategoryStatus
    {
        Enabled = 1,//启用
        Disabled = 2//停用
    }

    /// <summary>
    /// 收费项目提成方式
    /// </summary>
    public enum ChargeItemCommisionType
    {
        /// <summary>
        /// None is 0, so an unassigned ChargeItemCommisionType field, which defaults to 0, already
        /// reads as no commission.
        /// </summary>
        None = 0,//不提成
        ByXS = 1,//按营业额比例提成
        ByMoney = 2//按固定金额提成
    }

    /// <summary>
    /// 收费项目是否支持营销策略（打折）
    /// </summary>
    public enum ChargeItemSaleSupport
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// 入库单供应商类型
    /// </summary>
    public enum ChargeItemSupplierType
    {
        Unknown = 0//无供应商（如初始入库）
    }

    /// <summary>
    /// 字典数据是否系统自带（系统自带的不能修改、删除）
    /// </summary>
    public enum DictDataIsSysDefine
    {
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// 收费项目类型转换
    /// </summary>
    public class ChargeItemTypeConverter
    {
        /// <summary>
        /// 将收费项目类型编码转换为名称；空值原样返回
        /// </summary>
        public static string Convert_Value_ToText(string value)
        {
            // Null and "" return here untouched, so a null code stays null rather than becoming
            // text.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // Whitespace or an unknown name makes Enum.Parse throw ArgumentException, and a number
            // beyond the int range throws OverflowException; neither is caught here.
            ChargeItemType o = (ChargeItemType)Enum.Parse(typeof(ChargeItemType), value, true);
            switch (o)
            {
                case ChargeItemType.ServiceItem:
                    return ChargeItemTypeName.ServiceItem;
                case ChargeItemType.Product:
                    return ChargeItemTypeName.Product;
                case ChargeItemType.Food:
                    return ChargeItemTypeName.Food;
                case ChargeItemType.Meterials:
                    return ChargeItemTypeName.Meterials;
                case ChargeItemType.Xiaohaopin:
                    return ChargeItemTypeName.Xiaohaopin;
                // An undefined number such as "9" still parses without error and arrives here, so
                // the caller gets "9" back.
                default:
                    return value;
            }
        }
    }

    /// <summary>
    /// 收费项目状态转换
    /// </summary>
    public class ChargeItemStatusConverter
    {
        /// <summary>
        /// 将收费项目状态编码转换为名称；空值原样返回
        /// </summary>
        public static string Convert_Value_ToText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // A stored "1" traces to Enabled and yields 启用, and "enabled" written as a name does
            // too because ignoreCase is true.
            ChargeItemStatus o = (ChargeItemStatus)Enum.Parse(typeof(ChargeItemStatus), value, true);
            switch (o)
            {
                case ChargeItemStatus.Enabled:
                    return "启用";
                case ChargeItemStatus.Disabled:
                    return "停用";
                default:
                    return value;
            }
        }
    }

    /// <summary>
    /// 收费项目提成方式转换
    /// </summary>
    public class ChargeItemCommisionTypeConverter
    {
        /// <summary>
        /// 将提成方式编码转换为名称；空值原样返回
        /// </summary>
        public static string Convert_Value_ToText(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            ChargeItemCommisionType o = (ChargeItemCommisionType)Enum.Parse(typeof(ChargeItemCommisionType), value, true);
            switch (o)
            {
                case ChargeItemCommisionType.None:
                    return "不提成";
                case ChargeItemCommisionType.ByXS:
                    return "按比例提成";
                case ChargeItemCommisionType.ByMoney:
                    return "按金额提成";
                default:
                    return value;
            }
        }
    }
}
