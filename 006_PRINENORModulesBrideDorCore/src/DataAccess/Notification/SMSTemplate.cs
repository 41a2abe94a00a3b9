/*
 * Reads and updates SMS notification templates stored as key/value rows in the prefixed
 * SMS_Notification_Templates table. Lookups and updates go by Template_Key, and no method here
 * inserts or deletes a row, so a key must already exist before it can be updated. Failures are
 * rethrown with CODE_PATH and the method name placed before the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Config;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Notification
{
    public class SMSTemplate : DAOBase
    {
        #region Variables

        //表名前缀
        static string Tb_Prefix = DBConfig.Tb_Prefix;

        const string CODE_PATH = "DAL.SMSTemplate.";
        private SqlParameter[] parms;
        #endregion

        #region SqlCommand

        /// <summary>
        /// Changes every row that carries the key, if more than one exists.
        /// </summary>
        string SQL_UPDATE = "UPDATE " + Tb_Prefix + "SMS_Notification_Templates SET Template_Value=@Template_Value WHERE Template_Key=@Template_Key";
        string SQL_GET_TEMPLATE_VALUE = "SELECT Template_Value FROM " + Tb_Prefix + "SMS_Notification_Templates WHERE Template_Key=@Template_Key";

        string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "SMS_Notification_Templates";
        #endregion

        #region Method

        /// <summary>
		/// 更新记录
		/// </summary>
		/// <param name="templateKey"></param>
		/// <param name="templateValue"></param>
		/// <returns></returns>
		public bool UpdateTemplate(string templateKey,string templateValue)
		{
			try
			{
                SqlParameter[] parms ={
                                      SQLHelper.MakeInParam("@Template_Value",SqlDbType.VarChar,templateValue),
									  SQLHelper.MakeInParam("@Template_Key",SqlDbType.VarChar,templateKey)
								  };
                
				int result =SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString,CommandType.Text,SQL_UPDATE,parms);
				// Returns false when no row has the key, so an unknown key is not created.
				return result>0?true:false;
			}
			catch(Exception ex)
			{
				throw new Exception(CODE_PATH + "UpdateTemplate(...):" + ex.Message);
			}
		}

        /// <summary>
        /// 通过模板键获取模板值
        /// </summary>
        /// <param name="templateKey"></param>
        /// <param name="templateContent"></param>
        /// <returns></returns>
        public bool GetTemplateContent(string templateKey,out string templateContent)
        {
            // These defaults are what a missing key returns: an empty string and false.
            templateContent = string.Empty;
            bool result = false;
            try
            {
                parms = new SqlParameter[]{
                                      SQLHelper.MakeInParam("@Template_Key",SqlDbType.VarChar,templateKey)
								  };
                SqlDataReader outReader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GET_TEMPLATE_VALUE, parms);
                if (outReader.Read())
                {
                    // A NULL Template_Value becomes an empty string while still returning true.
                    // With duplicate keys, only the first row read is used.
                    templateContent = outReader["Template_Value"].ToString();
                    result = true;
                }
                outReader.Close();
                return result;
            }
            catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "GetTemplateContent(...):" + ex.Message);
            }
        }

        public DataTable GetAllTemplateDataList()
        {
            try
            {
                // Returns every row and column of the first result table, in no set order.
                DataTable dt=SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, SQL_GETLIST).Tables[0];
                return dt;
            }
            catch(Exception ex)
            {
                throw new Exception(CODE_PATH + "GetAllTemplateDataList(...):" + ex.Message);
            }
        }
    #endregion
    }
}
