/*
 * Records material cost rows in the prefixed Material_Cost table and reads them back. Insert
 * writes one row on a SqlTransaction the caller owns, using parameters that GetParameters maps
 * from a MaterialCostInfo. Reads come in three forms: an unpaged list built by appending filter
 * and order text to a SELECT, a paged list handed to the stored procedure named by PRO_GETLIST,
 * and a row count. Each read takes its filter as bare condition text, without WHERE or a leading
 * AND.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Transactions;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;


namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 耗材费用单元
    /// </summary>
    public class MaterialCost : DAOBase
    {
        /// <summary>
        /// Starts every wrapped error message; for example, a failing Insert reports
        /// "DAL.MaterialCost.MaterialCost.Insert(...):" followed by the original message.
        /// </summary>
        private const string CODE_PATH = "DAL.MaterialCost.";

        #region 参数
        #region 定义表名和列参数
        /// <summary>
        /// Static, so it is read from DBConfig once, when the type is first used; later changes to
        /// DBConfig.Tb_Prefix are not seen by these statements.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;//DBConfig为数据库连接配置类，Tb_Prefix:表前缀
        #endregion

        #region 定义Sql和存储过程名称
        /// <summary>
        /// Fourteen columns are written and RID is not among them. Amount is stored as the entity
        /// gives it, and nothing here derives it from Price and Quantity.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Material_Cost(Shop_Code,Charge_ID,Charge_BizNo,Master_Item_Code,Master_Item_Name,Item_Type,Item_Category,Item_Code,Item_Name,Unit,Price,Quantity,Amount,Cost_Date)VALUES(@Shop_Code,@Charge_ID,@Charge_BizNo,@Master_Item_Code,@Master_Item_Name,@Item_Type,@Item_Category,@Item_Code,@Item_Name,@Unit,@Price,@Quantity,@Amount,@Cost_Date)";//插入记录的Sql语句
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Material_Cost";//查询记录的Sql语句
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Material_Cost";
        /// <summary>
        /// The procedure name carries the table prefix too, so the paged read calls a procedure in
        /// the same prefixed naming scheme.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        /// <summary>
        /// Instance state: Insert writes it on each call, and the unpaged GetDataList reads it.
        /// </summary>
        private SqlParameter[] parms;//参数
        #endregion
        #endregion

        #region 基于SQL语句的方法

        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns>是否成功</returns>
        public bool Insert(MaterialCostInfo entity, SqlTransaction trans)
        {
            try
            {
                //添加参数
                parms = GetParameters(entity);

                // 执行添加的SQL语句
                int count = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, this.SQL_INSERT, parms);

                // Any positive affected-row count counts as success; the row commits only when the
                // caller's transaction does.
                return count > 0;
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "MaterialCost.Insert(...):" + ex.Message); }
        }

        #region  查询记录

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询过滤条件</param>
        /// <returns>数据中列表</returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Null becomes an empty filter. These checks run before the try block, so their
            // exceptions escape unwrapped; "  and Charge_ID=1" trims and upper-cases to "AND
            // CHARGE_ID=1" and is rejected.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string filer = sqlFilter.ToUpper().Trim();

            //参数校验
            if (filer.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (filer.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            string strSQL = this.SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // For example, the filter "Charge_ID=12" gives "SELECT * FROM
                // <prefix>Material_Cost WHERE 1=1 AND Charge_ID=12".
                strSQL += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                strSQL += " ORDER BY " + orderBy;
            }

            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, strSQL, parms);
                // Only the first table of the DataSet is returned.
                return ds.Tables[0];
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "MaterialCost.GetDataList(...):" + ex.Message); }
        }


        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询过滤条件</param>
        /// <returns>数据中列表</returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            // Same normalisation and unwrapped checks as the unpaged overload, because the same
            // bare filter text goes on to the procedure.
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string filer = sqlFilter.ToUpper().Trim();

            //参数校验
            if (filer.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (filer.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }

            // The procedure receives the table name, the filter text as given (for example
            // "Shop_Code='S1'"), RID as its key field, the order text, and the page index and size
            // exactly as passed.
            SqlParameter[] prams = {
                                       SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar,Tb_Prefix + "Material_Cost"),
                                       SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar,sqlFilter),
                                       SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar,"RID"),
                                       SQLHelper.MakeInParam("@OrderBy",SqlDbType.VarChar,orderBy),
                                       SQLHelper.MakeInParam("@PageIndex",SqlDbType.Int,currPage),
                                       SQLHelper.MakeInParam("@PageSize",SqlDbType.Int,pageSize)
                                   };

            try
            {
                // Runs on the ConnectionString that this class does not declare, unlike the
                // unpaged overload, and returns the first table the procedure yields.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, this.PRO_GETLIST, prams);
                return ds.Tables[0];
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "MaterialCost.GetDataList(...):" + ex.Message); }
        }
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="sqlFilter">查询条件</param>
        /// <returns>总记录数</returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // These checks sit inside the try block, so a rejected filter comes back wrapped
                // with CODE_PATH.
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string filer = sqlFilter.ToUpper().Trim();

                //参数校验
                if (filer.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (filer.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }

                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    // Only "WHERE " is prefixed, so "Charge_ID=12" gives "SELECT COUNT(*) FROM
                    // <prefix>Material_Cost WHERE Charge_ID=12"; an empty filter counts every row.
                    sqlFilter = "WHERE " + sqlFilter;
                }
                string strSQL = this.SQL_GETLIST_CNT + " " + sqlFilter;

                // COUNT(*) yields an int, so the cast holds.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, strSQL);
            }
            catch (Exception ex)
            { throw new Exception(CODE_PATH + "MaterialCost.GetDataListCnt(...):" + ex.Message); }
        }
        #endregion

        #endregion

        #region 公共方法

        /// <summary>
        /// 数据库字段与实体类属性之间的映射关系
        /// </summary>
        /// <param name="entity">实体类</param>
        /// <returns>参数集合</returns>
        private SqlParameter[] GetParameters(MaterialCostInfo entity)
        {
            // @RID is bound from entity.RID although the insert statement never references it;
            // every other parameter name must match a placeholder in SQL_INSERT.
            SqlParameter[] parms =  { 
                           SQLHelper.MakeInParam("@RID", SqlDbType.Int,entity.RID),
                        SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar,entity.Shop_Code),
                        SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int,entity.Charge_ID),
                        SQLHelper.MakeInParam("@Charge_BizNo", SqlDbType.VarChar,entity.Charge_BizNo),
                        SQLHelper.MakeInParam("@Master_Item_Code", SqlDbType.VarChar,entity.Master_Item_Code),
                        SQLHelper.MakeInParam("@Master_Item_Name", SqlDbType.VarChar,entity.Master_Item_Name),
                        SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar,entity.Item_Type),
                        SQLHelper.MakeInParam("@Item_Category", SqlDbType.VarChar,entity.Item_Category),
                        SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar,entity.Item_Code),
                        SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar,entity.Item_Name),
                        SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar,entity.Unit),
                        SQLHelper.MakeInParam("@Price", SqlDbType.Decimal,entity.Price),
                        SQLHelper.MakeInParam("@Quantity", SqlDbType.Decimal,entity.Quantity),
                        SQLHelper.MakeInParam("@Amount", SqlDbType.Decimal,entity.Amount),
                    SQLHelper.MakeInParam("@Cost_Date", SqlDbType.DateTime,entity.Cost_Date) };
            return parms;
        }
        /// <summary>
        /// 获取主键参数
        /// </summary>
        /// <param name="rID">主键ID</param>
        /// <returns>参数集合</returns>
        private SqlParameter[] GetKeyParameter(int rID)
        {
            SqlParameter[] parms =  { SQLHelper.MakeInParam("@RID", SqlDbType.Int,rID) };
            return parms;
        }
        #endregion
    }
}
