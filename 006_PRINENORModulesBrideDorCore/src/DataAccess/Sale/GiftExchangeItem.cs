/*
 * Reads and writes gift exchange item rows in the Gift_Exchange_Items table, whose name is built
 * from DBConfig.Tb_Prefix. Insert adds one item inside a transaction the caller owns. The two
 * GetDataList overloads and GetDataListCnt all query the same join of each item to its master row
 * in Gift_Exchanges, so a filter or sort can refer to master columns such as BizNo or Bill_Status
 * as well as item columns. Filters are raw SQL condition fragments that must not start with WHERE
 * or AND; every query method rejects those prefixes before building its SQL.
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
    /// 礼品兑换单明细(GiftExchangeItem)
    /// </summary>
    public class GiftExchangeItem : DAOBase
    {
        /// <summary>
        /// Prefixed to every rethrown exception message so the class and method that failed can be
        /// identified.
        /// </summary>
        private const string CODE_PATH = "DAL.GiftExchangeItem.";
        /// <summary>
        /// Static, so it is set before any instance field initializer runs; the SQL string fields
        /// below concatenate it when each object is built.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// RID is not in the column list, so no item key is written by this statement.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Gift_Exchange_Items(MasterID,Item_Type,Item_Code,Item_Name,Unit,Price,Quantity,Amount)VALUES(@MasterID,@Item_Type,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount)";
        #endregion
        /// <summary>
        /// Returns true when at least one row was inserted. Any failure is rethrown as a plain
        /// Exception carrying only the CODE_PATH prefix and the original message, not the original
        /// exception object.
        /// </summary>
        public bool Insert(GiftExchangeItemInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                // Runs on the caller's transaction, so nothing is committed here; committing or
                // rolling back is left to the transaction's owner.
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        /// <summary>
        /// The master columns are listed one by one instead of m.*, so the only RID in the result
        /// is the item's RID, which the paged overload uses as its key.
        /// </summary>
        private string SQL_GETLIST = "SELECT i.*,m.BizNo,m.Shop_Code,m.Shop_Name,m.CardNo,m.MemberID,m.Name,m.MobileNo,m.Operate_Date,m.Operator_Code,m.Operator_Name,m.Bill_Status,m.Bill_Type FROM " + Tb_Prefix + "Gift_Exchange_Items i INNER JOIN " + Tb_Prefix + "Gift_Exchanges m ON i.MasterID=m.RID";
        #endregion
        /// <summary>
        /// Returns every matching row in one table, without paging.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as empty. The upper-cased, trimmed copy is used only for
            // the prefix checks, and the original text is what gets appended; for example " where
            // X=1" becomes "WHERE X=1" and throws.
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
                // The filter is applied directly to the join, so aliased names such as m.BizNo
                // work here.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                // Uses DBConfig.ConnectionString directly, while the paged overload and
                // GetDataListCnt use this.ConnectionString from DAOBase.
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
        /// <summary>
        /// Passes paging to the stored procedure named by PRO_GETLIST. Page numbering and the sort
        /// rules are whatever that procedure applies.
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
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, "(" + SQL_GETLIST + ")"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts the rows the join yields for a filter, which makes it the total that goes with
        /// the paged overload when both get the same filter.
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
            // Here the filter applies to the derived table T, so it can use only result column
            // names, not the i. or m. aliases that the unpaged overload accepts.
            string sql = "SELECT COUNT(*) FROM (" + SQL_GETLIST + ") AS T";
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // Convert.ToInt32 turns the scalar COUNT(*) result into the return value.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps each entity field to a parameter typed to its column; Price, Quantity and Amount
        /// are sent as Decimal.
        /// </summary>
        private SqlParameter[] GetParameters(GiftExchangeItemInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MasterID", SqlDbType.Int, entity.MasterID),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
                SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, entity.Amount)
            };
        }
    }
}
