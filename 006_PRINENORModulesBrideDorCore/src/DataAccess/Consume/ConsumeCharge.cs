/*
 * Changes the remaining count of a member's point card. It runs on the caller's transaction, so
 * the change commits or rolls back together with the rest of that work.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 消费收银的会员划次卡扣次(ConsumeCharge)
    /// </summary>
    public class ConsumeCharge : DAOBase
    {
        private const string CODE_PATH = "DAL.ConsumeCharge.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_POINTCARD_CONSUME
        private string SQL_POINTCARD_CONSUME = "UPDATE " + Tb_Prefix + "Member_PointCards SET PointCard_RemainingCount=PointCard_RemainingCount-@Quantity WHERE RID=@RID";
        #endregion
        /// <summary>
        /// 会员划次卡剩余次数减去 quantity（负数即返还）
        /// </summary>
        public bool PointCardConsume(int memberPointCardID, int quantity, SqlTransaction trans)
        {
            // Example: a remaining count of 10 becomes 7 with quantity 3, or 13 with quantity -3.
            // The result is false when no card has that RID. The statement itself sets no floor on
            // the count.
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Int, quantity),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, memberPointCardID)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_POINTCARD_CONSUME, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "PointCardConsume(...):" + ex.Message);
            }
        }
    }
}
