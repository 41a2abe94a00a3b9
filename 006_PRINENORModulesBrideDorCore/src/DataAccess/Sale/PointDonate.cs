/*
 * Writes point donation bills to the Point_Donates table, whose name is built from
 * DBConfig.Tb_Prefix. Insert sends the INSERT and SELECT SCOPE_IDENTITY() as one batch on the
 * caller's transaction and returns the new row's identity through an out parameter. GetParameters
 * supplies one typed parameter for each entity field.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Sale;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Sale
{
    /// <summary>
    /// 积分赠送单(PointDonate)
    /// </summary>
    public class PointDonate : DAOBase
    {
        private const string CODE_PATH = "DAL.PointDonate.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// SCOPE_IDENTITY() returns the identity value created in this batch's scope, so identities
        /// created by triggers on other tables do not replace it.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Point_Donates(Shop_Code,Shop_Name,BizNo,Donate_Type,Donate_BizNo,CardNo,MemberID,Name,MobileNo,Donate_Points,Operate_Date,Operator_Code,Operator_Name,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo)VALUES(@Shop_Code,@Shop_Name,@BizNo,@Donate_Type,@Donate_BizNo,@CardNo,@MemberID,@Name,@MobileNo,@Donate_Points,@Operate_Date,@Operator_Code,@Operator_Name,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        /// <summary>
        /// Returns true only when a positive identity came back; for example a scalar of 42 gives
        /// newId 42 and true, while a null or DBNull scalar leaves newId at 0 and returns false.
        /// </summary>
        public bool Insert(PointDonateInfo entity, SqlTransaction trans, out int newId)
        {
            // Assigned before anything can fail so that every normal return leaves the out value
            // defined, with 0 meaning no id.
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // ExecuteScalar returns the first column of the first row, which is the SELECT
                // SCOPE_IDENTITY() result that follows the insert.
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                if (id != null && id != DBNull.Value)
                {
                    // Convert.ToInt32 turns the scalar that SCOPE_IDENTITY() returns into an int.
                    newId = Convert.ToInt32(id);
                }
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                // Rethrown with the CODE_PATH prefix; the caller is expected to roll back its
                // transaction.
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Points go as Int and Operate_Date as DateTime; every other field is sent as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(PointDonateInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, entity.BizNo),
                SQLHelper.MakeInParam("@Donate_Type", SqlDbType.VarChar, entity.Donate_Type),
                SQLHelper.MakeInParam("@Donate_BizNo", SqlDbType.VarChar, entity.Donate_BizNo),
                SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
                SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                SQLHelper.MakeInParam("@Name", SqlDbType.VarChar, entity.Name),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Donate_Points", SqlDbType.Int, entity.Donate_Points),
                SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime, entity.Operate_Date),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, entity.Bill_Status),
                SQLHelper.MakeInParam("@Bill_Type", SqlDbType.VarChar, entity.Bill_Type),
                SQLHelper.MakeInParam("@BCX_BizNo", SqlDbType.VarChar, entity.BCX_BizNo),
                SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, entity.CX_BizNo)
            };
        }
    }
}
