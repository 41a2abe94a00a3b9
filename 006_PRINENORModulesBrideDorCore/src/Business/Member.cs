/*
 * Business facade over DataAccess.Member.Member. Every method forwards its arguments unchanged and
 * adds no rules of its own. The Update... methods run inside the SqlTransaction the caller passes,
 * so they join the caller's commit or rollback and return the data layer's success flag. Failures
 * are rethrown as a new Exception whose message starts with CODE_PATH, "Member." and the method
 * name, followed by the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Model;

namespace PRINENOR.Modules.BrideDor.Core.Business
{
    /// <summary>
    /// 会员
    /// </summary>
    public class Member
    {
        private const string CODE_PATH = "Core.Member.";

        private DataAccess.Member.Member memberObj;

        public Member()
        {
            this.memberObj = new DataAccess.Member.Member();
        }

        /// <summary>
        /// 取得会员基本信息；不存在时返回 MemberID 为空的实体
        /// </summary>
        public MemberBasicInfo GetEntity(string memberID)
        {
            try
            {
                // PointCardCharge.AddBatchlly treats both a null result and an empty MemberID on
                // this result as a missing member.
                return memberObj.GetEntity(memberID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Adjusts the member's running charge total by amount within trans. The sign of amount is
        /// passed through untouched, and a false result is left for the caller to act on.
        /// </summary>
        public bool UpdateTotalChargeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalChargeAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalChargeAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as UpdateTotalChargeAmount, for the consume total.
        /// </summary>
        public bool UpdateTotalConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalConsumeAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalConsumeAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, for the total consumed through point cards.
        /// </summary>
        public bool UpdateTotalPointCardConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalPointCardConsumeAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalPointCardConsumeAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, for the total the member has been given.
        /// </summary>
        public bool UpdateTotalBeDonatedAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalBeDonatedAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalBeDonatedAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Same pattern, for the total consumed from what was given.
        /// </summary>
        public bool UpdateTotalDonatedConsumeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalDonatedConsumeAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalDonatedConsumeAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// PointCardCharge.AddBatchlly calls this once per purchased term with that term's
        /// Pay_Amount. It throws when this returns false, so a false here undoes the whole
        /// purchase.
        /// </summary>
        public bool UpdateTotalPointCardChargeAmount(string memberID, decimal amount, SqlTransaction trans)
        {
            try
            {
                return memberObj.UpdateTotalPointCardChargeAmount(memberID, amount, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.UpdateTotalPointCardChargeAmount(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得所有符合条件的会员（含会员级别名称 Level_Name）
        /// </summary>
        public DataTable GetMemberDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return memberObj.GetMemberDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 分页取得符合条件的会员（含会员级别名称 Level_Name）
        /// </summary>
        public DataTable GetMemberDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // currPage and pageSize are passed on unchecked, and the paging itself is done by
                // the data layer.
                return memberObj.GetMemberDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得符合条件的会员数量
        /// </summary>
        public int GetMemberDataListCnt(string sqlFilter)
        {
            try
            {
                // Takes the same sqlFilter as the list methods, so it can be paired with the paged
                // overload to size a pager.
                return memberObj.GetMemberDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetMemberDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得符合条件的会员账户余额合计
        /// </summary>
        public void GetTotalAccountBalance(string sqlFilter, out decimal totalAccountBalance)
        {
            // The sum is handed back through an out parameter rather than a return value. When the
            // data layer throws, this method throws and the caller gets no total.
            try
            {
                totalAccountBalance = memberObj.GetTotalAccountBalance(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetTotalAccountBalance(...):" + ex.Message);
            }
        }
    }
}
