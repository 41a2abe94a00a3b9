/*
 * Writes one recipient line of an SMS send into SMS_Send_Items within the caller's transaction,
 * linking it to its header through MasterID. Unlike the header insert, it fetches no identity, and
 * success is judged only by the affected-row count.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.SMS;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.SMS
{
    /// <summary>
    /// 短信发送单明细(SMSSendItem)
    /// </summary>
    public class SMSSendItem : DAOBase
    {
        private const string CODE_PATH = "DAL.SMSSendItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "SMS_Send_Items(MasterID,CardNo,MemberID,Name,MobileNo,Send_Status,Send_Date)VALUES(@MasterID,@CardNo,@MemberID,@Name,@MobileNo,@Send_Status,@Send_Date)";
        #endregion
        /// <summary>
        /// Returns true when ExecuteNonQuery reports at least one affected row. Failures are
        /// rethrown prefixed with 'DAL.SMSSendItem.Insert(...):', and a rollback of the caller's
        /// transaction removes the inserted line.
        /// </summary>
        public bool Insert(SMSSendItemInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// RID and MasterID are sent as Int, Send_Date as DateTime, and the remaining fields as
        /// VarChar. A new array is built for each call.
        /// </summary>
        private SqlParameter[] GetParameters(SMSSendItemInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, entity.MasterID),
                SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
                SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                SQLHelper.MakeInParam("@Name", SqlDbType.VarChar, entity.Name),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Send_Status", SqlDbType.VarChar, entity.Send_Status),
                SQLHelper.MakeInParam("@Send_Date", SqlDbType.DateTime, entity.Send_Date)
            };
        }
    }
}
