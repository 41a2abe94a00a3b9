/*
 * Reads and writes the member level dictionary, following the same pattern as the other data
 * access classes. It also provides ClearDefault, which lets a caller keep a single default level
 * by resetting every other row, and GetMemberCnt, which counts members that reference a level.
 * Filter checking is done in CheckFilter. The list and count queries build their SQL by appending
 * the checked filter to a fixed SELECT. Failures are rethrown with a "DAL.MemberLevelDict."
 * message prefix, and only the original message is kept.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Basic
{
    /// <summary>
    /// 会员级别字典(MemberLevelDict)
    /// </summary>
    public class MemberLevelDict : DAOBase
    {
        private const string CODE_PATH = "DAL.MemberLevelDict.";
        /// <summary>
        /// Read once from DBConfig; all table names below are built from it when the instance is
        /// created.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// Level_Value is written as a TinyInt, matching the byte that GetEntity reads back.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_Level_Dict(Level_Code,Level_Name,Level_Value,Is_Default,Status)VALUES(@Level_Code,@Level_Name,@Level_Value,@Is_Default,@Status)";
        #endregion
        public bool Insert(MemberLevelDictInfo entity)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, GetParameters(entity));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Member_Level_Dict WHERE Level_Code=@Level_Code";
        #endregion
        /// <summary>
        /// Removes only the dictionary row. Members whose Level_Code still points at it are not
        /// checked or changed here; GetMemberCnt is the separate count for that.
        /// </summary>
        public bool Delete(string level_Code)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(level_Code));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        /// <summary>
        /// All four non-key columns are overwritten from the entity, so Is_Default and Status must
        /// hold the intended values.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Member_Level_Dict SET Level_Name=@Level_Name,Level_Value=@Level_Value,Is_Default=@Is_Default,Status=@Status WHERE Level_Code=@Level_Code";
        #endregion
        public bool Update(MemberLevelDictInfo entity)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, GetParameters(entity));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_STATUS
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "Member_Level_Dict SET Status=@Status WHERE Level_Code=@Level_Code";
        #endregion
        /// <summary>
        /// key is the Level_Code. value is written into Status as given.
        /// </summary>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Level_Code",SqlDbType.VarChar,key),
                    SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,value)
                };
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 将除指定级别外的所有级别置为非默认
        /// </summary>
        #region SQL_CLEAR_DEFAULT
        private string SQL_CLEAR_DEFAULT = "UPDATE " + Tb_Prefix + "Member_Level_Dict SET Is_Default=@Is_Default WHERE Level_Code<>@Level_Code";
        #endregion
        /// <summary>
        /// Sets Is_Default to notDefaultValue on every row except exceptLevelCode. For example,
        /// with levels A, B and C, exceptLevelCode "B" and value "0", rows A and C get "0" and row
        /// B is left as it was, whether or not B is itself marked default.
        /// </summary>
        public bool ClearDefault(string exceptLevelCode, string notDefaultValue)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Level_Code",SqlDbType.VarChar,exceptLevelCode),
                    SQLHelper.MakeInParam("@Is_Default",SqlDbType.VarChar,notDefaultValue)
                };
                SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_CLEAR_DEFAULT, parms);
                // Returns true however many rows changed, even zero. Only an exception reports
                // failure.
                return true;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ClearDefault(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 属于指定级别的会员数
        /// </summary>
        #region SQL_MEMBER_CNT
        private string SQL_MEMBER_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Member_BasicInfo WHERE Level_Code=@Level_Code";
        #endregion
        public int GetMemberCnt(string level_Code)
        {
            try
            {
                return Convert.ToInt32(SQLHelper.ExecuteScalar(DBConfig.ConnectionString, CommandType.Text, SQL_MEMBER_CNT, GetKeyParameter(level_Code)));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetMemberCnt(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Member_Level_Dict WHERE Level_Name=@Level_Name";
        #endregion
        public bool ExistsByName(string level_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Level_Name",SqlDbType.VarChar,level_Name)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
                // Only whether a first row exists is used; the selected columns are ignored.
                bool returnValue = reader.Read();
                reader.Close();
                return returnValue;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ExistsByName(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Member_Level_Dict WHERE Level_Code=@Level_Code";
        #endregion
        public MemberLevelDictInfo GetEntity(string level_Code)
        {
            // Returned with its default values when no row matches, rather than null.
            MemberLevelDictInfo entity = new MemberLevelDictInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(level_Code));
                if (reader.Read())
                {
                    entity.Level_Code = reader["Level_Code"].ToString();
                    entity.Level_Name = reader["Level_Name"].ToString();
                    // Convert.ToByte throws on a NULL or out-of-range Level_Value. The error
                    // surfaces as the wrapped exception from the catch below.
                    entity.Level_Value = Convert.ToByte(reader["Level_Value"]);
                    entity.Is_Default = reader["Is_Default"].ToString();
                    entity.Status = reader["Status"].ToString();
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Member_Level_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // CheckFilter runs outside the try, so a rejected filter throws its own message
            // without the "DAL.MemberLevelDict." prefix.
            sqlFilter = CheckFilter(sqlFilter);
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The result looks like "SELECT * FROM ...Member_Level_Dict WHERE 1=1 AND
                // Status='1'".
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Member_Level_Dict";
        #endregion
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Here CheckFilter runs inside the try, so a rejected filter is rethrown with the
                // "GetDataListCnt(...):" prefix, unlike in GetDataList.
                sqlFilter = CheckFilter(sqlFilter);
                string sql = SQL_GETLIST_CNT;
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sql += " WHERE " + sqlFilter;
                }
                // Uses the base class ConnectionString, while the other methods use
                // DBConfig.ConnectionString.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Turns null into an empty string. It rejects filters that start with WHERE or AND in any
        /// case after trimming, and returns the filter in its original form, not the trimmed
        /// upper-case copy.
        /// </summary>
        private string CheckFilter(string sqlFilter)
        {
            sqlFilter = (sqlFilter ?? string.Empty);
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            return sqlFilter;
        }

        /// <summary>
        /// All five parameters are named, and Insert and Update both use this whole set.
        /// </summary>
        private SqlParameter[] GetParameters(MemberLevelDictInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Level_Code",SqlDbType.VarChar,entity.Level_Code),
                SQLHelper.MakeInParam("@Level_Name",SqlDbType.VarChar,entity.Level_Name),
                SQLHelper.MakeInParam("@Level_Value",SqlDbType.TinyInt,entity.Level_Value),
                SQLHelper.MakeInParam("@Is_Default",SqlDbType.VarChar,entity.Is_Default),
                SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,entity.Status)
            };
        }

        /// <summary>
        /// Builds a new single-parameter array for each call.
        /// </summary>
        private SqlParameter[] GetKeyParameter(string level_Code)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Level_Code",SqlDbType.VarChar,level_Code)
            };
        }
    }
}
