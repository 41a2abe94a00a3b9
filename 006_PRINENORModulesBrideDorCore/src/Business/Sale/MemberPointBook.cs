/*
 * Records one change to a member's points inside the caller's transaction. It fills a ledger
 * entity, where the point count goes into This_Quantity, and hands it to the data layer together
 * with the system config. Commit and rollback stay with the caller. The method either returns true
 * or throws.
 */
using System;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace PRINENOR.Modules.BrideDor.Core.Business.Sale
{
    /// <summary>
    /// 会员积分流水
    /// </summary>
    public class MemberPointBook
    {
        private const string CODE_PATH = "Core.MemberPointBook.";

        /// <summary>
        /// 在调用方的事务中记一笔账户积分变动（积分，负数为扣减），同时改写会员的账户积分及其验证码
        /// </summary>
        public bool Add(string memberID, int points, DateTime operateDate, string operatorCode, string operatorName,
            string shopCode, string shopName, string remark, SystemConfig systemConfig, SqlTransaction trans)
        {
            try
            {
                MemberPointBookInfo entity = new MemberPointBookInfo();
                entity.MemberID = memberID;
                entity.This_Quantity = points;
                entity.Operate_Date = operateDate;
                entity.Operator_Code = operatorCode;
                entity.Operator_Name = operatorName;
                entity.Shop_Code = shopCode;
                entity.Shop_Name = shopName;
                entity.Remark = remark;
                // The data layer's false is taken to mean that the member was not found.
                if (!new DataAccess.Member.MemberPointBook().Insert(entity, systemConfig, trans))
                {
                    throw new Exception("会员[" + memberID + "]不存在，无法记账！");
                }
                return true;
            }
            catch (Exception ex)
            {
                // All errors come out prefixed with
                // "Core.MemberPointBook.MemberPointBook.Add(...):". Earlier writes in the caller's
                // transaction are not undone here.
                throw new Exception(CODE_PATH + "MemberPointBook.Add(...):" + ex.Message);
            }
        }
    }
}
