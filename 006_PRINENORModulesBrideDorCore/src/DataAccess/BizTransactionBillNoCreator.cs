/*
 * Maintains a counter per shop and business type in the prefixed BizTransaction_SequenceNo table,
 * with every statement running on a transaction the caller supplies. InitSequenceNo inserts the
 * starting row, UpdateSequenceNo adds one in SQL, and GetCurrentSequenceNo reads the value back. A
 * caller can therefore combine these calls on one SqlTransaction and commit or roll them back
 * together. All three methods overwrite the shared parms field.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Utils;
namespace PRINENOR.Modules.BrideDor.Core.DataAccess
{
    /// <summary>
    /// BizTransactionBillNoCreator
    /// </summary>
    public class BizTransactionBillNoCreator : DAOBase
    {
        
        private const string CODE_PATH = "DAL.BizTransactionBillNoCreator.";
        private SqlParameter[] parms;
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "BizTransaction_SequenceNo(Shop_Code,Biz_Type,SequenceNo)VALUES(@Shop_Code,@Biz_Type,@SequenceNo)";
        #endregion

        /// <summary>
        /// Inserts the counter row with the given starting value. Whether a row for the same shop
        /// and type already exists is not checked here.
        /// </summary>
        public bool InitSequenceNo(string shopCode, string billType, int sequenceNo,SqlTransaction trans)
        {
            try
            {
                parms = new SqlParameter[]
					{					
					    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
					    SQLHelper.MakeInParam("@Biz_Type",SqlDbType.VarChar,billType),
					    SQLHelper.MakeInParam("@SequenceNo",SqlDbType.Int,sequenceNo)              
					};
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0 ? true : false;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "InitSequenceNo(...):" + ex.Message);
            }
        }


        #region SQL_UPDATE
        /// <summary>
        /// The increment happens in the database, so a row holding 5 holds 6 afterwards. No
        /// matching row gives 0 affected rows and false, and several matching rows are all
        /// incremented.
        /// </summary>
        private string SQL_UPDATE = "UPDATE "+ Tb_Prefix + "BizTransaction_SequenceNo SET SequenceNo=SequenceNo+1 WHERE Shop_Code=@Shop_Code AND Biz_Type=@Biz_Type";
        #endregion
        public bool UpdateSequenceNo( string shopCode, string billType,SqlTransaction trans)
        {
			try
			{
				parms = new SqlParameter[]
                {
					SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
					SQLHelper.MakeInParam("@Biz_Type",SqlDbType.VarChar,billType)
				};
				int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE, parms);
				return result > 0 ? true : false;
			}
			catch(System.Exception ex)
			{
				throw new Exception(CODE_PATH+"UpdateSequenceNo(...):"+ex.Message);
			}
        }

        #region SQL_GET_SEQUENCENO
        private string SQL_GET_SEQUENCENO = "SELECT * FROM " + Tb_Prefix + "BizTransaction_SequenceNo WHERE Shop_Code=@Shop_Code AND Biz_Type=@Biz_Type";
        #endregion
        /// <summary>
        /// Leaves sequenceNo at 0 and returns false when no row matches. If several rows match,
        /// only the first one read is used.
        /// </summary>
        public bool GetCurrentSequenceNo( string shopCode, string billType,out  int sequenceNo, SqlTransaction trans)
        {
            sequenceNo = 0;
            bool returnValue = false;
            try
            {
                parms = new SqlParameter[]
                {
					SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shopCode),
					SQLHelper.MakeInParam("@Biz_Type",SqlDbType.VarChar,billType)
				};
                // Runs on the transaction's connection, so it sees an uncommitted increment made
                // earlier in the same transaction.
                SqlDataReader reader = SQLHelper.ExecuteReader (trans, CommandType.Text, SQL_GET_SEQUENCENO, parms);
                if (reader.Read()) 
                {
                    sequenceNo = Convert.ToInt32(reader["SequenceNo"]);
					returnValue = true;
                }
				// Closing the reader frees the transaction's connection for the caller's next
				// command on it.
				reader.Close();
                return returnValue;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetCurrentSequenceNo(...):" + ex.Message);
            }
        }
    }

}
