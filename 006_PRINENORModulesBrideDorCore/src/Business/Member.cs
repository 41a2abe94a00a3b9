using System;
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
                return memberObj.GetEntity(memberID);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Member.GetEntity(...):" + ex.Message);
            }
        }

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
    }
}
