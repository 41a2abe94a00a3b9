/*
 * Reads and writes consumption charge bill headers in Charge_Master and derives filtered totals
 * and a payment listing from them. Insert, UpdateBillStatus and UpdateCXBizNo run on a caller's
 * transaction, so a header and related writes commit or roll back together; every other method
 * runs on its own connection. Single-row reads fill the entity through FillEntity, and
 * caller-written filters pass the rule against a leading WHERE or AND, inline or through
 * CheckFilter, before being appended. Database errors are rethrown with the class path and method
 * name in front of the message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Consume;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Consume
{
    /// <summary>
    /// 消费收银单(ChargeMaster)
    /// </summary>
    public class ChargeMaster : DAOBase
    {
        /// <summary>
        /// Message prefix for rethrown errors, e.g. "DAL.ChargeMaster.Insert(...):" followed by the
        /// database error text.
        /// </summary>
        private const string CODE_PATH = "DAL.ChargeMaster.";
        /// <summary>
        /// Copied from DBConfig once, when the type is initialised; every instance SQL string in
        /// this class is built from this copy at construction.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// One batch of two statements: the INSERT, then SELECT SCOPE_IDENTITY(), which yields the
        /// identity created by this insert in the same scope, so identities made by triggers in
        /// other scopes do not change the returned id.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Charge_Master(Shop_Code,Shop_Name,Charge_Biz_Type,BizNo,Order_No,Order_Type,Order_SequenceNo,Table_No,Sub_Table_Nos,CardNo,MemberID,Name,Sex,MobileNo,Operate_Date,Operator_Code,Operator_Name,Costs,Charges,Discounts,PayAmount,Cost_Points,Donate_Points,SK_Amount,ZL_Amount,PayType_Desc,Customer_Type,Gift_Desc,Member_PointCardID,PointCard_ConsumeQuantity,PointCard_ID,PointCard_Name,Remark,Bill_Status,Bill_Type,BCX_BizNo,CX_BizNo,Settle_Account_Flag,DebtCustomerName,DebtMobileNo,Invoice_Gived)VALUES(@Shop_Code,@Shop_Name,@Charge_Biz_Type,@BizNo,@Order_No,@Order_Type,@Order_SequenceNo,@Table_No,@Sub_Table_Nos,@CardNo,@MemberID,@Name,@Sex,@MobileNo,@Operate_Date,@Operator_Code,@Operator_Name,@Costs,@Charges,@Discounts,@PayAmount,@Cost_Points,@Donate_Points,@SK_Amount,@ZL_Amount,@PayType_Desc,@Customer_Type,@Gift_Desc,@Member_PointCardID,@PointCard_ConsumeQuantity,@PointCard_ID,@PointCard_Name,@Remark,@Bill_Status,@Bill_Type,@BCX_BizNo,@CX_BizNo,@Settle_Account_Flag,@DebtCustomerName,@DebtMobileNo,@Invoice_Gived);SELECT SCOPE_IDENTITY() AS ID";
        #endregion
        public bool Insert(ChargeMasterInfo entity, SqlTransaction trans, out int newId)
        {
            // Set before the try so the out value is defined on every path that returns.
            newId = 0;
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                object id = SQLHelper.ExecuteScalar(trans, CommandType.Text, SQL_INSERT, parms);
                // ExecuteScalar returns the first column of the first row, here the ID from
                // SCOPE_IDENTITY; a null or DBNull result leaves newId at 0 and the method returns
                // false.
                if (id != null && id != DBNull.Value)
                {
                    // SCOPE_IDENTITY comes back as a numeric value, so it is converted; e.g. a new
                    // Charge_ID of 1024 sets newId to 1024 and the method returns true.
                    newId = Convert.ToInt32(id);
                }
                return newId > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Charge_Master WHERE Charge_ID=@Charge_ID";
        #endregion
        public ChargeMasterInfo GetEntity(int charge_ID)
        {
            // Created up front and returned even when no row matches, so callers get an unfilled
            // object rather than null and must inspect its fields to tell the two cases apart.
            ChargeMasterInfo entity = new ChargeMasterInfo();
            try
            {
                // Runs on its own DBConfig connection, outside any transaction, with the single
                // key parameter from GetKeyParameter.
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(charge_ID));
                if (reader.Read())
                {
                    // Only the first row is read; Charge_ID is the lookup key, so more than one
                    // row is not expected.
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
        private string SQL_GETLIST = "SELECT * FROM " + Tb_Prefix + "Charge_Master";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // Same prefix rule as CheckFilter, written out inline.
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
                // Example: filter "Shop_Code='01'" with orderBy "Operate_Date DESC" gives SELECT *
                // FROM {prefix}Charge_Master WHERE 1=1 AND Shop_Code='01' ORDER BY Operate_Date
                // DESC.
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
        /// The same paging procedure that ChargeItem calls, here pointed at Charge_Master with
        /// Charge_ID as the key column.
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
            // The filter goes to the procedure without a WHERE keyword; currPage and pageSize are
            // passed through unchecked.
            SqlParameter[] paramSearch = new SqlParameter[]
            {
                SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix + "Charge_Master"),
                SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "Charge_ID"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the ConnectionString inherited from DAOBase, while the unpaged overload
                // uses DBConfig.ConnectionString; only the first result table is returned.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Charge_Master";
        #endregion
        /// <summary>
        /// Counts the rows that a given filter selects, using the same filter text that GetDataList
        /// accepts.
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
                // Here the filter follows WHERE directly, without the "1=1 AND" that GetDataList
                // inserts; the resulting condition is the same, e.g. SELECT COUNT(*) FROM
                // {prefix}Charge_Master WHERE Shop_Code='01'.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // COUNT(*) always yields one row, so the scalar is never null; with an empty
                // filter it counts the whole table.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        #region SQL_UPDATEBILLSTATUS
        private string SQL_UPDATEBILLSTATUS = "UPDATE " + Tb_Prefix + "Charge_Master SET Bill_Status=@Bill_Status WHERE Charge_ID=@Charge_ID";
        #endregion
        /// <summary>
        /// Changes only Bill_Status of the bill with that Charge_ID inside the caller's
        /// transaction; false means no row has that key.
        /// </summary>
        public bool UpdateBillStatus(int key, string bill_Status, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, bill_Status),
                    SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATEBILLSTATUS, parms);
                // A missing key returns false instead of throwing, so callers must check the
                // result to notice it.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateBillStatus(...):" + ex.Message);
            }
        }

        #region SQL_UPDATECXBIZNO
        private string SQL_UPDATECXBIZNO = "UPDATE " + Tb_Prefix + "Charge_Master SET CX_BizNo=@CX_BizNo WHERE Charge_ID=@Charge_ID";
        #endregion
        /// <summary>
        /// Sets only CX_BizNo of the bill with that Charge_ID, on the caller's transaction; false
        /// means no row has that key.
        /// </summary>
        public bool UpdateCXBizNo(int key, string cX_BizNo, SqlTransaction trans)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, cX_BizNo),
                    SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_UPDATECXBIZNO, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateCXBizNo(...):" + ex.Message);
            }
        }

        #region SQL_GETENTITY_BY_BIZNO
        private string SQL_GETENTITY_BY_BIZNO = "SELECT * FROM " + Tb_Prefix + "Charge_Master WHERE BizNo=@BizNo";
        #endregion
        /// <summary>
        /// Same contract as GetEntity but keyed by BizNo: an unfilled entity when nothing matches,
        /// and if several rows share a BizNo only the first one the server returns is filled, with
        /// no ORDER BY to fix which one that is.
        /// </summary>
        public ChargeMasterInfo GetEntityByBizNo(string bizNo)
        {
            ChargeMasterInfo entity = new ChargeMasterInfo();
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo)
                };
                // Own DBConfig connection, outside any transaction.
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

        #region SQL_UPDATE_INVOICEGIVED
        private string SQL_UPDATE_INVOICEGIVED = "UPDATE " + Tb_Prefix + "Charge_Master SET Invoice_Gived=@Invoice_Gived WHERE Charge_ID=@Charge_ID";
        #endregion
        /// <summary>
        /// Unlike the other updates, this one takes no transaction and runs on its own DBConfig
        /// connection, so the change stands on its own once the statement finishes.
        /// </summary>
        public bool UpdateInvoiceGivedFlag(int key, string invoice_Gived)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Invoice_Gived", SqlDbType.VarChar, invoice_Gived),
                    SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, key)
                };
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_INVOICEGIVED, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateInvoiceGivedFlag(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 当前筛选条件下的总消费额、总优惠、总应收（Charges）、总实收（PayAmount）
        /// </summary>
        #region SQL_GET_TOTALCHARGES
        private string SQL_GET_TOTALCHARGES = "SELECT ISNULL(SUM(Costs),0) AS TotalCosts,ISNULL(SUM(Discounts),0) AS TotalDiscounts,ISNULL(SUM(Charges),0) AS TotalCharges,ISNULL(SUM(PayAmount),0) AS TotalPayAmount FROM " + Tb_Prefix + "Charge_Master";
        #endregion
        /// <summary>
        /// Returns four sums over the bills selected by sqlFilter, all from one query, so they
        /// always describe the same set of rows.
        /// </summary>
        public void GetTotalCharges(string sqlFilter, out decimal totalCosts, out decimal totalDiscounts, out decimal totalCharges, out decimal totalPayAmount)
        {
            // Outputs start at 0 so they are assigned before anything can throw and keep 0 if no
            // row is read.
            totalCosts = 0;
            totalDiscounts = 0;
            totalCharges = 0;
            totalPayAmount = 0;
            // CheckFilter turns null into empty and throws on a leading WHERE or AND, so an empty
            // filter sums the whole table.
            sqlFilter = CheckFilter(sqlFilter);
            string sql = SQL_GET_TOTALCHARGES;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, sql);
                // An aggregate query without GROUP BY returns one row even when nothing matches,
                // and ISNULL turns empty sums into 0; e.g. two matching bills with Costs 100 and
                // 50 and Discounts 10 and 0 give totalCosts 150 and totalDiscounts 10.
                if (reader.Read())
                {
                    totalCosts = Convert.ToDecimal(reader["TotalCosts"]);
                    totalDiscounts = Convert.ToDecimal(reader["TotalDiscounts"]);
                    totalCharges = Convert.ToDecimal(reader["TotalCharges"]);
                    totalPayAmount = Convert.ToDecimal(reader["TotalPayAmount"]);
                }
                reader.Close();
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetTotalCharges(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 收银单的支付明细（每行一条支付记录，带所属收银单的主要列）；
        /// PayAmount 为该支付方式的金额，筛选与排序可用收银单的列
        /// </summary>
        #region SQL_GET_PAYMENT_LIST
        private string SQL_GET_PAYMENT_LIST = "SELECT * FROM (SELECT p.RID AS Payment_ID,p.PayType_Code,p.PayType_Name,p.PayAmount,p.Certificate_No,m.Charge_ID,m.Shop_Code,m.Shop_Name,m.Charge_Biz_Type,m.BizNo,m.Order_No,m.Order_Type,m.Table_No,m.CardNo,m.MemberID,m.Name,m.MobileNo,m.Operate_Date,m.Operator_Code,m.Operator_Name,m.Customer_Type,m.Bill_Status,m.Bill_Type,m.Settle_Account_Flag,m.Settle_Account_ID FROM " + Tb_Prefix + "Charge_Payments p INNER JOIN " + Tb_Prefix + "Charge_Master m ON p.MasterID=m.Charge_ID) AS T";
        #endregion
        public DataTable GetPaymentDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = CheckFilter(sqlFilter);
            // Because the join sits inside the derived table T, the filter and orderBy use its
            // output names, such as Payment_ID, PayType_Code or Shop_Code, without the p. or m.
            // aliases. A bill with three payment rows appears three times, and a bill without
            // payments not at all, since the join is INNER.
            string sql = SQL_GET_PAYMENT_LIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // Example: filter "PayType_Code='01'" gives ...) AS T WHERE PayType_Code='01'.
                sql += " WHERE " + sqlFilter;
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
                throw new Exception(CODE_PATH + "GetPaymentDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Shared form of the prefix rule used by GetTotalCharges and GetPaymentDataList: null
        /// becomes empty, text whose trimmed upper-case form starts with WHERE or AND throws, and
        /// otherwise the original, untrimmed string is returned for appending.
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
        /// Copies one reader row into the entity. Text columns go through ToString, so NULL becomes
        /// an empty string; numeric and date columns are assigned only when not NULL, so for those
        /// the entity keeps the value it was created with. Every named column must be present in
        /// the row, which holds for the SELECT * queries that call this.
        /// </summary>
        private void FillEntity(ChargeMasterInfo entity, IDataRecord reader)
        {
            if (reader["Charge_ID"] != DBNull.Value) { entity.Charge_ID = Convert.ToInt32(reader["Charge_ID"]); }
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Shop_Name = reader["Shop_Name"].ToString();
            entity.Charge_Biz_Type = reader["Charge_Biz_Type"].ToString();
            entity.BizNo = reader["BizNo"].ToString();
            entity.Order_No = reader["Order_No"].ToString();
            entity.Order_Type = reader["Order_Type"].ToString();
            entity.Order_SequenceNo = reader["Order_SequenceNo"].ToString();
            entity.Table_No = reader["Table_No"].ToString();
            entity.Sub_Table_Nos = reader["Sub_Table_Nos"].ToString();
            entity.CardNo = reader["CardNo"].ToString();
            entity.MemberID = reader["MemberID"].ToString();
            entity.Name = reader["Name"].ToString();
            entity.Sex = reader["Sex"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            if (reader["Operate_Date"] != DBNull.Value) { entity.Operate_Date = Convert.ToDateTime(reader["Operate_Date"]); }
            entity.Operator_Code = reader["Operator_Code"].ToString();
            entity.Operator_Name = reader["Operator_Name"].ToString();
            if (reader["Costs"] != DBNull.Value) { entity.Costs = Convert.ToDecimal(reader["Costs"]); }
            if (reader["Charges"] != DBNull.Value) { entity.Charges = Convert.ToDecimal(reader["Charges"]); }
            if (reader["Discounts"] != DBNull.Value) { entity.Discounts = Convert.ToDecimal(reader["Discounts"]); }
            if (reader["PayAmount"] != DBNull.Value) { entity.PayAmount = Convert.ToDecimal(reader["PayAmount"]); }
            // Points and point-card quantities are read as Int, unlike the money columns, which
            // are read as Decimal.
            if (reader["Cost_Points"] != DBNull.Value) { entity.Cost_Points = Convert.ToInt32(reader["Cost_Points"]); }
            if (reader["Donate_Points"] != DBNull.Value) { entity.Donate_Points = Convert.ToInt32(reader["Donate_Points"]); }
            if (reader["SK_Amount"] != DBNull.Value) { entity.SK_Amount = Convert.ToDecimal(reader["SK_Amount"]); }
            if (reader["ZL_Amount"] != DBNull.Value) { entity.ZL_Amount = Convert.ToDecimal(reader["ZL_Amount"]); }
            entity.PayType_Desc = reader["PayType_Desc"].ToString();
            entity.Customer_Type = reader["Customer_Type"].ToString();
            entity.Gift_Desc = reader["Gift_Desc"].ToString();
            if (reader["Member_PointCardID"] != DBNull.Value) { entity.Member_PointCardID = Convert.ToInt32(reader["Member_PointCardID"]); }
            if (reader["PointCard_ConsumeQuantity"] != DBNull.Value) { entity.PointCard_ConsumeQuantity = Convert.ToInt32(reader["PointCard_ConsumeQuantity"]); }
            entity.PointCard_ID = reader["PointCard_ID"].ToString();
            entity.PointCard_Name = reader["PointCard_Name"].ToString();
            entity.Remark = reader["Remark"].ToString();
            entity.Bill_Status = reader["Bill_Status"].ToString();
            entity.Bill_Type = reader["Bill_Type"].ToString();
            entity.BCX_BizNo = reader["BCX_BizNo"].ToString();
            entity.CX_BizNo = reader["CX_BizNo"].ToString();
            entity.Settle_Account_Flag = reader["Settle_Account_Flag"].ToString();
            entity.DebtCustomerName = reader["DebtCustomerName"].ToString();
            entity.DebtMobileNo = reader["DebtMobileNo"].ToString();
            entity.Invoice_Gived = reader["Invoice_Gived"].ToString();
        }

        /// <summary>
        /// One typed parameter per placeholder in SQL_INSERT: counts, point values and ids as Int,
        /// amounts as Decimal, Operate_Date as DateTime, and everything else as VarChar.
        /// </summary>
        private SqlParameter[] GetParameters(ChargeMasterInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, entity.Charge_ID),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name", SqlDbType.VarChar, entity.Shop_Name),
                SQLHelper.MakeInParam("@Charge_Biz_Type", SqlDbType.VarChar, entity.Charge_Biz_Type),
                SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, entity.BizNo),
                SQLHelper.MakeInParam("@Order_No", SqlDbType.VarChar, entity.Order_No),
                SQLHelper.MakeInParam("@Order_Type", SqlDbType.VarChar, entity.Order_Type),
                SQLHelper.MakeInParam("@Order_SequenceNo", SqlDbType.VarChar, entity.Order_SequenceNo),
                SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, entity.Table_No),
                SQLHelper.MakeInParam("@Sub_Table_Nos", SqlDbType.VarChar, entity.Sub_Table_Nos),
                SQLHelper.MakeInParam("@CardNo", SqlDbType.VarChar, entity.CardNo),
                SQLHelper.MakeInParam("@MemberID", SqlDbType.VarChar, entity.MemberID),
                SQLHelper.MakeInParam("@Name", SqlDbType.VarChar, entity.Name),
                SQLHelper.MakeInParam("@Sex", SqlDbType.VarChar, entity.Sex),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Operate_Date", SqlDbType.DateTime, entity.Operate_Date),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                SQLHelper.MakeInParam("@Costs", SqlDbType.Decimal, entity.Costs),
                SQLHelper.MakeInParam("@Charges", SqlDbType.Decimal, entity.Charges),
                SQLHelper.MakeInParam("@Discounts", SqlDbType.Decimal, entity.Discounts),
                SQLHelper.MakeInParam("@PayAmount", SqlDbType.Decimal, entity.PayAmount),
                SQLHelper.MakeInParam("@Cost_Points", SqlDbType.Int, entity.Cost_Points),
                SQLHelper.MakeInParam("@Donate_Points", SqlDbType.Int, entity.Donate_Points),
                SQLHelper.MakeInParam("@SK_Amount", SqlDbType.Decimal, entity.SK_Amount),
                SQLHelper.MakeInParam("@ZL_Amount", SqlDbType.Decimal, entity.ZL_Amount),
                SQLHelper.MakeInParam("@PayType_Desc", SqlDbType.VarChar, entity.PayType_Desc),
                SQLHelper.MakeInParam("@Customer_Type", SqlDbType.VarChar, entity.Customer_Type),
                SQLHelper.MakeInParam("@Gift_Desc", SqlDbType.VarChar, entity.Gift_Desc),
                SQLHelper.MakeInParam("@Member_PointCardID", SqlDbType.Int, entity.Member_PointCardID),
                SQLHelper.MakeInParam("@PointCard_ConsumeQuantity", SqlDbType.Int, entity.PointCard_ConsumeQuantity),
                SQLHelper.MakeInParam("@PointCard_ID", SqlDbType.VarChar, entity.PointCard_ID),
                SQLHelper.MakeInParam("@PointCard_Name", SqlDbType.VarChar, entity.PointCard_Name),
                SQLHelper.MakeInParam("@Remark", SqlDbType.VarChar, entity.Remark),
                SQLHelper.MakeInParam("@Bill_Status", SqlDbType.VarChar, entity.Bill_Status),
                SQLHelper.MakeInParam("@Bill_Type", SqlDbType.VarChar, entity.Bill_Type),
                SQLHelper.MakeInParam("@BCX_BizNo", SqlDbType.VarChar, entity.BCX_BizNo),
                SQLHelper.MakeInParam("@CX_BizNo", SqlDbType.VarChar, entity.CX_BizNo),
                SQLHelper.MakeInParam("@Settle_Account_Flag", SqlDbType.VarChar, entity.Settle_Account_Flag),
                SQLHelper.MakeInParam("@DebtCustomerName", SqlDbType.VarChar, entity.DebtCustomerName),
                SQLHelper.MakeInParam("@DebtMobileNo", SqlDbType.VarChar, entity.DebtMobileNo),
                SQLHelper.MakeInParam("@Invoice_Gived", SqlDbType.VarChar, entity.Invoice_Gived)
            };
        }

        private SqlParameter[] GetKeyParameter(int charge_ID)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, charge_ID)
            };
        }
    }
}
