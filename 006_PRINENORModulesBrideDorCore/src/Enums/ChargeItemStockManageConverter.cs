/*
 * Turns a stored ChargeItemStockManage value into an enabled or disabled label, as plain text or
 * as an HTML font element that greys out the No case.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class ChargeItemStockManageConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            // Neither overload has an empty-string guard. Null throws at value.ToString() and an
            // empty string makes Enum.Parse throw, so callers must pass a name or a number.
            ChargeItemStockManage statusId = (ChargeItemStockManage)System.Enum.Parse(typeof(ChargeItemStockManage), value.ToString(), true);
            switch (statusId)
            {
                case ChargeItemStockManage.No: return "不启用";
                case ChargeItemStockManage.Yes: return "启用";
                default: return value.ToString();
            }
        }

        public static string Convert_Value_ToText(string value, bool showColor)
        {
            ChargeItemStockManage statusId = (ChargeItemStockManage)System.Enum.Parse(typeof(ChargeItemStockManage), value.ToString(), true);
            switch (statusId)
            {
                case ChargeItemStockManage.No: return "<font color='#aaaaaa'>不启用</font>";
                case ChargeItemStockManage.Yes: return "<font color='#000000'>启用</font>";
                default: return value.ToString();
            }
        }
    }
}
