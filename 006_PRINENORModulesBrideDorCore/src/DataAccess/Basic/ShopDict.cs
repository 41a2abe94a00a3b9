/*
 * Reads and writes the shop dictionary. There are methods to insert, update, change status, check
 * a name, load one shop, list shops with or without paging, and count them; no delete method is
 * defined here. Each call binds named parameters or appends a filter checked by CheckFilter, runs
 * one statement through SQLHelper, and rethrows any failure with a "DAL.ShopDict." message prefix.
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
    /// 门店字典(ShopDict)
    /// </summary>
    public class ShopDict : DAOBase
    {
        private const string CODE_PATH = "DAL.ShopDict.";
        /// <summary>
        /// Taken from DBConfig once; the table and pager procedure names below are built from it.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// The four @-names must match the parameters built by GetParameters.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Shop_Dict(Shop_Code,Shop_Name,Input_Code,Status)VALUES(@Shop_Code,@Shop_Name,@Input_Code,@Status)";
        #endregion
        public bool Insert(ShopDictInfo entity)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, GetParameters(entity));
                // True when at least one row was inserted.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        /// <summary>
        /// Shop_Code is the key and is not changed. Shop_Name, Input_Code and Status are all
        /// overwritten from the entity.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Shop_Dict SET Shop_Name=@Shop_Name,Input_Code=@Input_Code,Status=@Status WHERE Shop_Code=@Shop_Code";
        #endregion
        public bool Update(ShopDictInfo entity)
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
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "Shop_Dict SET Status=@Status WHERE Shop_Code=@Shop_Code";
        #endregion
        /// <summary>
        /// key is the Shop_Code. value is written into Status as given. It returns false when no
        /// shop has that code.
        /// </summary>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,key),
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

        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT * FROM " + Tb_Prefix + "Shop_Dict WHERE Shop_Name=@Shop_Name";
        #endregion
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,shop_Name)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
                // True when any shop already has exactly this name. Only the existence of a row is
                // used.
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
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Shop_Dict WHERE Shop_Code=@Shop_Code";
        #endregion
        public ShopDictInfo GetEntity(string shop_Code)
        {
            // Returned with its defaults when no row matches, so callers detect a missing shop by
            // its fields rather than by null.
            ShopDictInfo entity = new ShopDictInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(shop_Code));
                if (reader.Read())
                {
                    entity.Shop_Code = reader["Shop_Code"].ToString();
                    entity.Shop_Name = reader["Shop_Name"].ToString();
                    entity.Input_Code = reader["Input_Code"].ToString();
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Shop_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Runs outside the try, so a filter that starts with WHERE or AND throws the raw check
            // message.
            sqlFilter = CheckFilter(sqlFilter);
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // Produces, for example, "SELECT * FROM ...Shop_Dict WHERE 1=1 AND Status='1'
                // ORDER BY Shop_Code", with orderBy appended as given.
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

        #region PRO_GETLIST
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = CheckFilter(sqlFilter);
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName",SqlDbType.VarChar,Tb_Prefix+"Shop_Dict"),
                SQLHelper.MakeInParam("@SqlFilter",SqlDbType.VarChar,sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName",SqlDbType.VarChar,"Shop_Code"),
                SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
                SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
            };
            try
            {
                // Uses the base class ConnectionString, while the non-paged list uses
                // DBConfig.ConnectionString.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Shop_Dict";
        #endregion
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Inside the try, so a rejected filter is rethrown with the
                // "DAL.ShopDict.GetDataListCnt(...):" prefix.
                sqlFilter = CheckFilter(sqlFilter);
                string sql = SQL_GETLIST_CNT;
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // The same filter as the list query gives the same rows to count; only the
                    // "1=1 AND" form differs.
                    sql += " WHERE " + sqlFilter;
                }
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// A null filter becomes an empty string. A filter that starts with WHERE or AND, in any
        /// case after trimming, is rejected. The untrimmed original is returned.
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

        private SqlParameter[] GetParameters(ShopDictInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name),
                SQLHelper.MakeInParam("@Input_Code",SqlDbType.VarChar,entity.Input_Code),
                SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,entity.Status)
            };
        }

        /// <summary>
        /// A new single-parameter array for each call.
        /// </summary>
        private SqlParameter[] GetKeyParameter(string shop_Code)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,shop_Code)
            };
        }
    }
}
