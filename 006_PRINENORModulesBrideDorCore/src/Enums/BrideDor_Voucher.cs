/*
 * Defines the voucher used/unused flag and converts its stored value to a label, either as plain
 * text or wrapped in an HTML font tag. Both overloads return null or empty input as is, parse the
 * rest case-insensitively with Enum.Parse and echo numbers other than 0 and 1.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class Voucher
    {
        public Voucher() { }
        public enum VoucherUsingFlag
        {
            /// <summary>
            /// NoUse is 0, the default value of the enum, so a VoucherUsingFlag that was never
            /// assigned reads as unused.
            /// </summary>
            NoUse = 0,
            Used = 1,
        }
    }

    public class VoucherConverter
    {
        #region VoucherUsingFlagConverter
        public class VoucherUsingFlagConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                Voucher.VoucherUsingFlag statusId = (Voucher.VoucherUsingFlag)System.Enum.Parse(typeof(Voucher.VoucherUsingFlag), value.ToString(), true);
                switch (statusId)
                {
                    case Voucher.VoucherUsingFlag.NoUse: return "未用";
                    case Voucher.VoucherUsingFlag.Used: return "已用";
                    default: return value.ToString();
                }
            }

            /// <summary>
            /// Both cases use the same black colour, so this form differs from the plain one only
            /// by its markup. showColor is not read.
            /// </summary>
            public static string Convert_Value_ToText(string value, bool showColor)
            {
                if (string.IsNullOrEmpty(value)) { return value; }

                Voucher.VoucherUsingFlag statusId = (Voucher.VoucherUsingFlag)System.Enum.Parse(typeof(Voucher.VoucherUsingFlag), value.ToString(), true);
                switch (statusId)
                {
                    case Voucher.VoucherUsingFlag.NoUse: return "<font color='#000000'>未用</font>";
                    case Voucher.VoucherUsingFlag.Used: return "<font color='#000000'>已用</font>";
                    default: return value.ToString();
                }
            }
        }
        #endregion
    }
}
