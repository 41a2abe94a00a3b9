/*
 * Turns a stored SMSSendReason value into the Chinese purpose label shown for a text message. The
 * value may be a member name in any case or its number. Numbers matching none of the seven cases
 * are echoed, and null or empty input throws because there is no guard.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class SMSSendReasonConverter
    {
        public static string Convert_Value_ToText(string value)
        {
            SMSSendReason reasonId = (SMSSendReason)System.Enum.Parse(typeof(SMSSendReason), value.ToString(), true);
            switch (reasonId)
            {
                case SMSSendReason.ActivityNotify: return "活动通知";
                case SMSSendReason.ProductCommand: return "产品推介";
                case SMSSendReason.BirthdayGreet: return "生日祝福";
                case SMSSendReason.FestivalGreet: return "节日祝福";
                case SMSSendReason.MemberGreet: return "会员关怀";
                case SMSSendReason.BizNotify: return "业务通知";
                case SMSSendReason.OtherReason: return "其他目的";

                default: return value.ToString();
            }
        }
    }
}
