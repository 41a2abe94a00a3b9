/*
 * Reads and writes the prefixed Gift_Dict table of gift items: inserting an item, checking whether
 * a name is already used in a shop, and listing items either in full or limited to the first N
 * rows. GetMaxItemCode reads the highest numeric Item_Code across Gift_Dict and ChargeItem_Dict
 * through DBUtils, so one value covers both tables. Both list methods validate the filter with
 * CheckFilter before composing SQL. Every database failure is rethrown with a class-and-method
 * prefix.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Gift;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Gift
{
    /// <summary>
    /// 礼品字典(GiftDict)
    /// </summary>
    public class GiftDict : DAOBase
    {
        private const string CODE_PATH = "DAL.GiftDict.";
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// Item_Code is supplied by the caller, and no identity is read back. Insert therefore
        /// reports only whether a row was written.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Gift_Dict(Item_Code,Item_Name,Input_Code,Item_Type,Category_Code,Unit,Purchase_Price,Cost_Points,Remark,Status,Shop_Code,Create_Date,Operator_Code,Operator_Name)VALUES(@Item_Code,@Item_Name,@Input_Code,@Item_Type,@Category_Code,@Unit,@Purchase_Price,@Cost_Points,@Remark,@Status,@Shop_Code,@Create_Date,@Operator_Code,@Operator_Name)";
        #endregion
        public bool Insert(GiftDictInfo entity)
        {
            try
            {
                // GetParameters supplies one parameter per placeholder above. True means at least
                // one row was affected.
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, GetParameters(entity));
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 同一门店（或全局）下是否已有同名礼品
        /// </summary>
        #region SQL_EXISTS_BY_NAME
        private string SQL_EXISTS_BY_NAME = "SELECT COUNT(*) FROM " + Tb_Prefix + "Gift_Dict WHERE Shop_Code=@Shop_Code AND Item_Name=@Item_Name";
        #endregion
        public bool ExistsByName(string shopCode, string item_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, item_Name)
                };
                // COUNT(*) returns exactly one row, so the scalar is always a number, and any
                // positive count means the name is taken. Both columns must match exactly, so the
                // same name under a different Shop_Code does not count.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_NAME, parms)) > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 当前礼品与收费项目中最大的数字编码（礼品与收费项目共用库存表，编码不能重复）
        /// </summary>
        public int GetMaxItemCode()
        {
            try
            {
                // isGetNext is false, so these are raw maxima, each 0 when its table is empty.
                int giftMax = DBUtils.GetMaxValue(Tb_Prefix + "Gift_Dict", "Item_Code", false);
                int chargeItemMax = DBUtils.GetMaxValue(Tb_Prefix + "ChargeItem_Dict", "Item_Code", false);
                // Example: a Gift_Dict maximum of 120 and a ChargeItem_Dict maximum of 87 give
                // 120. This method does not add 1 for a next code.
                return Math.Max(giftMax, chargeItemMax);
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetMaxItemCode(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Gift_Dict";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // CheckFilter runs before the try block, so its rejection messages reach the caller
            // without the CODE_PATH prefix.
            sqlFilter = CheckFilter(sqlFilter);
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

        #region SQL_GET_TOPX_LIST
        private string SQL_GET_TOPX_LIST = "SELECT TOP {0} * FROM " + Tb_Prefix + "Gift_Dict";
        #endregion
        public DataTable GetTopXDataList(int topNumber, string sqlFilter, string orderBy)
        {
            sqlFilter = CheckFilter(sqlFilter);
            // Example: topNumber 5 gives SELECT TOP 5 * FROM <prefix>Gift_Dict, followed by the
            // optional WHERE and ORDER BY. SQL Server applies TOP after sorting, so with an order
            // the first five sorted rows come back; without one, which five is not defined.
            string sql = string.Format(SQL_GET_TOPX_LIST, topNumber.ToString());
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
                throw new Exception(CODE_PATH + "GetTopXDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Null becomes empty. A filter whose upper-cased, trimmed text starts with WHERE or AND
        /// throws, because both list methods already add 'WHERE 1=1 AND' themselves.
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
        /// Builds fourteen parameters, one per INSERT placeholder, bound by name. Purchase_Price
        /// goes as Decimal, Cost_Points as Int and Create_Date as DateTime; the rest go as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(GiftDictInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Item_Code", SqlDbType.VarChar, entity.Item_Code),
                SQLHelper.MakeInParam("@Item_Name", SqlDbType.VarChar, entity.Item_Name),
                SQLHelper.MakeInParam("@Input_Code", SqlDbType.VarChar, entity.Input_Code),
                SQLHelper.MakeInParam("@Item_Type", SqlDbType.VarChar, entity.Item_Type),
                SQLHelper.MakeInParam("@Category_Code", SqlDbType.VarChar, entity.Category_Code),
                SQLHelper.MakeInParam("@Unit", SqlDbType.VarChar, entity.Unit),
                SQLHelper.MakeInParam("@Purchase_Price", SqlDbType.Decimal, entity.Purchase_Price),
                SQLHelper.MakeInParam("@Cost_Points", SqlDbType.Int, entity.Cost_Points),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Create_Date", SqlDbType.DateTime, entity.Create_Date),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name)
            };
        }
    }
}
