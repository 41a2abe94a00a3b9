/*
 * Keeps a per-shop list of regular customers. A customer is addressed either by RID or by the pair
 * Shop_Code and MobileNo. Every method works through a connection string rather than a caller's
 * transaction, so each write commits on its own. Single-row reads fill a fresh RegularCustomerInfo
 * through FillEntity and return it empty when nothing matches. The list side offers a full query,
 * a paged query through a stored procedure and a count, all taking the same bare filter text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Customer;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Customer
{
    /// <summary>
    /// 常客(RegularCustomer)
    /// </summary>
    public class RegularCustomer : DAOBase
    {
        private const string CODE_PATH = "DAL.RegularCustomer.";
        /// <summary>
        /// Static and read once from DBConfig. The table name in every SQL string and the procedure
        /// name are built from it when the object is constructed.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Regular_Customers(Shop_Code,Shop_Name,MobileNo,Customer_Name,Address)VALUES(@Shop_Code,@Shop_Name,@MobileNo,@Customer_Name,@Address)";
        #endregion
        /// <summary>
        /// Returns true when a row was inserted. This method does not check for an existing
        /// customer with the same shop and mobile number; ExistsByMobile answers that question.
        /// </summary>
        public bool Insert(RegularCustomerInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Regular_Customers WHERE RID=@RID";
        #endregion
        public bool Delete(int rID)
        {
            try
            {
                // GetKeyParameter supplies @RID. The result is true only if a row with that RID
                // was removed.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(rID));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Regular_Customers SET Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,MobileNo=@MobileNo,Customer_Name=@Customer_Name,Address=@Address WHERE RID=@RID";
        #endregion
        public bool Update(RegularCustomerInfo entity)
        {
            try
            {
                // Every column, including Shop_Code and MobileNo, is overwritten on the row whose
                // RID equals entity.RID, so entity.RID must be set. With an unknown RID nothing
                // changes and false is returned.
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Regular_Customers WHERE RID=@RID";
        #endregion
        public RegularCustomerInfo GetEntity(int rID)
        {
            // The entity is created before the query, so a missing RID returns an empty entity
            // rather than null.
            RegularCustomerInfo entity = new RegularCustomerInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(rID));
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Regular_Customers";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null means no filter. The uppercase, trimmed copy only guards against a leading
            // WHERE or AND, because " WHERE 1=1 AND " is added below. For example,
            // "Shop_Code='S01'" with orderBy "Customer_Name" gives "SELECT * FROM
            // {prefix}Regular_Customers WHERE 1=1 AND Shop_Code='S01' ORDER BY Customer_Name".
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
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                // Only the first table of the DataSet is returned.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region PRO_GETLIST
        /// <summary>
        /// The name of the stored procedure behind the paged query, also prefixed with Tb_Prefix.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";
        #endregion
        /// <summary>
        /// Fetches one page by calling PRO_GETLIST with the table name, the bare filter, RID as the
        /// key field, the ordering, and the page index and size. The filter goes in as a parameter
        /// value rather than being appended to SQL here. Unlike most methods in this class, it uses
        /// the inherited ConnectionString rather than DBConfig.ConnectionString.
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
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Regular_Customers"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Only the first result table the procedure returns is handed back.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Regular_Customers";
        #endregion
        /// <summary>
        /// Counts rows under the same bare filter the list methods accept, so a page list and its
        /// total can be computed from one filter string. Here the filter follows " WHERE "
        /// directly: "Shop_Code='S01'" gives "SELECT COUNT(*) FROM {prefix}Regular_Customers WHERE
        /// Shop_Code='S01'". An empty filter counts every row.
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
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // The scalar COUNT(*) result is converted to int. This call also uses the
                // inherited ConnectionString.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_BY_MOBILENO
        private string SQL_UPDATE_BY_MOBILENO = "UPDATE " + Tb_Prefix + "Regular_Customers SET Shop_Name=@Shop_Name,Customer_Name=@Customer_Name,Address=@Address WHERE Shop_Code=@Shop_Code AND MobileNo=@MobileNo";
        #endregion
        /// <summary>
        /// Matches on Shop_Code and MobileNo instead of RID, and rewrites only the shop name,
        /// customer name and address. The entity's RID plays no part in the statement. The result
        /// is true if any row for that shop and number changed, and every such row is updated.
        /// </summary>
        public bool UpdateByMobileNo(RegularCustomerInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_BY_MOBILENO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateByMobileNo(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_MOBILE
        private string SQL_EXISTS_BY_MOBILE = "SELECT RID FROM " + Tb_Prefix + "Regular_Customers WHERE Shop_Code=@Shop_Code AND MobileNo=@MobileNo";
        #endregion
        public bool ExistsByMobile(string shop_Code, string mobileNo)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shop_Code),
                    SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, mobileNo)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_MOBILE, parms);
                // Read returns true as soon as one row exists for the shop and mobile number. Only
                // RID is selected, since existence is all that is needed.
                bool returnValue = reader.Read();
                reader.Close();
                return returnValue;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ExistsByMobile(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY_BY_MOBILE
        private string SQL_GETENTITY_BY_MOBILE = "SELECT * FROM " + Tb_Prefix + "Regular_Customers WHERE Shop_Code=@Shop_Code AND MobileNo=@MobileNo";
        #endregion
        public RegularCustomerInfo GetEntityByMobile(string shop_Code, string mobileNo)
        {
            // Returns an empty entity when nothing matches. If several rows share the shop and
            // number, only the first one read is used.
            RegularCustomerInfo entity = new RegularCustomerInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shop_Code),
                    SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, mobileNo)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_MOBILE, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntityByMobile(...):" + ex.Message);
            }
        }

        private void FillEntity(RegularCustomerInfo entity, IDataRecord reader)
        {
            // Only RID is guarded against DBNull. The text columns use ToString, so a NULL becomes
            // an empty string.
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.Customer_Name = reader["Customer_Name"].ToString();
            entity.Address = reader["Address"].ToString();
        }

        /// <summary>
        /// Shared by Insert, Update and UpdateByMobileNo. Each statement refers only to the
        /// placeholders it needs from this full set.
        /// </summary>
        private SqlParameter[] GetParameters(RegularCustomerInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Customer_Name", SqlDbType.VarChar, entity.Customer_Name),
                SQLHelper.MakeInParam("@Address", SqlDbType.VarChar, entity.Address)
            };
        }

        private SqlParameter[] GetKeyParameter(int rID)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID)
            };
        }
    }
}
