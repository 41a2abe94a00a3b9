/*
 * Holds the display names of the charge item categories as string constants, which the compiler
 * copies into every place that uses them.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class ChargeItemTypeName
    {
        public const string ServiceItem = "服务";
        public const string Product = "商品";
        public const string Food = "菜品";
        public const string Meterials = "半成品/原料";
        public const string Xiaohaopin = "消耗品/耗材";
    }
}
