namespace PRINENOR.Modules.BrideDor.Core.Enums
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class GlobalVariables
    {
        /// <summary>
        /// 默认门店代码：001
        /// </summary>
        public const string DEFAULT_SHOP_CODE = "001";

        /// <summary>
        /// 全局门店代码：000 ，用于表示数据对全局门店都生效，比如全局共享的“协议授权书”或 “会员等级定义” 应采用SHOP_CODE = '000' 表示全局生效；否则，就应该照实采用当前门店代码。
        /// </summary>
        public const string GLOBAL_SHOP_CODE = "000";

        /// <summary>
        /// 业务范围：本门店
        /// </summary>
        public const string BIZ_RANGE_LOCAL = "1";

        /// <summary>
        /// 业务范围：全局（注意：与 GLOBAL_SHOP_CODE 约定含义区分）
        /// </summary>
        public const string BIZ_RANGE_GLOBAL = "2";
    }

    /// <summary>
    /// 积分交易类型
    /// </summary>
    public class BizTransactionType
    {
        /// <summary>
        /// 储值卡充值操作
        /// </summary>
        public const string WALLET_CHARGE = "01";

        /// <summary>
        /// 积分卡充值操作
        /// </summary>
        public const string POINTCARD_CHARGE = "02";

        /// <summary>
        /// 消费充值
        /// </summary>
        public const string CONSUME_CHARGE = "03";

        /// <summary>
        /// 充值项赠送操作
        /// </summary>
        public const string CHARGEITEM_DONATE = "04";

        /// <summary>
        /// 赠品赠送操作
        /// </summary>
        public const string GIFT_DONATE = "08";

        /// <summary>
        /// 赠品兑出操作
        /// </summary>
        public const string GIFT_EXCHANGE = "09";

        /// <summary>
        /// 积分赠送
        /// </summary>
        public const string POINT_DONATE = "13";

        /// <summary>
        /// 赠券赠送
        /// </summary>
        public const string VOUCHER_DONATE = "14";

        /// <summary>
        /// 订单
        /// </summary>
        public const string ORDER = "50";

        /// <summary>
        /// 提已消费额
        /// </summary>
        public const string WALLET_WITHDRAW = "90";

    }
}
