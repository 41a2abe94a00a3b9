/*
 * Maps feedback ratings stored as the strings "1", "2" and "3" to labels for service, waiting
 * time, quality, price and the Fenliang scale. Each method compares the value with exact string
 * equality, so "01", " 1" or null miss every branch and are returned unchanged. On every scale 2
 * carries the middle label, and 1 and 3 are the opposite ends.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class CommentConverter
    {
        #region ServiceConverter
        public class ServiceConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (value == "1") { return "很好"; }
                else if (value == "2") { return "一般"; }
                else if (value == "3") { return "较差"; }
                return value;
            }
        }
        #endregion

        #region WaittimeConverter
        public class WaittimeConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                // Waiting time keeps the same direction as the other scales in terms of the
                // number: 1 is the short wait and 3 the long one, so a low number is still the
                // favourable rating.
                if (value == "1") { return "较短"; }
                else if (value == "2") { return "一般"; }
                else if (value == "3") { return "很长"; }
                return value;
            }
        }
        #endregion

        #region QualityConverter
        public class QualityConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (value == "1") { return "很好"; }
                else if (value == "2") { return "一般"; }
                else if (value == "3") { return "较差"; }
                return value;
            }
        }
        #endregion

        #region PriceConverter
        public class PriceConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                // Price follows the same pattern with its own texts; a value such as "4" falls
                // through and is shown as "4".
                if (value == "1") { return "实惠"; }
                else if (value == "2") { return "一般"; }
                else if (value == "3") { return "偏高"; }
                return value;
            }
        }
        #endregion

        #region FenliangConverter
        public class FenliangConverter
        {
            public static string Convert_Value_ToText(string value)
            {
                if (value == "1") { return "充足"; }
                else if (value == "2") { return "一般"; }
                else if (value == "3") { return "偏少"; }
                return value;
            }
        }
        #endregion
    }
}
