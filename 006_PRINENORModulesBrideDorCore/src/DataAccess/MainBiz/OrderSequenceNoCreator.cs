/*
 * Keeps one running order sequence number for each pair of shop code and date string in the
 * prefixed Order_SequenceNo table. All three methods run on a transaction the caller supplies.
 * Reading the current value, inserting a starting row when none exists and incrementing it can
 * therefore be committed or rolled back together. The increment is done inside the UPDATE
 * statement itself, not by writing back a value read earlier. Failures are rethrown with CODE_PATH
 * and the method name at the start of the message.
 */
using System;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using VA.Utils;
using System.Data.SqlClient;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    public class OrderSequenceNoCreator : DAOBase
    {
        private const string CODE_PATH = "DAL.OrderSequenceNoCreator.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// Writes whatever starting value the caller passes; it does not read or check for an
        /// existing row first.
        /// </summary>
        private string SQL_INSERT = @"INSERT INTO " + Tb_Prefix + "Order_SequenceNo("
                                     + "Shop_Code,"
                                     + "DateStr,"
                                     + "SequenceNo)"
                                     + "VALUES("
                                     + "@Shop_Code,"
                                     + "@DateStr,"
                                     + "@SequenceNo)";
        /// <summary>
        /// Adds 1 on the server, so a stored 7 becomes 8. No new value is returned, so a caller
        /// reads it again with GetCurrentSequenceNo.
        /// </summary>
        private string SQL_UPDATE = @"UPDATE " + Tb_Prefix + "Order_SequenceNo SET "
                                    + "SequenceNo=SequenceNo+1 "
                                    + "WHERE Shop_Code=@Shop_Code AND DateStr=@DateStr";
        private string SQL_GET_SEQUENCENO = @"SELECT * FROM " + Tb_Prefix + "Order_SequenceNo "
                                            + "WHERE Shop_Code=@Shop_Code AND DateStr=@DateStr";

        /// <summary>
        /// 执行SQL语句的参数
        /// </summary>
        private SqlParameter[] parms;

        #region 初始化流水号

        /// <summary>
        /// 初始化流水号
        /// </summary> 
        public bool InitSequenceNo(string shopCode, string DateStr, int sequenceNo, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode), 
                    SQLHelper.MakeInParam("@DateStr", SqlDbType.VarChar, DateStr),
                    SQLHelper.MakeInParam("@SequenceNo", SqlDbType.Int, sequenceNo),
                };
                int r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                // Returns true when the starting row was inserted.
                return r > 0 ? true : false;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "InitSequenceNo(...):" + E.Message);
            }
        }

        #endregion

        #region 更新流水号
        /// <summary>
        /// 更新流水号
        /// </summary>
        public bool UpdateSequenceNo(string shopCode, string dateStr, SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[] {  
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@DateStr", SqlDbType.VarChar, dateStr),
                };
                int r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE, parms);
                // Returns false when no row exists for that shop and date, because no row was
                // updated.
                return r > 0 ? true : false;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "UpdateSequenceNo(...):" + E.Message);
            }
        }

        #endregion

        #region   获取流水号

        /// <summary>
        /// 获取流水号
        /// </summary>
        public bool GetCurrentSequenceNo(string shopCode, string dateStr, out int sequenceNo, SqlTransaction trans)
        {
            // sequenceNo stays 0 and the method returns false when no row exists; otherwise it
            // holds the stored value and true is returned. If several rows match, only the first
            // one read is used.
            sequenceNo = 0;
            bool exists = false;
            try
            {
                parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode), 
                    SQLHelper.MakeInParam("@DateStr", SqlDbType.VarChar, dateStr),
                 };
                // The reader runs on the caller's transaction, so it sees rows inserted or updated
                // earlier in that same uncommitted transaction.
                SqlDataReader rdr = SQLHelper.ExecuteReader(trans, CommandType.Text, SQL_GET_SEQUENCENO, parms);
                if (rdr.Read()) { sequenceNo = Convert.ToInt32(rdr["SequenceNo"]); exists = true; }
                rdr.Close();
                return exists;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "GetCurrentSequenceNo(...):" + E.Message);
            }
        }

        #endregion
    }
}
