/*
 * Checks an SMS send request and then stores it in one transaction that it opens itself: first a
 * master row, then one row for each recipient, linked by the new master ID and with status
 * UNKNOWN. Empty content or an empty recipient list returns false with a message and touches no
 * database. A database failure rolls back and is rethrown with the class path prefixed to the
 * message.
 */
using System;
using PRINENOR.Modules.BrideDor.Core.Model.SMS;

namespace PRINENOR.Modules.BrideDor.Core.Business.SMS
{
    /// <summary>
    /// 短信发送：登记一张待发送的短信单及其接收人（发送状态为等待发送）
    /// </summary>
    public class SMSSend
    {
        private const string CODE_PATH = "Core.SMSSend.";

        public bool Add(SMSSendInfo entity, out string errorMsg)
        {
            errorMsg = null;
            if (string.IsNullOrEmpty(entity.SMS_Content))
            {
                errorMsg = "短信内容不能为空！";
                return false;
            }
            // These checks come before the transaction, so bad input returns false instead of
            // throwing.
            if (entity.SendItems.Count == 0)
            {
                errorMsg = "没有短信接收人！";
                return false;
            }
            try
            {
                using (TransactionWrapper wrapper = new TransactionWrapper())
                {
                    try
                    {
                        wrapper.BeginTrans();
                        int masterID;
                        if (!new DataAccess.SMS.SMSSend().Insert(entity, wrapper.Transaction, out masterID))
                        {
                            throw new Exception("添加短信发送单失败！");
                        }
                        // The generated master ID is written back to the caller's entity, so the
                        // caller can use it after success.
                        entity.RID = masterID;
                        DataAccess.SMS.SMSSendItem itemObj = new DataAccess.SMS.SMSSendItem();
                        foreach (SMSSendItemInfo item in entity.SendItems)
                        {
                            // Each recipient row needs the master ID, so the master insert has to
                            // run first.
                            item.MasterID = masterID;
                            item.Send_Status = Enums.SMSSendStatus.UNKNOWN;
                            if (!itemObj.Insert(item, wrapper.Transaction))
                            {
                                throw new Exception("添加短信接收人失败！");
                            }
                        }
                        wrapper.Complete();
                        return true;
                    }
                    catch (Exception)
                    {
                        // Rolls back and rethrows. The outer catch then wraps the message, for
                        // example "Core.SMSSend.SMSSend.Add(...):添加短信接收人失败！".
                        wrapper.Rollback();
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "SMSSend.Add(...):" + ex.Message);
            }
        }
    }
}
