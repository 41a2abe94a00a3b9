namespace PRINENOR.Modules.BrideDor.Core.SystemInfo
{
    /// <summary>
    /// 程序的运行模式
    /// </summary>
    public class RunMode
    {
        /// <summary>
        /// 程序已经发布。
        /// </summary>
        public const string Released = "Released";
        /// <summary>
        /// 开发模式
        /// </summary>
        public const string Developing = "Developing";
        /// <summary>
        /// 当前程序运行的模式
        /// </summary>
        public static string CurrentRunMode = RunMode.Developing;
    }

    /// <summary>
    /// 软件授权信息。授权原本读自加密狗（硬件密钥），这里没有加密狗，
    /// 因此始终是未授权状态：体验版、最低版本级别、单店版、最多 1 个门店。
    /// 没有任何设置、文件、日期或类可以提高它。
    /// </summary>
    public static class SoftInfo
    {
        /// <summary>
        /// 授权类型：体验版
        /// </summary>
        public static string SoftLicenseType
        {
            get { return PRINENOR.Modules.BrideDor.Core.Enums.SoftLicenseType.Trial; }
        }

        /// <summary>
        /// 版本级别：免费版
        /// </summary>
        public static string SoftLevel
        {
            get { return PRINENOR.Modules.BrideDor.Core.Enums.SoftLevel.Free; }
        }

        /// <summary>
        /// 版本级别名称
        /// </summary>
        public static string SoftLevelName
        {
            get { return PRINENOR.Modules.BrideDor.Core.Enums.SoftLevel.GetSoftLevelName(SoftLevel); }
        }

        /// <summary>
        /// 软件类型：单店版
        /// </summary>
        public static string SoftType
        {
            get { return PRINENOR.Modules.BrideDor.Core.Enums.SoftType.SingleShop; }
        }

        /// <summary>
        /// 最多可建门店数
        /// </summary>
        public static int LimitMaxShopCount
        {
            get { return 1; }
        }
    }
}
