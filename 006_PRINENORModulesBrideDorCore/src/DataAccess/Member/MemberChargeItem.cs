/*
 * Stores and queries the charge items a member holds in Member_ChargeItems, where each row keeps a
 * granted Quantity and a Consumed_Quantity for one Item_Code. Insert and the two quantity updates
 * run on the caller's transaction and only return whether a row was affected. The two GetDataList
 * overloads open their own connection: one builds plain SQL from the caller's filter, and the
 * other passes the table name, filter and paging values to the shared paging procedure. Both
 * overloads reject a filter that starts with WHERE or AND before using it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Member
{
    /// <summary>
    /// 会员拥有的收费项目(MemberChargeItem)
    /// </summary>
    public class MemberChargeItem : DAOBase
    {
        private const string CODE_PATH = "DAL.MemberChargeItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Member_ChargeItems(MemberID,Item_Type,Item_Code,Item_Name,Unit,Quantity,Consumed_Quantity)VALUES(@MemberID,@Item_Type,@Item_Code,@Item_Name,@Unit,@Quantity,@Consumed_Quantity)";
        #endregion
        /// <summary>
        /// The parameters come from GetParameters; returns true when a row was added.
        /// </summary>
        public bool Insert(MemberChargeItemInfo entity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Member_ChargeItems";
        #endregion
        /// <summary>
        /// Only the check uses the upper-cased, trimmed copy; the original sqlFilter text is what
        /// goes into the SQL.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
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
            string sql = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // E.g. "Item_Type='A'" gives ... WHERE 1=1 AND Item_Type='A'; a filter that
                // started with AND would double the keyword, which is why it is rejected above.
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
        /// The same paging procedure name that Member uses.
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
            // Unlike Member's paged list, the plain table name is passed as @TableName and RID as
            // the key column; orderBy is passed as given.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Member_ChargeItems"),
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

        #region SQL_UPDATECONSUMEDQUANTITY
        private string SQL_UPDATECONSUMEDQUANTITY = "UPDATE " + Tb_Prefix + "Member_ChargeItems SET Consumed_Quantity=Consumed_Quantity+@Quantity WHERE MemberID=@MemberID AND Item_Code=@Item_Code";
        #endregion
        /// <summary>
        /// Adds quantity to Consumed_Quantity on every row for that member and item code, e.g.
        /// Quantity 10 and Consumed_Quantity 3 with quantity 2 gives Consumed_Quantity 5. Returns
        /// false when no row matches; nothing here compares Consumed_Quantity with Quantity.
        /// </summary>
        public bool UpdateConsumedQuantity(string memberID, string itemCode, decimal quantity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, quantity),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATECONSUMEDQUANTITY, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateConsumedQuantity(...):" + ex.Message);
            }
        }

        #region SQL_UPDATEDONATEQUANTITY
        private string SQL_UPDATEDONATEQUANTITY = "UPDATE " + Tb_Prefix + "Member_ChargeItems SET Quantity=Quantity+@Quantity WHERE MemberID=@MemberID AND Item_Code=@Item_Code";
        #endregion
        /// <summary>
        /// Adds to Quantity, not Consumed_Quantity, so the granted amount grows, e.g. Quantity 10
        /// plus 3 becomes 13. Returns false when no row matches.
        /// </summary>
        public bool UpdateDonateQuantity(string memberID, string itemCode, decimal quantity, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, quantity),
                    SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, memberID),
                    SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, itemCode)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATEDONATEQUANTITY, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateDonateQuantity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps each entity field to a parameter named after its column.
        /// </summary>
        private SqlParameter[] GetParameters(MemberChargeItemInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Consumed_Quantity", SqlDbType.Decimal, entity.Consumed_Quantity)
            };
        }
    }
}
