/*
 * Changes a member's point total and logs the change inside the caller's transaction, in four
 * steps that must keep this order. It adds This_Quantity to Account_Points, reads the new total
 * back, stores a verification code that MemberAccountGuard computes from it, then inserts a
 * Member_PointBook row with the quantities before and after. Reading after the update makes
 * After_Quantity the total this update produced, and Pre_Quantity is derived from it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Consume;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Member
{
    /// <summary>
    /// 会员积分流水：每笔变动记一行流水，同时改写会员的账户积分及其验证码
    /// </summary>
    public class MemberPointBook : DAOBase
    {
        private const string CODE_PATH = "DAL.MemberPointBook.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL
        private string SQL_UPDATE_ACCOUNT = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET Account_Points=Account_Points+@This WHERE MemberID=@MemberID";
        private string SQL_GET_ACCOUNT = "SELECT Account_Points FROM " + Tb_Prefix + "Member_BasicInfo WHERE MemberID=@MemberID";
        private string SQL_UPDATE_VERIFICATION_CODE = "UPDATE " + Tb_Prefix + "Member_BasicInfo SET AccountPoints_Verification_Code=@Code WHERE MemberID=@MemberID";
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_PointBook(MemberID,This_Quantity,Pre_Quantity,After_Quantity,Operate_Date,Operator_Code,Operator_Name,Shop_Code,Shop_Name,Remark)"
            + "VALUES(@MemberID,@This_Quantity,@Pre_Quantity,@After_Quantity,@Operate_Date,@Operator_Code,@Operator_Name,@Shop_Code,@Shop_Name,@Remark)";
        #endregion

        /// <summary>
        /// 在调用方的事务中：账户积分加上 entity.This_Quantity，重算验证码，并记一行流水（Pre_/After_ 由本方法填写）
        /// </summary>
        public bool Insert(MemberPointBookInfo entity, SystemConfig systemConfig, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@This", SqlDbType.Int, entity.This_Quantity),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID)
                };
                // Zero rows means no member has that ID, and false is returned before anything
                // else is written.
                if (SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_ACCOUNT, parms) <= 0)
                {
                    return false;
                }

                parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID)
                };
                // E.g. 80 points and This_Quantity 20: the update leaves 100, so After_Quantity is
                // 100 and Pre_Quantity is 100 - 20 = 80. Both are written onto the caller's
                // entity, so they stay set even if a later step throws.
                int after = Convert.ToInt32(SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_GET_ACCOUNT, parms));
                entity.After_Quantity = after;
                entity.Pre_Quantity = after - entity.This_Quantity;

                // The code is computed from the member ID, the new point total and systemConfig,
                // so it has to be rewritten on every points change; the row count of this update
                // is not checked.
                parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Code", SqlDbType.VarChar, MemberAccountGuard.GetAccountPointsVerificationCode(entity.MemberID, after, systemConfig)),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID)
                };
                SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_VERIFICATION_CODE, parms);

                parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                    SQLHelper.MakeInParam("@This_Quantity", SqlDbType.Int, entity.This_Quantity),
                    SQLHelper.MakeInParam("@Pre_Quantity", SqlDbType.Int, entity.Pre_Quantity),
                    SQLHelper.MakeInParam("@After_Quantity", SqlDbType.Int, entity.After_Quantity),
                    SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime, entity.Operate_Date),
                    SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                    SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                    SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                    SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark)
                };
                // True only when the log row is inserted; all four writes stay pending until the
                // caller commits or rolls back trans.
                return SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms) > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }
    }
}
