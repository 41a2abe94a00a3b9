/*
 * Reads and writes unit-of-measure dictionary rows keyed by the integer RID. Insert, Update and
 * Delete each run one parameterized statement and report success when at least one row is
 * affected. ExistsByID, ExistsByName and GetEntity read a single row, the two GetDataList
 * overloads return a whole table or one page of it, and GetDataListCnt counts rows. FillEntity
 * maps a result row onto UnitDictInfo, while GetParameters and GetKeyParameter build the parameter
 * arrays the statements share.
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
    /// 计价单位字典(UnitDict)
    /// </summary>
    public class UnitDict : DAOBase
    {
        private const string CODE_PATH = "DAL.UnitDict.";
        /// <summary>
        /// Captured from DBConfig at type initialization, so every SQL string below uses the same
        /// table prefix.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// RID is not in the column list; only Unit_Name and Input_Code are written.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Unit_Dict(Unit_Name,Input_Code)VALUES(@Unit_Name,@Input_Code)";
        #endregion
        public bool Insert(UnitDictInfo entity)
        {
            try
            {
                // GetParameters also adds @RID, which this statement does not reference; only
                // SQL_UPDATE uses it.
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                // True only when at least one row was inserted.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Unit_Dict WHERE RID=@RID";
        #endregion
        public bool Delete(int rID)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(rID));
                // Returns false when no row has this RID, for example when it was already deleted.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Unit_Dict SET Unit_Name=@Unit_Name,Input_Code=@Input_Code WHERE RID=@RID";
        #endregion
        public bool Update(UnitDictInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                // The row is matched on entity.RID, so an entity whose RID is not in the table
                // updates nothing and returns false.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT RID FROM " + Tb_Prefix + "Unit_Dict WHERE RID=@RID";
        #endregion
        public bool ExistsByID(int rID)
        {
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, GetKeyParameter(rID));
                // Read() is true when the query returned any row; the RID value itself is never
                // read.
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
        private string SQL_EXISTS_BY_NAME = "SELECT RID FROM " + Tb_Prefix + "Unit_Dict WHERE Unit_Name=@Unit_Name";
        #endregion
        public bool ExistsByName(string unit_Name)
        {
            try
            {
                // The name is passed as a VarChar parameter value rather than being spliced into
                // the SQL text.
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Unit_Name", SqlDbType.VarChar, unit_Name)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms);
                // True when at least one row has exactly this Unit_Name.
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
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Unit_Dict WHERE RID=@RID";
        #endregion
        public UnitDictInfo GetEntity(int rID)
        {
            // Created before the query, so when no row matches the caller still receives a
            // non-null entity with the values the constructor set.
            UnitDictInfo entity = new UnitDictInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(rID));
                if (reader.Read())
                {
                    // Only the first returned row is mapped.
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Unit_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = (sqlFilter ?? string.Empty);
            // Same prefix rule as the other list methods: the condition must not begin with WHERE
            // or AND, ignoring case and surrounding spaces.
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
                // A null or empty filter leaves the query unfiltered; a non-empty orderBy is
                // appended verbatim after it.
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
        /// <summary>
        /// Name of the stored procedure that does the paging, built from the table prefix plus a
        /// fixed suffix.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        /// <summary>
        /// Paged overload: the filter and the sort are sent as parameter values to the stored
        /// procedure rather than concatenated here. How the procedure applies them, and whether
        /// page numbering starts at 0 or 1, is decided inside the procedure.
        /// </summary>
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
            // @TableName carries the prefixed table name and @KeyFieldName names RID as the key
            // column the procedure pages on.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Unit_Dict"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Runs as CommandType.StoredProcedure on the inherited ConnectionString; only the
                // first result table is returned.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Unit_Dict";
        #endregion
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
                // The filter goes directly after the FROM; a null or empty filter counts every
                // row.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // The COUNT(*) scalar is converted to int.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// RID is assigned only when it is not DBNull. The two string columns use ToString(), so a
        /// NULL in either becomes an empty string rather than null.
        /// </summary>
        private void FillEntity(UnitDictInfo entity, IDataRecord reader)
        {
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.Unit_Name = reader["Unit_Name"].ToString();
            entity.Input_Code = reader["Input_Code"].ToString();
        }

        /// <summary>
        /// Shared by Insert and Update, so adding a column means changing this array and whichever
        /// SQL statement must use it.
        /// </summary>
        private SqlParameter[] GetParameters(UnitDictInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Unit_Name", SqlDbType.VarChar, entity.Unit_Name),
                SQLHelper.MakeInParam("@Input_Code", SqlDbType.VarChar, entity.Input_Code)
            };
        }

        /// <summary>
        /// Builds a new array on every call, because a SqlParameter can belong to only one
        /// SqlParameterCollection at a time.
        /// </summary>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID)
            };
        }
    }
}
