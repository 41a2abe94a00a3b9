/*
 * Reads and writes rows of the ChargeItem_Donates table, the header of a charge-item donation
 * bill, through SQLHelper, using SQL text built per instance from the configured table prefix.
 * Insert and the three single-column updates take the caller's SqlTransaction, so they can be
 * committed or rolled back together with other writes such as the detail lines. Delete, Update,
 * the existence checks and the single-row reads are given DBConfig.ConnectionString instead of a
 * transaction. FillEntity maps a reader row onto a DonateInfo, and GetParameters maps a DonateInfo
 * back to the named parameters shared by the insert and the full update. Every public method
 * rethrows any failure as a plain Exception whose message starts with CODE_PATH and the method
 * name.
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
    /// 收费项目赠送单(Donate)
    /// </summary>
    public class Donate : DAOBase
    {
        /// <summary>
        /// Prefix for every rethrown error message and followed by the method name, giving messages
        /// such as "DAL.Donate.Insert(...):" plus the caught message. Only the caught exception's
        /// message text is carried over, not the exception object itself.
        /// </summary>
        private const string CODE_PATH = "DAL.Donate.";
        /// <summary>
        /// Read once from DBConfig when the type is first used. Because it is static, it is already
        /// set when the instance SQL fields below concatenate it into every table and procedure
        /// name.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// The batch ends with SELECT SCOPE_IDENTITY(), so the scalar result is the identity value
        /// generated by this insert. RID is not in the column list and is left to the database.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "ChargeItem_Donates(Shop_Code,Shop_Name,BizNo,Donate_Type,CardNo,MemberID,Name,MobileNo,Customer_Type,Operate_Date,Operator_Code,Operator_Name,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo,Stock_Bill_No)VALUES(@Shop_Code,@Shop_Name,@BizNo,@Donate_Type,@CardNo,@MemberID,@Name,@MobileNo,@Customer_Type,@Operate_Date,@Operator_Code,@Operator_Name,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo,@Stock_Bill_No);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        /// <summary>
        /// Returns true only when a positive new identity came back. newId receives that identity,
        /// and stays 0 when the scalar is null or DBNull. Example: the batch yields 57,
        /// Convert.ToInt32 gives 57, newId becomes 57 and the result is true.
        /// </summary>
        public bool Insert(DonateInfo entity, SqlTransaction trans, out int newId)
        {
            // Assigned before the try so that the out parameter has a value on every path that
            // returns.
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // The caller's transaction is passed instead of a connection string, so the insert
                // belongs to whatever unit of work the caller commits or rolls back.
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

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "ChargeItem_Donates WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Deletes one header by RID outside any transaction and returns false when no row had that
        /// RID. Rows in ChargeItem_Donate_Items that point at this header through MasterID are not
        /// touched here.
        /// </summary>
        public bool Delete(int rID)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(rID));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "ChargeItem_Donates SET Shop_Code=@Shop_Code,Shop_Name=@Shop_Name,BizNo=@BizNo,Donate_Type=@Donate_Type,CardNo=@CardNo,MemberID=@MemberID,Name=@Name,MobileNo=@MobileNo,Customer_Type=@Customer_Type,Operate_Date=@Operate_Date,Operator_Code=@Operator_Code,Operator_Name=@Operator_Name,Remark=@Remark,Bill_Status=@Bill_Status,Bill_Type=@Bill_Type,BCX_BizNo=@BCX_BizNo,CX_BizNo=@CX_BizNo,Stock_Bill_No=@Stock_Bill_No WHERE RID=@RID";
        #endregion
        public bool Update(DonateInfo entity)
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

        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT RID FROM " + Tb_Prefix + "ChargeItem_Donates WHERE RID=@RID";
        #endregion
        /// <summary>
        /// True when the reader yields at least one row for the RID. The reader is closed before
        /// the result is returned.
        /// </summary>
        public bool ExistsByID(int rID)
        {
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, GetKeyParameter(rID));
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
        private string SQL_EXISTS_BY_NAME = "SELECT RID FROM " + Tb_Prefix + "ChargeItem_Donates WHERE Shop_Name=@Shop_Name";
        #endregion
        /// <summary>
        /// Matches on the Shop_Name column. The selected RID value is never read; only whether any
        /// row exists matters.
        /// </summary>
        public bool ExistsByName(string shop_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, shop_Name)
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
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Donates WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Never returns null. When no row has the RID, the freshly constructed DonateInfo comes
        /// back unfilled, so callers must detect "not found" from its contents.
        /// </summary>
        public DonateInfo GetEntity(int rID)
        {
            DonateInfo entity = new DonateInfo();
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Donates";
        #endregion
        /// <summary>
        /// Appends the caller's filter and sort as raw SQL, so sqlFilter must be a bare condition
        /// and orderBy a bare column list. Example: Bill_Status='1' and Operate_Date DESC give
        /// SELECT * FROM &lt;prefix&gt;ChargeItem_Donates WHERE 1=1 AND Bill_Status='1' ORDER BY
        /// Operate_Date DESC.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as no filter, so the null checks and StartsWith calls below
            // always have a string to work on.
            sqlFilter = (sqlFilter ?? string.Empty);
            // The checks run on a trimmed, upper-case copy so that forms like " where ..." or "And
            // ..." are caught too. The untouched original is what gets appended.
            string sqlFilter_ = sqlFilter.ToUpper().Trim();
            // A leading WHERE or AND would clash with the " WHERE 1=1 AND " that this method adds
            // itself, so such filters are rejected with an exception.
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
                // Only the first result table of the DataSet is returned.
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
        /// <summary>
        /// Hands paging to the stored procedure named by PRO_GETLIST and returns its first result
        /// table. It passes the table name, the bare filter, RID as key field, the sort, the page
        /// index and the page size. The same WHERE/AND check applies, but the filter travels as a
        /// parameter value instead of being appended here.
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
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "ChargeItem_Donates"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the ConnectionString inherited from DAOBase rather than
                // DBConfig.ConnectionString, as GetDataListCnt also does.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "ChargeItem_Donates";
        #endregion
        /// <summary>
        /// Counts the rows that GetDataList would return for the same filter. Here the filter
        /// follows a plain " WHERE " with no 1=1, and the same bare-condition form is required.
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
                // COUNT(*) always produces one row, so the scalar is a number. With an empty
                // filter it is the count of the whole table.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY_BY_BIZNO
        private string SQL_GETENTITY_BY_BIZNO = "SELECT * FROM " + Tb_Prefix + "ChargeItem_Donates WHERE BizNo=@BizNo";
        #endregion
        /// <summary>
        /// Looks up a header by its business number. If several rows share the BizNo, only the
        /// first one read is used; if none match, an unfilled DonateInfo is returned, as in
        /// GetEntity.
        /// </summary>
        public DonateInfo GetEntityByBizNo(string bizNo)
        {
            DonateInfo entity = new DonateInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo)
                };
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY_BY_BIZNO, parms);
                if (reader.Read())
                {
                    FillEntity(entity, reader);
                }
                reader.Close();
                return entity;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntityByBizNo(...):" + ex.Message);
            }
        }

        #region SQL_UPDATEBILLSTATUS
        private string SQL_UPDATEBILLSTATUS = "UPDATE " + Tb_Prefix + "ChargeItem_Donates SET Bill_Status=@Bill_Status WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Changes only Bill_Status of one header, inside the caller's transaction. Returns false
        /// when no row has that RID.
        /// </summary>
        public bool UpdateBillStatus(int key, string bill_Status, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, bill_Status),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATEBILLSTATUS, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateBillStatus(...):" + ex.Message);
            }
        }

        #region SQL_UPDATECXBIZNO
        private string SQL_UPDATECXBIZNO = "UPDATE " + Tb_Prefix + "ChargeItem_Donates SET CX_BizNo=@CX_BizNo WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Sets only CX_BizNo of one header, inside the caller's transaction. Returns false when
        /// the RID matches no row.
        /// </summary>
        public bool UpdateCXBizNo(int key, string cX_BizNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, cX_BizNo),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATECXBIZNO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateCXBizNo(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_STOCKBILLNO
        private string SQL_UPDATE_STOCKBILLNO = "UPDATE " + Tb_Prefix + "ChargeItem_Donates SET Stock_Bill_No=@Stock_Bill_No WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Here the new value comes before the key, unlike UpdateBillStatus and UpdateCXBizNo.
        /// Because the types are string and int, a swapped call does not compile.
        /// </summary>
        public bool UpdateStockBillNo(string stockBillNo, int key, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Stock_Bill_No", SqlDbType.VarChar, stockBillNo),
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATE_STOCKBILLNO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStockBillNo(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Expects a reader positioned on a row that has every listed column, as the SELECT *
        /// queries provide; reading a missing column name throws. RID and Operate_Date are copied
        /// only when they are not DBNull, otherwise the entity keeps its own value. The string
        /// columns turn DBNull into an empty string through ToString().
        /// </summary>
        private void FillEntity(DonateInfo entity, IDataRecord reader)
        {
            if (reader["RID"] != DBNull.Value) { entity.RID = Convert.ToInt32(reader["RID"]); }
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.BizNo = reader["BizNo"].ToString();
            entity.Donate_Type = reader["Donate_Type"].ToString();
            entity.CardNo = reader["CardNo"].ToString();
            entity.MemberID = reader["MemberID"].ToString();
            entity.Name = reader["Name"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.Customer_Type = reader["Customer_Type"].ToString();
            if (reader["Operate_Date"] != DBNull.Value) { entity.Operate_Date = Convert.ToDateTime(reader["Operate_Date"]); }
            entity.Operator_Code = reader["Operator_Code"].ToString();
            entity.Operator_Name = reader["Operator_Name"].ToString();
            entity.Remark = reader["Remark"].ToString();
            entity.Bill_Status = reader["Bill_Status"].ToString();
            entity.Bill_Type = reader["Bill_Type"].ToString();
            entity.BCX_BizNo = reader["BCX_BizNo"].ToString();
            entity.CX_BizNo = reader["CX_BizNo"].ToString();
            entity.Stock_Bill_No = reader["Stock_Bill_No"].ToString();
        }

        private SqlParameter[] GetParameters(DonateInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, entity.BizNo),
                SQLHelper.MakeInParam("@Donate_Type", SqlDbType.VarChar, entity.Donate_Type),
                SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
                SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                SQLHelper.MakeInParam("@Name", SqlDbType.VarChar, entity.Name),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Customer_Type", SqlDbType.VarChar, entity.Customer_Type),
                SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime, entity.Operate_Date),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, entity.Bill_Status),
                SQLHelper.MakeInParam("@Bill_Type", SqlDbType.VarChar, entity.Bill_Type),
                SQLHelper.MakeInParam("@BCX_BizNo", SqlDbType.VarChar, entity.BCX_BizNo),
                SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, entity.CX_BizNo),
                SQLHelper.MakeInParam("@Stock_Bill_No", SqlDbType.VarChar, entity.Stock_Bill_No)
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
