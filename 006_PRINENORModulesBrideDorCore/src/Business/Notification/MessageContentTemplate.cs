using System;

namespace PRINENOR.Modules.BrideDor.Core.Business.Notification
{
    /// <summary>
    /// 短信消息内容模板
    /// </summary>
    public class MessageContentTemplate
    {
        /// <summary>
        /// 会员补卡成功通知消息
        /// </summary>
        public const string MEMBER_CHANGECARD_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店办理了补卡业务，新卡号为：{NewCardNo}，特此通知！--{CompanyName}{ShopName}";

        /// <summary>
        /// 会员变更等级通知消息
        /// </summary>
        public const string MEMBER_CHANGELEVEL_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}由【{OldLevelName}】变更为【{NewLevelName}】，特此通知！--{CompanyName}{ShopName}";

        /// <summary>
        /// 会员卡挂失通知消息
        /// </summary>
        public const string MEMBER_FREEZE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您的会员卡于{DateTime}被挂失，特此通知！--{CompanyName}{ShopName}";

        /// <summary>
        /// 会员卡取消挂失通知消息
        /// </summary>
        public const string MEMBER_UNFREEZE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您的会员卡于{DateTime}被取消挂失，特此通知！--{CompanyName}{ShopName}";

        /// <summary>
        /// 钱包充值发送短信内容
        /// </summary>
        public const string WALLETCHARGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店充值{PayAmount}元，赠送{DonateAmount}元，合计充值{ChargeAmount}元，当前账户余额为：{AccountBalance}，感谢您对本店的支持！--{CompanyName}{ShopName}";

        /// <summary>
        /// 钱包提现发送短信内容
        /// </summary>
        public const string WALLETWITHDRAW_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店提现{WithdrawAmount}元，当前账户余额为：{AccountBalance}，特此通知！--{CompanyName}{ShopName}";

        /// <summary>
        /// 费用充值发送短信内容
        /// </summary>
        public const string CONSUMECHARGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店消费{ConsumeAmount}元（付款方式：{PayTypeName}），赠送积分{DonatePoints}分，当前账户余额为：{AccountBalance}，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}";

        /// <summary>
        /// 计次余额消费发送短信内容
        /// </summary>
        public const string CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了划次消费（计次卡：{PointCardName}，划次数量：{PointCardConsumeQuantity}），赠送积分{DonatePoints}分，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}";

        /// <summary>
        /// 积分消费发送短信内容
        /// </summary>
        public const string CONSUME_POINT_CHARGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了划次消费，赠送积分{DonatePoints}分，当前账户余额为：{AccountBalance}，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}";

        /// <summary>
        /// 现金消费发送短信内容
        /// </summary>
        public const string CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店消费{ConsumeAmount}元（付款方式：{PayTypeName}），赠送积分{DonatePoints}分，当前积分为：{AccountPoints}，感谢您对本店的支持！--{CompanyName}{ShopName}";

        /// <summary>
        /// 费用捐赠发送短信内容
        /// </summary>
        public const string DONATE_CHARGEITEM_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您：{DonateItemsDesc}，期待您的再次光临！--{CompanyName}{ShopName}";

        /// <summary>
        /// 礼品捐赠发送短信内容
        /// </summary>
        public const string DONATE_GIFT_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您礼品：{DonateItemsDesc}，期待您的再次光临！--{CompanyName}{ShopName}";

        /// <summary>
        /// 积分捐赠发送短信内容
        /// </summary>
        public const string DONATE_POINT_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您{DonatePoints}个积分，当前积分为：{AccountPoints}，期待您的再次光临！--{CompanyName}{ShopName}";

        /// <summary>
        /// 代金券捐赠发送短信内容
        /// </summary>
        public const string DONATE_VOUCHER_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，我店于{DateTime}赠送给您1张面值为{VoucherFaceValue}元的代金券，有效期为：{VoucherExpireDate}，期待您的再次光临！--{CompanyName}{ShopName}";

        /// <summary>
        /// 礼品兑换通知发送短信内容
        /// </summary>
        public const string GIFTEXCHANGE_NOTIFICATION_MSG = "尊敬的会员{MemberName}，您好，您于{DateTime}在我店进行了礼品兑换，兑换清单：{ExchangeItemsDesc}，共花费{CostPoints}个积分，当前剩余积分为：{AccountPoints}分，期待您的再次光临！--{CompanyName}{ShopName}";

    }
}
