/*
 * Defines the two license type codes as string constants and maps a code to its display name.
 */
namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    public class SoftLicenseType
    {
        /// <summary>
        /// 1：体验版
        /// </summary>
        public const string Trial = "1";

        /// <summary>
        /// 2：正式使用版
        /// </summary>
        public const string Released = "2";

        public static string GetLicenseTypeName(string licenseType)
        {
            // A string switch matches by exact equality, so only "1" and "2" hit a case. Null or
            // any other code yields an empty string.
            switch (licenseType)
            {
                case SoftLicenseType.Trial:
                    return "体验版";
                case SoftLicenseType.Released:
                    return "正式版";
            }

            return "";
        }
    }
}
