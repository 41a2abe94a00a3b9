namespace PRINENOR.Modules.BrideDor.Core.Business.Notification
{
    /// <summary>
    /// 短信模板键值
    /// </summary>
    public class SMSTemplateKey
    {
        /// <summary>
        /// 会员补卡成功通知消息
        /// </summary>
        public const string MEMBER_CHANGECARD_NOTIFICATION_MSG = "MEMBER_CHANGECARD_NOTIFICATION_MSG";

        /// <summary>
        /// 会员变更等级通知消息
        /// </summary>
        public const string MEMBER_CHANGELEVEL_NOTIFICATION_MSG = "MEMBER_CHANGELEVEL_NOTIFICATION_MSG";

        /// <summary>
        /// 会员卡挂失通知消息
        /// </summary>
        public const string MEMBER_FREEZE_NOTIFICATION_MSG = "MEMBER_FREEZE_NOTIFICATION_MSG";

        /// <summary>
        /// 会员卡取消挂失通知消息
        /// </summary>
        public const string MEMBER_UNFREEZE_NOTIFICATION_MSG = "MEMBER_UNFREEZE_NOTIFICATION_MSG";

        /// <summary>
        /// 钱包充值发送短信内容
        /// </summary>
        public const string WALLETCHARGE_NOTIFICATION_MSG = "WALLETCHARGE_NOTIFICATION_MSG";

        /// <summary>
        /// 钱包提现发送短信内容
        /// </summary>
        public const string WALLETWITHDRAW_NOTIFICATION_MSG = "WALLETWITHDRAW_NOTIFICATION_MSG";

        /// <summary>
        /// 费用充值发送短信内容
        /// </summary>
        public const string CONSUMECHARGE_NOTIFICATION_MSG = "CONSUMECHARGE_NOTIFICATION_MSG";

        /// <summary>
        /// 计次余额消费发送短信内容
        /// </summary>
        public const string CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG = "CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG";

        /// <summary>
        /// 积分消费发送短信内容
        /// </summary>
        public const string CONSUME_POINT_CHARGE_NOTIFICATION_MSG = "CONSUME_POINT_CHARGE_NOTIFICATION_MSG";

        /// <summary>
        /// 现金消费发送短信内容
        /// </summary>
        public const string CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG = "CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG";

        /// <summary>
        /// 费用捐赠发送短信内容
        /// </summary>
        public const string DONATE_CHARGEITEM_NOTIFICATION_MSG = "DONATE_CHARGEITEM_NOTIFICATION_MSG";

        /// <summary>
        /// 礼品捐赠发送短信内容
        /// </summary>
        public const string DONATE_GIFT_NOTIFICATION_MSG = "DONATE_GIFT_NOTIFICATION_MSG";

        /// <summary>
        /// 积分捐赠发送短信内容
        /// </summary>
        public const string DONATE_POINT_NOTIFICATION_MSG = "DONATE_POINT_NOTIFICATION_MSG";

        /// <summary>
        /// 代金券捐赠发送短信内容
        /// </summary>
        public const string DONATE_VOUCHER_NOTIFICATION_MSG = "DONATE_VOUCHER_NOTIFICATION_MSG";

        /// <summary>
        /// 礼品兑换通知发送短信内容
        /// </summary>
        public const string GIFTEXCHANGE_NOTIFICATION_MSG = "GIFTEXCHANGE_NOTIFICATION_MSG";
    }
}
