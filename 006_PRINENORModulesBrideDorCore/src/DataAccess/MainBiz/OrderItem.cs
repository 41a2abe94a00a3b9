/*
 * Stores and maintains the lines of an order in the Order_Items table; lines belong together by
 * the Order_No string they share. Every write (insert, delete by RID, delete by order, and the
 * release update) runs inside the caller's SqlTransaction, so an order and its lines can change as
 * one unit. Only the list read is given DBConfig.ConnectionString on its own. Failures are
 * rethrown as plain Exceptions prefixed with CODE_PATH and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    /// <summary>
    /// 订单明细(OrderItem)
    /// </summary>
    public class OrderItem : DAOBase
    {
        private const string CODE_PATH = "DAL.OrderItem.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Order_Items(Order_No,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Remark,Waiter_Code,Waiter_Name,Zuofa,Donate_Flag,Is_BackProcess,Biz_Status,Post_Date)VALUES(@Order_No,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount,@Remark,@Waiter_Code,@Waiter_Name,@Zuofa,@Donate_Flag,@Is_BackProcess,@Biz_Status,@Post_Date)";
        #endregion
        /// <summary>
        /// Adds one line for entity.Order_No within the caller's transaction. RID is not in the
        /// column list and is left to the database, and no new key is returned.
        /// </summary>
        public bool Insert(OrderItemInfo entity, SqlTransaction trans)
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Order_Items";
        #endregion
        /// <summary>
        /// A bare condition such as Biz_Status='1' is placed after " WHERE 1=1 AND ", and orderBy
        /// after " ORDER BY ". A filter starting with WHERE or AND, checked on a trimmed upper-case
        /// copy, throws. A null filter means no filter.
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

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Order_Items WHERE RID=@RID";
        #endregion
        /// <summary>
        /// Removes a single line by RID in the caller's transaction. Returns false when no row had
        /// that RID.
        /// </summary>
        public bool Delete(int rID, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_DELETEBYORDERNO
        private string SQL_DELETEBYORDERNO = "DELETE FROM " + Tb_Prefix + "Order_Items WHERE Order_No=@Order_No";
        #endregion
        /// <summary>
        /// Removes every line of the order in the caller's transaction. An order that already has
        /// no lines gives false even though the statement ran without error, so false alone does
        /// not mean failure.
        /// </summary>
        public bool DeleteByOrderNo(string order_No, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, order_No)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETEBYORDERNO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "DeleteByOrderNo(...):" + ex.Message);
            }
        }

        #region SQL_RELEASE_ORDERITEMS
        /// <summary>
        /// Sets one status on all lines of an order, whatever status each line had before.
        /// </summary>
        private string SQL_RELEASE_ORDERITEMS = "UPDATE " + Tb_Prefix + "Order_Items SET Biz_Status=@Biz_Status WHERE Order_No=@Order_No";
        #endregion
        /// <summary>
        /// 过单：订单的全部明细标记为已上菜
        /// </summary>
        public bool ReleaseOrderItems(string orderNo, SqlTransaction trans)
        {
            try
            {
                // The enum member is cast to int and formatted as decimal digits, because
                // Biz_Status is sent as a VarChar holding the numeric code rather than the member
                // name.
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Biz_Status", SqlDbType.VarChar, ((int)Enums.Order.OrderItemBizStatus.Sendedout).ToString("d")),
                    SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, orderNo)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_RELEASE_ORDERITEMS, parms);
                // Returns false when the order has no lines at all.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ReleaseOrderItems(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Parameters for Insert. Donate_Flag, Is_BackProcess and Biz_Status go as VarChar, Price,
        /// Quantity and Amount as Decimal, and Post_Date as DateTime.
        /// </summary>
        private SqlParameter[] GetParameters(OrderItemInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@RID", SqlDbType.Int, entity.RID),
                SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar, entity.Item_Category),
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Price", SqlDbType.Decimal, entity.Price),
                SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal, entity.Quantity),
                SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal, entity.Amount),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Waiter_Code", SqlDbType.VarChar, entity.Waiter_Code),
                SQLHelper.MakeInParam("@Waiter_Name", SqlDbType.VarChar, entity.Waiter_Name),
                SQLHelper.MakeInParam("@Zuofa", SqlDbType.VarChar, entity.Zuofa),
                SQLHelper.MakeInParam("@Donate_Flag", SqlDbType.VarChar, entity.Donate_Flag),
                SQLHelper.MakeInParam("@Is_BackProcess", SqlDbType.VarChar, entity.Is_BackProcess),
                SQLHelper.MakeInParam("@Biz_Status", SqlDbType.VarChar, entity.Biz_Status),
                SQLHelper.MakeInParam("@Post_Date", SqlDbType.DateTime, entity.Post_Date)
            };
        }
    }
}
