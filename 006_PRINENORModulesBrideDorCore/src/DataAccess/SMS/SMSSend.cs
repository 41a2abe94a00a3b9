/*
 * Inserts an SMS send header into SMS_Send_Master inside the caller's transaction. It returns the
 * identity the database assigned, read from the SELECT SCOPE_IDENTITY() appended to the INSERT.
 * GetParameters maps an SMSSendInfo onto the named SQL parameters, and the returned id can serve
 * as the MasterID that SMSSendItem rows carry.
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
    /// 短信发送单(SMSSend)
    /// </summary>
    public class SMSSend : DAOBase
    {
        private const string CODE_PATH = "DAL.SMSSend.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "SMS_Send_Master(Shop_Code,Shop_Name,Send_Reason,Send_Count,Planning_Send_Date,SMS_Content,Operator_Code,Operator_Name,Operate_Date)VALUES(@Shop_Code,@Shop_Name,@Send_Reason,@Send_Count,@Planning_Send_Date,@SMS_Content,@Operator_Code,@Operator_Name,@Operate_Date);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        /// <summary>
        /// newId starts at 0 and is replaced only by a non-null identity, so false means the
        /// statement ran but no id came back. Database errors instead throw with the
        /// 'DAL.SMSSend.Insert(...):' prefix. Nothing is committed here; the caller's transaction
        /// decides whether the row is kept.
        /// </summary>
        public bool Insert(SMSSendInfo entity, SqlTransaction trans, out int newId)
        {
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (id != null && id != DBNull.Value)
                {
                    newId = Convert.ToInt32(id);
                }
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a fresh parameter array from the entity on each call. Send_Count goes as Int,
        /// Planning_Send_Date and Operate_Date as DateTime, and the text fields as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(SMSSendInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Send_Reason", SqlDbType.VarChar, entity.Send_Reason),
                SQLHelper.MakeInParam("@Send_Count", SqlDbType.Int, entity.Send_Count),
                SQLHelper.MakeInParam("@Planning_Send_Date", SqlDbType.DateTime, entity.Planning_Send_Date),
                SQLHelper.MakeInParam("@SMS_Content", SqlDbType.VarChar, entity.SMS_Content),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime, entity.Operate_Date)
            };
        }
    }
}
