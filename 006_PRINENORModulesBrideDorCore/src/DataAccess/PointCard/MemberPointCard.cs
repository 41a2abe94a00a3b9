/*
 * Records that a member holds a point card by inserting one Member_PointCards row on the caller's
 * transaction. Every value, including the begin and end dates, remaining count and status, is
 * copied from the entity as given, and nothing here computes or checks them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard
{
    /// <summary>
    /// 会员持有的计次卡(MemberPointCard)
    /// </summary>
    public class MemberPointCard : DAOBase
    {
        private const string CODE_PATH = "DAL.MemberPointCard.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_PointCards(PointCardCharge_ID,MemberID,PointCard_ID,PointCard_Type,PointCard_Name,PointCard_Price,PointCard_SrvCount,PointCard_Begin_Date,PointCard_End_Date,PointCard_Term,PointCard_RemainingCount,Got_Date,Status)VALUES(@PointCardCharge_ID,@MemberID,@PointCard_ID,@PointCard_Type,@PointCard_Name,@PointCard_Price,@PointCard_SrvCount,@PointCard_Begin_Date,@PointCard_End_Date,@PointCard_Term,@PointCard_RemainingCount,@Got_Date,@Status)";
        #endregion
        /// <summary>
        /// Returns true when the row is inserted. Nothing is committed here, so the row stays
        /// pending until the caller commits or rolls back trans. A database error is rethrown with
        /// "DAL.MemberPointCard.Insert(...):" in front of its message.
        /// </summary>
        public bool Insert(MemberPointCardInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@PointCardCharge_ID", SqlDbType.Int, entity.PointCardCharge_ID),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                    SQLHelper.MakeInParam("@PointCard_ID", SqlDbType.VarChar, entity.PointCard_ID),
                    SQLHelper.MakeInParam("@PointCard_Type", SqlDbType.VarChar, entity.PointCard_Type),
                    SQLHelper.MakeInParam("@PointCard_Name", SqlDbType.VarChar, entity.PointCard_Name),
                    SQLHelper.MakeInParam("@PointCard_Price", SqlDbType.Decimal, entity.PointCard_Price),
                    SQLHelper.MakeInParam("@PointCard_SrvCount", SqlDbType.Int, entity.PointCard_SrvCount),
                    SQLHelper.MakeInParam("@PointCard_Begin_Date", SqlDbType.DateTime, entity.PointCard_Begin_Date),
                    SQLHelper.MakeInParam("@PointCard_End_Date", SqlDbType.DateTime, entity.PointCard_End_Date),
                    SQLHelper.MakeInParam("@PointCard_Term", SqlDbType.VarChar, entity.PointCard_Term),
                    SQLHelper.MakeInParam("@PointCard_RemainingCount", SqlDbType.Int, entity.PointCard_RemainingCount),
                    SQLHelper.MakeInParam("@Got_Date", SqlDbType.DateTime, entity.Got_Date),
                    SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status)
                };
                return SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms) > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }
    }
}
