/*
 * Turns a business event for one member into an SMS send record. Callers build a MessageInfo, for
 * example through CreateMessage, and pass it to BizTransactionNotify. That method skips empty
 * content, fills an SMSSendInfo with shop, operator, time and text plus one recipient item built
 * from the member fields, then hands it to SMSSend.Add. Any failure, including a false from Add,
 * either comes out as one wrapped exception or is swallowed, depending on ignoreError.
 */
using System;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.SMS;
using PRINENOR.Modules.BrideDor.Core.Business.SMS;

namespace PRINENOR.Modules.BrideDor.Core.Business.Notification
{
    /// <summary>
    /// 会员通知服务
    /// </summary>
    public class MemberNotify
    {
        /// <summary>
        /// 进行业务消息通知
        /// </summary>
        /// <param name="message">通知消息</param>
        /// <param name="ignoreError">是否忽略错误</param>
        public static void BizTransactionNotify(MessageInfo message, bool ignoreError)
        {
            SMSSendInfo sendInfo = null;
            SMSSend smsSend = null;

            try
            {
                //非空串即通知
                if (string.IsNullOrEmpty(message.NotifyContent))
                {
                    // A null or empty NotifyContent returns before any SMS object is created, so
                    // nothing is handed to SMSSend. A null message itself throws on this line and
                    // goes through the catch below.
                    return;
                }

                sendInfo = new SMSSendInfo();
                smsSend = new SMSSend();

                sendInfo.Shop_Code = message.ShopCode;
                sendInfo.Shop_Name = message.ShopName;
                // The "d" format writes the enum's numeric value as a string, so Send_Reason holds
                // a number rather than the name BizNotify.
                sendInfo.Send_Reason = SMSSendReason.BizNotify.ToString("d");
                sendInfo.Send_Count = 1;
                // Both the planned send date and the operate date take NotifyDateTime; nothing
                // here reads the current clock.
                sendInfo.Planning_Send_Date = message.NotifyDateTime;
                sendInfo.SMS_Content = message.NotifyContent;
                sendInfo.Operator_Code = message.OperatorCode;
                sendInfo.Operator_Name = message.OperatorName;
                sendInfo.Operate_Date = message.NotifyDateTime;

                // Exactly one recipient item is built per call, alongside the Send_Count of 1 set
                // above.
                sendInfo.SendItems = new List<SMSSendItemInfo>()
                {
                    new SMSSendItemInfo()
                    {
                        CardNo = message.MemberCardNo, MemberID = message.MemberID, MobileNo = message.MemberMobileNo, Name = message.MemberName
                    }
                };

                string err = null;
                if (!smsSend.Add(sendInfo, out err))
                {
                    // This is thrown inside the try, so it reaches the catch below like any other
                    // failure. With ignoreError false, the caller sees the wrapped prefix, then
                    // this send-failure text, then err.
                    throw new Exception("短信通知失败：" + err);
                }
            }
            catch (Exception ex)
            {
                // With ignoreError true, every exception is dropped and the caller gets no signal
                // that the send record was not added.
                if (!ignoreError)
                {
                    throw new Exception("Business.Notification.MemberNotify.BizTransactionNotify() : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Plain data carrier for one notification. Every field is a settable property with no
        /// validation.
        /// </summary>
        public class MessageInfo
        {
            /// <summary>
            /// 门店编码
            /// </summary>
            public string ShopCode
            {
                get;
                set;
            }

            /// <summary>
            /// 门店名称
            /// </summary>
            public string ShopName
            {
                get;
                set;
            }

            /// <summary>
            /// 操作员编码
            /// </summary>
            public string OperatorCode
            {
                get;
                set;
            }

            /// <summary>
            /// 操作员名称
            /// </summary>
            public string OperatorName
            {
                get;
                set;
            }

            /// <summary>
            /// 通知时间
            /// </summary>
            public DateTime NotifyDateTime
            {
                get;
                set;
            }

            /// <summary>
            /// 通知消息内容
            /// </summary>
            public string NotifyContent
            {
                get;
                set;
            }

            /// <summary>
            /// 会员ID
            /// </summary>
            public string MemberID
            {
                get;
                set;
            }

            /// <summary>
            /// 会员姓名
            /// </summary>
            public string MemberName
            {
                get;
                set;
            }

            /// <summary>
            /// 会员卡号
            /// </summary>
            public string MemberCardNo
            {
                get;
                set;
            }

            /// <summary>
            /// 会员手机号码
            /// </summary>
            public string MemberMobileNo
            {
                get;
                set;
            }

            /// <summary>
            /// Copies each argument into the matching property and checks none of them. An empty
            /// notifyContent still yields a message, and BizTransactionNotify then skips it.
            /// </summary>
            public static MessageInfo CreateMessage
            (string shopCode, string shopName, string operatorCode, string operatorName, DateTime notifyDateTime, string notifyContent,
            string memberID, string memberName, string memberCardNo, string memberMobileNo)
            {
                MessageInfo message = new MessageInfo()
                {
                    ShopCode = shopCode,
                    ShopName = shopName,
                    OperatorCode = operatorCode, 
                    OperatorName = operatorName,
                    NotifyDateTime = notifyDateTime,
                    NotifyContent = notifyContent,
                    MemberID = memberID,
                    MemberName = memberName, 
                    MemberCardNo = memberCardNo,
                    MemberMobileNo = memberMobileNo
                };

                return message;
            }
        }
    }
}
