/*
 * Maintains the charge item category dictionary, whose rows are keyed by Category_Code. Unlike the
 * Gift classes, each call opens its own connection, from DBConfig.ConnectionString or from the
 * inherited ConnectionString for the paged list and the count, so no caller transaction is
 * involved. The three list methods take a raw SQL filter fragment and append it to the query text,
 * rejecting fragments that begin with WHERE or AND because the method supplies that keyword
 * itself. The paged list delegates to a stored procedure, and GetDataListCnt gives the matching
 * total for the same filter. FillEntity and GetParameters map between rows and
 * ChargeItemCategoryDictInfo.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Goods
{
    /// <summary>
    /// 收费项目分类字典(ChargeItemCategoryDict)
    /// </summary>
    public class ChargeItemCategoryDict : DAOBase
    {
        private const string CODE_PATH = "DAL.ChargeItemCategoryDict.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// Placeholders match the five parameters GetParameters builds.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_Category_Dict(Category_Code,Category_Name,Item_Type,Is_SysDefine,Status)VALUES(@Category_Code,@Category_Name,@Item_Type,@Is_SysDefine,@Status)";
        #endregion
        public bool Insert(ChargeItemCategoryDictInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // Runs on its own connection from the connection string, outside any transaction.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "ChargeItem_Category_Dict WHERE Category_Code=@Category_Code";
        #endregion
        public bool Delete(string category_Code)
        {
            try
            {
                // Returns false when no row has the given code.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(category_Code));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        /// <summary>
        /// Category_Code appears only in the WHERE clause, so Update cannot change a row's key, and
        /// an unknown code updates nothing and returns false.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "ChargeItem_Category_Dict SET Category_Name=@Category_Name,Item_Type=@Item_Type,Is_SysDefine=@Is_SysDefine,Status=@Status WHERE Category_Code=@Category_Code";
        #endregion
        public bool Update(ChargeItemCategoryDictInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_STATUS
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "ChargeItem_Category_Dict SET Status=@Status WHERE Category_Code=@Category_Code";
        #endregion
        /// <summary>
        /// key is the Category_Code and value is the new Status; no other column is touched.
        /// </summary>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Category_Code", SqlDbType.VarChar, key),
                    SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, value)
                };
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStatus(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT Category_Code FROM " + Tb_Prefix + "ChargeItem_Category_Dict WHERE Category_Code=@Category_Code";
        #endregion
        public bool ExistsByID(string category_Code)
        {
            try
            {
                // True when at least one row matches; the row's content is not read.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, GetKeyParameter(category_Code));
                bool returnValue = reader.Read();
                reader.Close();
                return returnValue;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ExistsByID(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT Category_Code FROM " + Tb_Prefix + "ChargeItem_Category_Dict WHERE Category_Name=@Category_Name";
        #endregion
        /// <summary>
        /// Looks up by Category_Name, which lets a caller detect a name already in use before it
        /// inserts.
        /// </summary>
        public bool ExistsByName(string category_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Category_Name", SqlDbType.VarChar, category_Name)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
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
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Category_Dict WHERE Category_Code=@Category_Code";
        #endregion
        public ChargeItemCategoryDictInfo GetEntity(string category_Code)
        {
            // A missing code returns an entity with default values, not null.
            ChargeItemCategoryDictInfo entity = new ChargeItemCategoryDictInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(category_Code));
                if (reader.Read())
                {
                    FillEntity(entity, reader);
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Category_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is replaced with an empty string so that ToUpper does not throw.
            sqlFilter = (sqlFilter ?? string.Empty);
            // The upper-cased, trimmed copy is used only for the checks; the original text is what
            // gets appended. For example, " where Status='1'" becomes "WHERE STATUS='1'" and is
            // rejected.
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            if (sqlFilter_.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (sqlFilter_.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // For a filter of Status='1', the query becomes "SELECT * FROM
                // <prefix>ChargeItem_Category_Dict WHERE 1=1 AND Status='1'".
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is appended as written, for example "Category_Code DESC".
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                // The query returns a single result set, which is the first table of the DataSet.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region PRO_GETLIST
        /// <summary>
        /// The stored procedure name carries the same table prefix.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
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
            // The procedure receives the table name, the key column, the filter without WHERE or
            // AND, the ordering and the page values; how the page values are interpreted is up to
            // the procedure.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "ChargeItem_Category_Dict"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "Category_Code"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the inherited ConnectionString rather than DBConfig.ConnectionString, and
                // returns the first table the procedure produces.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "ChargeItem_Category_Dict";
        #endregion
        /// <summary>
        /// Pass the same filter used for GetDataList to get the total row count behind the pages.
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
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
            string sql = SQL_GETLIST_CNT;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The filter is appended straight after WHERE; for Status='1' the query becomes
                // "SELECT COUNT(*) FROM <prefix>ChargeItem_Category_Dict WHERE Status='1'".
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // COUNT(*) always returns exactly one value, so it converts directly to int.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Every column is read as text, so NULL values become "" and no DBNull checks are needed.
        /// </summary>
        private void FillEntity(ChargeItemCategoryDictInfo entity, IDataRecord reader)
        {
            entity.Category_Code = reader["Category_Code"].ToString();
            entity.Category_Name = reader["Category_Name"].ToString();
            entity.Item_Type = reader["Item_Type"].ToString();
            entity.Is_SysDefine = reader["Is_SysDefine"].ToString();
            entity.Status = reader["Status"].ToString();
        }

        private SqlParameter[] GetParameters(ChargeItemCategoryDictInfo entity)
        {
            // Supplies all five columns, serving both the INSERT and the UPDATE, which use the
            // same placeholder names.
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Category_Code", SqlDbType.VarChar, entity.Category_Code),
                SQLHelper.MakeInParam("@Category_Name", SqlDbType.VarChar, entity.Category_Name),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Is_SysDefine", SqlDbType.VarChar, entity.Is_SysDefine),
                SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status)
            };
        }

        /// <summary>
        /// Builds the single key parameter used by Delete, ExistsByID and GetEntity, with a new
        /// array on each call.
        /// </summary>
        private SqlParameter[] GetKeyParameter(string category_Code)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Category_Code", SqlDbType.VarChar, category_Code)
            };
        }
    }
}
