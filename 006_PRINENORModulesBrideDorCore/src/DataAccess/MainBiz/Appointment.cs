/*
 * Reads and writes rows of the prefixed Appointments table in SQL Server through SQLHelper, moving
 * values between AppointmentInfo objects and SQL parameters. The SQL text is held in instance
 * fields built from the static table prefix. GetParameters and GetKeyParameter build the parameter
 * arrays that Insert, Update, Delete and GetEntity bind. Insert runs inside a transaction the
 * caller supplies, while the other methods open their own connection from a connection string.
 * CxAppointment fills the Cx_ columns of one row and sets its Status to '2'. Failures are rethrown
 * as new exceptions whose message starts with CODE_PATH and the method name.
 */
using System;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using VA.Utils;
using System.Data.SqlClient;
using System.Data;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.MainBiz
{
    /// <summary>
    /// Derives from DAOBase, which is where the unqualified ConnectionString used by the paged list
    /// and count methods comes from.
    /// </summary>
    public class Appointment : DAOBase
    {
        /// <summary>
        /// Prefix for exception messages; with the method text added it gives, for example,
        /// "DAL.Appointment.Appointment.Insert(...):" followed by the original message.
        /// </summary>
        private const string CODE_PATH = "DAL.Appointment.";
        /// <summary>
        /// Static, so it is copied from DBConfig once when the type is initialised, before any
        /// instance SQL field below is built; a later reassignment of DBConfig.Tb_Prefix does not
        /// reach these strings.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        /// <summary>
        /// 执行SQL语句的参数
        /// </summary>
        private SqlParameter[] parms;
        /// <summary>
        /// The column list and the VALUES list are in the same order. RID is in neither list, so
        /// Insert never writes it. A new column must be added to both lists and to GetParameters.
        /// </summary>
        private string SQL_INSERT = @"INSERT INTO " + Tb_Prefix + "Appointments("
                                    + "Shop_Code,"
                                    + "Shop_Name,"
                                    + "Table_No,"
                                    + "Customer_Name,"
                                    + "MobileNo,"
                                    + "Customer_Quantity,"
                                    + "Appointment_Date,"
                                    + "Appointment_Timespan,"
                                    + "Order_Date,"
                                    + "OrderMan_Code,"
                                    + "OrderMan_Name,"
                                    + "OrderMan_Type,"
                                    + "Remark,"
                                    + "Status)"
                                    + "VALUES("
                                    + "@Shop_Code,"
                                    + "@Shop_Name,"
                                    + "@Table_No,"
                                    + "@Customer_Name,"
                                    + "@MobileNo,"
                                    + "@Customer_Quantity,"
                                    + "@Appointment_Date,"
                                    + "@Appointment_Timespan,"
                                    + "@Order_Date,"
                                    + "@OrderMan_Code,"
                                    + "@OrderMan_Name,"
                                    + "@OrderMan_Type,"
                                    + "@Remark,"
                                    + "@Status)";
        /// <summary>
        /// Delete reports true when at least one row with that RID was removed.
        /// </summary>
        private string SQL_DELETE = @"DELETE FROM " + Tb_Prefix + "Appointments WHERE RID=@RID";
        private string SQL_UPDATE = @"UPDATE " + Tb_Prefix + "Appointments SET "
                                    + "Shop_Code=@Shop_Code,"
                                    + "Shop_Name=@Shop_Name,"
                                    + "Table_No=@Table_No,"
                                    + "Customer_Name=@Customer_Name,"
                                    + "MobileNo=@MobileNo,"
                                    + "Customer_Quantity=@Customer_Quantity,"
                                    + "Appointment_Date=@Appointment_Date,"
                                    + "Appointment_Timespan=@Appointment_Timespan,"
                                    + "Order_Date=@Order_Date,"
                                    + "OrderMan_Code=@OrderMan_Code,"
                                    + "OrderMan_Name=@OrderMan_Name,"
                                    + "OrderMan_Type=@OrderMan_Type,"
                                    + "Remark=@Remark "
                                    + "WHERE RID=@RID";
        private string SQL_GETENTITY = @"SELECT * FROM " + Tb_Prefix + "Appointments WHERE RID=@RID";
        /// <summary>
        /// Matches on shop, table number, the exact Appointment_Date value and the timespan string;
        /// a matching row counts whatever its Status is.
        /// </summary>
        private string SQL_EXISTS = @"SELECT * FROM " + Tb_Prefix + "Appointments WHERE Shop_Code=@Shop_Code AND Table_No=@Table_No AND Appointment_Date=@Appointment_Date AND Appointment_Timespan=@Appointment_Timespan";
        /// <summary>
        /// GetDataList and GetDataListCnt append their own WHERE and ORDER BY text to these two
        /// statements.
        /// </summary>
        private string SQL_GETLIST = @"SELECT * FROM " + Tb_Prefix + "Appointments";
        private string SQL_GETLIST_CNT = @"SELECT COUNT(*) FROM " + Tb_Prefix + "Appointments";
        /// <summary>
        /// Name of the prefixed stored procedure that the paged GetDataList calls with the table,
        /// filter, key field, order and paging values.
        /// </summary>
        private string PRO_GETLIST = Tb_Prefix + "Pager201301";

        /// <summary>
        /// Runs on the caller's transaction, so the row persists only if the caller commits.
        /// Returns true when at least one row was inserted.
        /// </summary>
        public bool Insert(AppointmentInfo entity, SqlTransaction trans)
        {
            try
            {
                // Stores the array in the shared field rather than in a local.
                parms = GetParameters(entity);
                int r = SQLHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT, parms);
                return r > 0 ? true : false;
            }
            catch (System.Exception E)
            {
                // Only the original message is kept; the original exception's type and stack trace
                // are not passed on as an inner exception.
                throw new Exception(CODE_PATH + "Appointment.Insert(...):" + E.Message);
            }
        }

        /// <summary>
        /// Uses its own connection from DBConfig.ConnectionString rather than a transaction; false
        /// means no row had that RID.
        /// </summary>
        public bool Delete(int rID)
        {
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);
                int r = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, parms);
                return r > 0 ? true : false;
            }
            catch (Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.Delete(...):" + E.Message);
            }
        }

        /// <summary>
        /// Matches on entity.RID, so the entity must carry the key of an existing row; returns
        /// false when none matched.
        /// </summary>
        public bool Update(AppointmentInfo entity)
        {
            try
            {
                parms = GetParameters(entity);
                int r = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return r > 0 ? true : false;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.Update(...):" + E.Message);
            }
        }

        /// <summary>
        /// Checks only whether a first row exists, so several matching rows give the same true as a
        /// single one.
        /// </summary>
        public bool Exists(string shopCode, string tableNo, DateTime appointmentDate, string timespan)
        {
            bool exists = false;
            try
            {
                SqlParameter[] parms = new SqlParameter[] { 
                    SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, shopCode),
                    SQLHelper.MakeInParam("@Table_No", SqlDbType.VarChar, tableNo),
                    SQLHelper.MakeInParam("@Appointment_Date", SqlDbType.DateTime, appointmentDate),
                    SQLHelper.MakeInParam("@Appointment_Timespan", SqlDbType.VarChar, timespan)
                };
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS, parms);
                if (rdr.Read()) { exists = true; }
                rdr.Close();
                return exists;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.Exists(...):" + E.Message);
            }
        }

        /// <summary>
        /// When no row has that RID, the new AppointmentInfo is returned with none of the fields
        /// below set, not null, so a missing row cannot be detected by testing for null.
        /// </summary>
        public AppointmentInfo GetEntity(int rID)
        {
            AppointmentInfo entity = new AppointmentInfo();
            try
            {
                SqlParameter[] parms = GetKeyParameter(rID);
                SqlDataReader rdr = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, parms);
                if (rdr.Read())
                {
                    #region 读取字段
                    // Convert.ToInt32 and Convert.ToDateTime throw on DBNull, so RID,
                    // Customer_Quantity and both dates must be non-null; the ToString calls turn
                    // DBNull into an empty string.
                    entity.RID = Convert.ToInt32(rdr["RID"]);
                    entity.Shop_Code = rdr["Shop_Code"].ToString();
                    entity.Shop_Name = rdr["Shop_Name"].ToString();
                    entity.Table_No = rdr["Table_No"].ToString();
                    entity.Customer_Name = rdr["Customer_Name"].ToString();
                    entity.MobileNo = rdr["MobileNo"].ToString();
                    entity.Customer_Quantity = Convert.ToInt32(rdr["Customer_Quantity"]);
                    entity.Appointment_Date = Convert.ToDateTime(rdr["Appointment_Date"]);
                    entity.Appointment_Timespan = rdr["Appointment_Timespan"].ToString();
                    entity.Order_Date = Convert.ToDateTime(rdr["Order_Date"]);
                    entity.OrderMan_Code = rdr["OrderMan_Code"].ToString();
                    entity.OrderMan_Name = rdr["OrderMan_Name"].ToString();
                    entity.OrderMan_Type = rdr["OrderMan_Type"].ToString();
                    entity.Remark = rdr["Remark"].ToString();
                    entity.Status = rdr["Status"].ToString();
                    #endregion
                }
                rdr.Close();
                return entity;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.GetEntity(...):" + E.Message);
            }
        }

        /// <summary>
        /// Returns every matching row without paging. sqlFilter is a raw SQL condition without a
        /// leading WHERE or AND; null is treated as empty.
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            // The check runs after upper-casing and trimming, so " where x" and "And y" are both
            // refused, as is any filter whose text begins with those letters.
            string tmpStr = sqlFilter.ToUpper().Trim();
            if (tmpStr.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (tmpStr.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            string sqlStr = SQL_GETLIST;
            if (!string.IsNullOrEmpty(sqlFilter))
            {
                // The 1=1 keeps the joined AND valid. For example, filter Shop_Code='S01' with
                // orderBy RID DESC gives SELECT * FROM <prefix>Appointments WHERE 1=1 AND
                // Shop_Code='S01' ORDER BY RID DESC.
                sqlStr += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                sqlStr += " ORDER BY " + orderBy;
            }
            try
            {
                // Only the first result table of the data set is returned.
                DataSet ds = SQLHelper.ExecuteDataset(PRINENOR.Modules.BrideDor.Core.Config.DBConfig.ConnectionString, CommandType.Text, sqlStr, parms);
                return ds.Tables[0];
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + E.Message);
            }
        }

        /// <summary>
        /// Passes the filter, order text, RID as key field, page index and page size to the stored
        /// procedure, which does the paging. How currPage is counted is decided there.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
            string tmpStr = sqlFilter.ToUpper().Trim();
            if (tmpStr.StartsWith("WHERE"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
            }
            if (tmpStr.StartsWith("AND"))
            {
                throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
            }
            SqlParameter[] parms = new SqlParameter[] {   
                 SQLHelper.MakeInParam("@TableName", SqlDbType.VarChar, Tb_Prefix+"Appointments"),
                 SQLHelper.MakeInParam("@SqlFilter", SqlDbType.VarChar, sqlFilter),
                 SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "RID"),
                 SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                 SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                 SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize),
            };
            try
            {
                // Uses the inherited ConnectionString, not the DBConfig.ConnectionString that the
                // unpaged methods use.
                DataSet ds = SQLHelper.ExecuteDataset(ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, parms);
                return ds.Tables[0];
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataList(...):" + E.Message);
            }
        }

        /// <summary>
        /// Counts rows under the same filter rules as GetDataList, so the result can be paired with
        /// the paged list to work out a page count.
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
        {
            // The validation sits inside the try, so its exceptions come back wrapped with
            // CODE_PATH, unlike in the two GetDataList methods.
            try
            {
                sqlFilter = sqlFilter == null ? string.Empty : sqlFilter;
                string tmpStr = sqlFilter.ToUpper().Trim();
                if (tmpStr.StartsWith("WHERE"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"where\"开头！");
                }
                if (tmpStr.StartsWith("AND"))
                {
                    throw new Exception("参数[sqlFilter]的值不能以\"and\"开头！");
                }
                if (!string.IsNullOrEmpty(sqlFilter))
                {
                    sqlFilter = "WHERE " + sqlFilter;
                }
                // For example, filter Status='1' gives SELECT COUNT(*) FROM <prefix>Appointments
                // WHERE Status='1'; an empty filter leaves only a trailing space.
                string sqlStr = SQL_GETLIST_CNT + " " + sqlFilter;
                // COUNT(*) comes back as a boxed int, so the direct cast works; no parameters are
                // bound.
                return (int)SQLHelper.ExecuteScalar(ConnectionString, CommandType.Text, sqlStr);
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.GetDataListCnt(...):" + E.Message);
            }
        }

        private SqlParameter[] GetParameters(AppointmentInfo entity)
        {
            SqlParameter[] parms = new SqlParameter[] { 
                SQLHelper.MakeInParam("@RID",SqlDbType.Int,entity.RID),
                SQLHelper.MakeInParam("@Shop_Code",SqlDbType.VarChar,entity.Shop_Code),
                SQLHelper.MakeInParam("@Shop_Name",SqlDbType.VarChar,entity.Shop_Name),
                SQLHelper.MakeInParam("@Table_No",SqlDbType.VarChar,entity.Table_No),
                SQLHelper.MakeInParam("@Customer_Name",SqlDbType.VarChar,entity.Customer_Name),
                SQLHelper.MakeInParam("@MobileNo",SqlDbType.VarChar,entity.MobileNo),
                SQLHelper.MakeInParam("@Customer_Quantity",SqlDbType.Int,entity.Customer_Quantity),
                SQLHelper.MakeInParam("@Appointment_Date",SqlDbType.DateTime,entity.Appointment_Date),
                SQLHelper.MakeInParam("@Appointment_Timespan",SqlDbType.VarChar,entity.Appointment_Timespan),
                SQLHelper.MakeInParam("@Order_Date",SqlDbType.DateTime,entity.Order_Date),
                SQLHelper.MakeInParam("@OrderMan_Code",SqlDbType.VarChar,entity.OrderMan_Code),
                SQLHelper.MakeInParam("@OrderMan_Name",SqlDbType.VarChar,entity.OrderMan_Name),
                SQLHelper.MakeInParam("@OrderMan_Type",SqlDbType.VarChar,entity.OrderMan_Type),
                SQLHelper.MakeInParam("@Remark",SqlDbType.VarChar,entity.Remark),
                SQLHelper.MakeInParam("@Status",SqlDbType.VarChar,entity.Status),
            };
            return parms;
        }

        private SqlParameter[] GetKeyParameter(int rID)
        {
            SqlParameter[] parms = new SqlParameter[] { SQLHelper.MakeInParam("@RID", SqlDbType.Int, rID), };
            return parms;
        }

        /// <summary>
        /// Writes the Cx_ details for the row whose RID equals key and sets its Status to '2' in
        /// the same statement; returns true when a row matched.
        /// </summary>
        public bool CxAppointment(int key, DateTime cxDate, string cxOperatorCode, string cxOperatorName, string cxOperatorType, string cxReason)
        {
            try
            {
                #region
                parms = new SqlParameter[] {	 
                    SQLHelper.MakeInParam("@Cx_Date",SqlDbType.DateTime,cxDate),
					SQLHelper.MakeInParam("@Cx_Operator_Code",SqlDbType.VarChar,cxOperatorCode),
					SQLHelper.MakeInParam("@Cx_Operator_Name",SqlDbType.VarChar,cxOperatorName),
					SQLHelper.MakeInParam("@Cx_Operator_Type",SqlDbType.Int,cxOperatorType),
					SQLHelper.MakeInParam("@Cx_Reason",SqlDbType.VarChar,cxReason),
                    SQLHelper.MakeInParam("@RID",SqlDbType.Int,key)
                };
                #endregion
                // SQL_CXAPPOINTMENT is declared below this method, but as an instance field
                // initialiser it is already built when the object is constructed.
                int r = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_CXAPPOINTMENT, parms);
                return r > 0 ? true : false;
            }
            catch (System.Exception E)
            {
                throw new Exception(CODE_PATH + "Appointment.CxAppointment(...):" + E.Message);
            }
        }

        /// <summary>
        /// Status is set to the quoted literal '2', so it is stored as text, the same form
        /// GetEntity reads back with ToString.
        /// </summary>
        private string SQL_CXAPPOINTMENT = @"UPDATE " + Tb_Prefix + "Appointments SET " +
        "Cx_Date=@Cx_Date," +
        "Cx_Operator_Code=@Cx_Operator_Code," +
        "Cx_Operator_Name=@Cx_Operator_Name," +
        "Cx_Operator_Type=@Cx_Operator_Type," +
        "Cx_Reason=@Cx_Reason," +
        "Status='2' " +
         "WHERE RID=@RID";
    }
}
