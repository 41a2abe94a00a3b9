/*
 * Data access for the checkout bill tables. ChargeTableBase holds the table name
 * (DBConfig.Tb_Prefix plus the given suffix) and the key field. It supplies filtered lists, a
 * paged list through the stored procedure named in PRO_GETLIST, row counts, column sums and
 * row-to-entity mapping, while the four subclasses only name their table and key. ChargeMaster
 * adds single-bill reads by Charge_ID or BizNo, totals, a bill-with-payments listing, and column
 * updates that run inside a caller's transaction. Filters are raw SQL conditions appended after
 * WHERE; CheckFilter rejects a filter that itself starts with WHERE or AND.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using LanlaRia.PrintService.Main.ClassLib.Config;
using LanlaRia.PrintService.Main.ClassLib.Model.Consume;

namespace LanlaRia.PrintService.Main.ClassLib.DataAccess.Consume
{
    /// <summary>
    /// Lists and sums over one charge table (a checkout bill's master, items, payments or gifts),
    /// in the shape every data class of this library has.
    /// </summary>
    public abstract class ChargeTableBase : DAOBase
    {
        protected static string Tb_Prefix = DBConfig.Tb_Prefix;
        protected string PRO_GETLIST = Tb_Prefix + "Pager201301";
        /// <summary>
        /// Reassigned by every call that builds parameters, so it only holds the most recent call's
        /// set.
        /// </summary>
        protected SqlParameter[] parms;
        private readonly string tableName;
        private readonly string keyFieldName;
        private readonly string codePath;

        protected ChargeTableBase(string tableName, string keyFieldName)
        {
            this.tableName = Tb_Prefix + tableName;
            this.keyFieldName = keyFieldName;
            // GetType() gives the concrete subclass, so error messages read, for example,
            // DAL.ChargeItem.GetDataList(...):
            this.codePath = "DAL." + GetType().Name + ".";
        }

        protected string TableName { get { return tableName; } }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            string sqlString = "SELECT * FROM " + tableName;
            // CheckFilter runs before the try, so a filter beginning with WHERE or AND throws
            // without the codePath prefix. A null filter becomes empty and adds no WHERE clause.
            if (!string.IsNullOrEmpty(CheckFilter(sqlFilter))) { sqlString += " WHERE 1=1 AND " + sqlFilter; }
            if (!string.IsNullOrEmpty(orderBy)) { sqlString += " ORDER BY " + orderBy; }
            try
            {
                return SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlString).Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(codePath + "GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Paging is done by the stored procedure. It receives the table, the checked filter, the
        /// key field, the order (null sent as empty), the page index and the page size.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                parms = new SqlParameter[6];
                parms[0] = SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, tableName);
                parms[1] = SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, CheckFilter(sqlFilter));
                parms[2] = SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, keyFieldName);
                parms[3] = SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy ?? string.Empty);
                parms[4] = SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage);
                parms[5] = SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize);
                return SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms).Tables[0];
            }
            catch (Exception ex)
            {
                throw new Exception(codePath + "GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            string sqlString = "SELECT COUNT(*) FROM " + tableName;
            if (!string.IsNullOrEmpty(CheckFilter(sqlFilter))) { sqlString += " WHERE " + sqlFilter; }
            try
            {
                // COUNT(*) comes back as an int, which this cast requires.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sqlString);
            }
            catch (Exception ex)
            {
                throw new Exception(codePath + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>The sums of the given columns over the rows that match the filter.</summary>
        protected decimal[] GetSums(string sqlFilter, params string[] columns)
        {
            // One SUM per column, in the given order. Columns Costs and Discounts give SELECT
            // SUM(Costs), SUM(Discounts) FROM the table, and result i belongs to columns[i].
            string sqlString = "SELECT SUM(" + string.Join("), SUM(", columns) + ") FROM " + tableName;
            if (!string.IsNullOrEmpty(CheckFilter(sqlFilter))) { sqlString += " WHERE " + sqlFilter; }
            DataTable dtb = SQLHelper.ExecuteDataset(ConnectionString, CommandType.Text, sqlString).Tables[0];
            decimal[] sums = new decimal[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                // SUM over no matching rows yields NULL, which leaves that entry at 0.
                if (dtb.Rows.Count > 0 && dtb.Rows[0][i] != DBNull.Value) { sums[i] = Convert.ToDecimal(dtb.Rows[0][i]); }
            }
            return sums;
        }

        /// <summary>Fills an entity's properties from the row's columns of the same name.</summary>
        protected static T ToEntity<T>(DataTable dtb) where T : new()
        {
            T entity = new T();
            // Only the first row is read. With no rows, a new default entity is returned instead
            // of null.
            if (dtb.Rows.Count == 0) { return entity; }
            foreach (DataColumn column in dtb.Columns)
            {
                PropertyInfo property = typeof(T).GetProperty(column.ColumnName);
                object value = dtb.Rows[0][column];
                // Columns without a writable property of the same name, and null values, are
                // passed over, so those properties keep their defaults.
                if (property == null || !property.CanWrite || value == DBNull.Value) { continue; }
                // The column value is converted to the property's declared type before it is set.
                property.SetValue(entity, Convert.ChangeType(value, property.PropertyType), null);
            }
            return entity;
        }

        private static string CheckFilter(string sqlFilter)
        {
            sqlFilter = sqlFilter ?? string.Empty;
            // The test runs on an upper-cased, trimmed copy, so both " and x=1" and "Where x=1"
            // are refused. The caller's text is returned unchanged.
            string sqlFilter2 = sqlFilter.ToUpper().Trim();
            if (sqlFilter2.StartsWith("WHERE")) { throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！"); }
            if (sqlFilter2.StartsWith("AND")) { throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！"); }
            return sqlFilter;
        }
    }

    /// <summary>The checkout bills (va_Charge_Master).</summary>
    public class ChargeMaster : ChargeTableBase
    {
        public ChargeMaster() : base("Charge_Master", "Charge_ID") { }

        public bool UpdateBizNo(string bizNo, int chargeID, SqlTransaction trans)
        {
            return Update("BizNo", bizNo, chargeID, trans);
        }

        public bool UpdateBillStatus(int key, string billStatus, SqlTransaction trans)
        {
            return Update("Bill_Status", billStatus, key, trans);
        }

        public bool UpdateCXBizNo(int key, string cxBizNo, SqlTransaction trans)
        {
            return Update("CX_BizNo", cxBizNo, key, trans);
        }

        public ChargeMasterInfo GetEntity(int charge_ID)
        {
            return ToEntity<ChargeMasterInfo>(SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text,
                "SELECT * FROM " + TableName + " WHERE Charge_ID=@Charge_ID", SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, charge_ID)).Tables[0]);
        }

        public ChargeMasterInfo GetEntityByBizNo(string bizNo)
        {
            return ToEntity<ChargeMasterInfo>(SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text,
                "SELECT * FROM " + TableName + " WHERE BizNo=@BizNo", SQLHelper.MakeInParam("@BizNo", SqlDbType.VarChar, bizNo)).Tables[0]);
        }

        public void GetTotalCharges(string sqlFilter, out decimal totalCosts, out decimal totalDiscounts, out decimal totalCharges, out decimal totalPayAmount)
        {
            // Sums come back in the order requested: Costs, Discounts, Charges, PayAmount. With no
            // matching bill, all four are 0.
            decimal[] sums = GetSums(sqlFilter, "Costs", "Discounts", "Charges", "PayAmount");
            totalCosts = sums[0]; totalDiscounts = sums[1]; totalCharges = sums[2]; totalPayAmount = sums[3];
        }

        /// <summary>The payments of the bills that match the filter (columns of the bill and of the payment).</summary>
        public DataTable GetPaymentDataList(string sqlFilter, string orderBy)
        {
            // Each payment yields a row that repeats its bill's columns. The payment's code, name
            // and amount are renamed with a Payment_ prefix so they can't clash with the bill's
            // own PayAmount. Wrapping the join in a derived table lets the filter and the order
            // refer to those aliases.
            string sqlString = "SELECT * FROM (SELECT m.*, p.PayType_Code AS Payment_PayType_Code, p.PayType_Name AS Payment_PayType_Name, p.PayAmount AS Payment_PayAmount, p.Certificate_No FROM "
                + TableName + " m INNER JOIN " + Tb_Prefix + "Charge_Payments p ON p.MasterID=m.Charge_ID) AS T";
            // Unlike the base methods, this filter is not passed through CheckFilter.
            if (!string.IsNullOrEmpty(sqlFilter)) { sqlString += " WHERE " + sqlFilter; }
            if (!string.IsNullOrEmpty(orderBy)) { sqlString += " ORDER BY " + orderBy; }
            return SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sqlString).Tables[0];
        }

        /// <summary>
        /// The column name is spliced into the statement; only the fixed names passed by the three
        /// Update methods above reach it. The value and key go in as parameters. The command runs
        /// on the caller's transaction, so commit or rollback stays with the caller. Returns true
        /// when at least one row changed.
        /// </summary>
        private bool Update(string column, string value, int chargeID, SqlTransaction trans)
        {
            parms = new SqlParameter[2];
            parms[0] = SQLHelper.MakeInParam("@Value", SqlDbType.VarChar, value);
            parms[1] = SQLHelper.MakeInParam("@Charge_ID", SqlDbType.Int, chargeID);
            return SQLHelper.ExecuteNonQuery(trans, CommandType.Text, "UPDATE " + TableName + " SET " + column + "=@Value WHERE Charge_ID=@Charge_ID", parms) > 0;
        }
    }

    /// <summary>The items of the checkout bills (va_Charge_Items, MasterID = Charge_ID).</summary>
    public class ChargeItem : ChargeTableBase
    {
        public ChargeItem() : base("Charge_Items", "RID") { }

        public void GetTotalCharges(string sqlFilter, out decimal totalCharges)
        {
            // Charges summed over the matching item rows, or 0 when none match.
            totalCharges = GetSums(sqlFilter, "Charges")[0];
        }
    }

    /// <summary>The payments of the checkout bills (va_Charge_Payments, MasterID = Charge_ID).</summary>
    public class ChargePayment : ChargeTableBase
    {
        public ChargePayment() : base("Charge_Payments", "RID") { }
    }

    /// <summary>The gifts handed out with the checkout bills (va_Charge_Gifts, MasterID = Charge_ID).</summary>
    public class ChargeGift : ChargeTableBase
    {
        public ChargeGift() : base("Charge_Gifts", "RID") { }
    }
}
