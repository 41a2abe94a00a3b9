/*
 * Serves editable SMS template texts kept through the data-access SMSTemplate. Each static
 * property reads one template by passing its SMSTemplateKey constant to GetTemplateContent.
 * UpdateTemplate writes to the same store, and GetAllTemplateDataList lists it. Nothing is cached:
 * every property read creates a new data-access object and fetches from the store, so a read after
 * UpdateTemplate goes back to storage. The property names match the constants of
 * MessageContentTemplate, but the values come from the store, not from those constants. Failures
 * are rethrown with CODE_PATH and the method name before the message.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Notification;

namespace PRINENOR.Modules.BrideDor.Core.Business.Notification
{
    /// <summary>
    /// 短信模板
    /// </summary>
    public class SMSTemplate
    {
        /// <summary>
        /// Prefix for wrapped messages. A failed read gives
        /// "Business.SMSTemplate.GetTemplateContent(...):" plus the data layer's message, whichever
        /// property triggered it.
        /// </summary>
        private const string CODE_PATH = "Business.SMSTemplate.";

        #region 属性
        /// <summary>
        /// 会员补卡成功通知
        /// </summary>
        public static string MEMBER_CHANGECARD_NOTIFICATION_MSG
        {
            get
            {
                // Each SMSTemplateKey constant's value equals its own name, so this looks up the
                // string "MEMBER_CHANGECARD_NOTIFICATION_MSG". The other properties follow the
                // same pattern.
                return GetTemplateContent(SMSTemplateKey.MEMBER_CHANGECARD_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 会员变更等级通知
        /// </summary>
        public static string MEMBER_CHANGELEVEL_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.MEMBER_CHANGELEVEL_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 会员卡挂失通知
        /// </summary>
        public static string MEMBER_FREEZE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.MEMBER_FREEZE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 会员卡取消挂失通知
        /// </summary>
        public static string MEMBER_UNFREEZE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.MEMBER_UNFREEZE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 钱包充值发送短信内容
        /// </summary>
        public static string WALLETCHARGE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.WALLETCHARGE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 钱包提现发送短信内容
        /// </summary>
        public static string WALLETWITHDRAW_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.WALLETWITHDRAW_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 费用充值发送短信内容
        /// </summary>
        public static string CONSUMECHARGE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.CONSUMECHARGE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 计次余额消费发送短信内容
        /// </summary>
        public static string CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.CONSUME_POINTCARD_CHARGE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 积分消费发送短信内容
        /// </summary>
        public static string CONSUME_POINT_CHARGE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.CONSUME_POINT_CHARGE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 现金消费发送短信内容
        /// </summary>
        public static string CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.CONSUME_SIMPLE_CHARGE_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 费用捐赠发送短信内容
        /// </summary>
        public static string DONATE_CHARGEITEM_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.DONATE_CHARGEITEM_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 礼品捐赠发送短信内容
        /// </summary>
        public static string DONATE_GIFT_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.DONATE_GIFT_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 积分捐赠发送短信内容
        /// </summary>
        public static string DONATE_POINT_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.DONATE_POINT_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 代金券捐赠发送短信内容
        /// </summary>
        public static string DONATE_VOUCHER_NOTIFICATION_MSG
        {
            get
            {
                return GetTemplateContent(SMSTemplateKey.DONATE_VOUCHER_NOTIFICATION_MSG);
            }
        }

        /// <summary>
        /// 礼品兑换通知发送短信内容
        /// </summary>
        public static string GIFTEXCHANGE_NOTIFICATION_MSG
        {
            get
            {
                // Reading this property twice queries the store twice.
                return GetTemplateContent(SMSTemplateKey.GIFTEXCHANGE_NOTIFICATION_MSG);
            }
        }
        #endregion

        /// <summary>
        /// 更新模板
        /// </summary>
        /// <param name="templateKey"></param>
        /// <param name="templateValue"></param>
        /// <returns></returns>
        public static bool UpdateTemplate(string templateKey, string templateValue)
        {
            try
            {
                // templateKey is passed through unchanged, and the boolean comes straight from the
                // data layer. A new value reaches one of the properties above only when the key is
                // one of the SMSTemplateKey constants.
                return new PRINENOR.Modules.BrideDor.Core.DataAccess.Notification.SMSTemplate().UpdateTemplate(templateKey, templateValue);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateTemplate(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到所有短信模板列表
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllTemplateDataList()
        {
            try
            {
                // Returns the data layer's table as is; this layer adds no filtering or ordering.
                return new PRINENOR.Modules.BrideDor.Core.DataAccess.Notification.SMSTemplate().GetAllTemplateDataList();
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetAllTemplateDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 得到模板内容
        /// </summary>
        /// <param name="templateKey"></param>
        /// <returns></returns>
        private static string GetTemplateContent(string templateKey)
        {
            try
            {
                // This empty string is overwritten, because the callee must assign an out
                // argument. The property therefore returns exactly what the data layer writes to
                // templateValue.
                string templateValue = string.Empty;
                new PRINENOR.Modules.BrideDor.Core.DataAccess.Notification.SMSTemplate().GetTemplateContent(templateKey, out templateValue);
                return templateValue;
            }
            catch (Exception ex)
            {
                // A failed read propagates out of the property getter, so template access throws
                // rather than falling back to any default text.
                throw new Exception(CODE_PATH + "GetTemplateContent(...):" + ex.Message);
            }
        }
    }
}
