/*
 * Records one change to a member's wallet balance inside the caller's transaction. It builds a
 * ledger entity from the arguments and passes it, with the system config, to the data layer. It
 * never commits or rolls back, so the transaction and its outcome belong to the caller. It returns
 * true or throws.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace PRINENOR.Modules.BrideDor.Core.Business.Sale
{
    /// <summary>
    /// 会员账户（钱包余额）流水
    /// </summary>
    public class MemberAccountBook
    {
        private const string CODE_PATH = "Core.MemberAccountBook.";

        /// <summary>
        /// 在调用方的事务中记一笔账户余额变动（金额，负数为扣减），同时改写会员的账户余额及其验证码
        /// </summary>
        public bool Add(string memberID, decimal amount, DateTime operateDate, string operatorCode, string operatorName,
            string shopCode, string shopName, string remark, SystemConfig systemConfig, SqlTransaction trans)
        {
            try
            {
                MemberAccountBookInfo entity = new MemberAccountBookInfo();
                entity.MemberID = memberID;
                entity.This_Amount = amount;
                entity.Operate_Date = operateDate;
                entity.Operator_Code = operatorCode;
                entity.Operator_Name = operatorName;
                entity.Shop_Code = shopCode;
                entity.Shop_Name = shopName;
                entity.Remark = remark;
                // A false result from the insert is reported as a missing member.
                if (!new DataAccess.Member.MemberAccountBook().Insert(entity, systemConfig, trans))
                {
                    throw new Exception("会员[" + memberID + "]不存在，无法记账！");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-member case, becomes an exception whose
                // message starts with "Core.MemberAccountBook.MemberAccountBook.Add(...):". The
                // caller should roll back when it catches one.
                throw new Exception(CODE_PATH + "MemberAccountBook.Add(...):" + ex.Message);
            }
        }
    }
}
