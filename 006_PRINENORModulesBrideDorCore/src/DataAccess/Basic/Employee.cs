/*
 * Reads and writes employee rows. Each public method builds SqlParameters, runs one statement or
 * procedure through SQLHelper, and maps the result to a bool, a count, an EmployeeInfo or a
 * DataTable. Insert and Update share GetParameters. The key-based methods share GetKeyParameter.
 * GetEntity maps columns through FillEntity. The list queries join each employee to its shop name
 * and append a caller-supplied filter and sort fragment. Any failure is rethrown as a plain
 * Exception whose message starts with "DAL.Employee." and the method name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PRINENOR.Utils;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.DataAccess.Basic
{
    /// <summary>
    /// 员工(Employee)
    /// </summary>
    public class Employee : DAOBase
    {
        /// <summary>
        /// Prefix for the rethrown error messages. For example, a failing Insert reports
        /// "DAL.Employee.Insert(...):" followed by the original message.
        /// </summary>
        private const string CODE_PATH = "DAL.Employee.";
        /// <summary>
        /// Read once from DBConfig when the class is first used. Every table name and the pager
        /// procedure name below are built from it, so a change to DBConfig.Tb_Prefix after that
        /// point does not reach these strings.
        /// </summary>
        private static string Tb_Prefix = DBConfig.Tb_Prefix;

        #region SQL_INSERT
        /// <summary>
        /// The column list and the @-names must match the parameters that GetParameters builds. A
        /// column added here needs a parameter there too.
        /// </summary>
        private string SQL_INSERT = "INSERT INTO " + Tb_Prefix + "Employees(Employee_Code,Employee_Name,Input_Code,Shop_Code,Employee_Type,Sex,BirthDate,IDCardNo,MobileNo,Contact_Address,Dept_Code,Status,Create_Date,Operator_Code,Operator_Name,Is_SysDefine,Is_Show)VALUES(@Employee_Code,@Employee_Name,@Input_Code,@Shop_Code,@Employee_Type,@Sex,@BirthDate,@IDCardNo,@MobileNo,@Contact_Address,@Dept_Code,@Status,@Create_Date,@Operator_Code,@Operator_Name,@Is_SysDefine,@Is_Show)";
        #endregion
        public bool Insert(EmployeeInfo entity)
        {
            try
            {
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_INSERT, parms);
                // ExecuteNonQuery returns the number of affected rows, so true means at least one
                // row was written.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                // Only the message text is carried over. The original exception is not attached as
                // the inner exception, so its type and stack trace are lost.
                throw new Exception(CODE_PATH + "Insert(...):" + ex.Message);
            }
        }

        #region SQL_DELETE
        private string SQL_DELETE = "DELETE FROM " + Tb_Prefix + "Employees WHERE Employee_Code=@Employee_Code";
        #endregion
        public bool Delete(string employee_Code)
        {
            try
            {
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_DELETE, GetKeyParameter(employee_Code));
                // Returns false, without throwing, when no employee has that code.
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE
        /// <summary>
        /// Every column is overwritten from the entity, including Create_Date and the operator
        /// fields. An entity with fields left unset writes those defaults over the stored values.
        /// </summary>
        private string SQL_UPDATE = "UPDATE " + Tb_Prefix + "Employees SET Employee_Name=@Employee_Name,Input_Code=@Input_Code,Shop_Code=@Shop_Code,Employee_Type=@Employee_Type,Sex=@Sex,BirthDate=@BirthDate,IDCardNo=@IDCardNo,MobileNo=@MobileNo,Contact_Address=@Contact_Address,Dept_Code=@Dept_Code,Status=@Status,Create_Date=@Create_Date,Operator_Code=@Operator_Code,Operator_Name=@Operator_Name,Is_SysDefine=@Is_SysDefine,Is_Show=@Is_Show WHERE Employee_Code=@Employee_Code";
        #endregion
        public bool Update(EmployeeInfo entity)
        {
            try
            {
                // The same parameter set as Insert; here @Employee_Code only selects the row to
                // update.
                SqlParameter[] parms = GetParameters(entity);
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        #region SQL_UPDATE_STATUS
        private string SQL_UPDATE_STATUS = "UPDATE " + Tb_Prefix + "Employees SET Status=@Status WHERE Employee_Code=@Employee_Code";
        #endregion
        /// <summary>
        /// key is the Employee_Code. value is written unchanged into Status.
        /// </summary>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Employee_Code", SqlDbType.VarChar, key),
                    SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, value)
                };
                int result = SQLHelper.ExecuteNonQuery(DBConfig.ConnectionString, CommandType.Text, SQL_UPDATE_STATUS, parms);
                return result > 0;
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStatus(...):" + ex.Message);
            }
        }

        #region SQL_EXISTS_BY_ID
        private string SQL_EXISTS_BY_ID = "SELECT Employee_Code FROM " + Tb_Prefix + "Employees WHERE Employee_Code=@Employee_Code";
        #endregion
        public bool ExistsByID(string employee_Code)
        {
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_EXISTS_BY_ID, GetKeyParameter(employee_Code));
                // True if the query returns at least one row. The reader is closed before the
                // result is returned.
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
        /// <summary>
        /// Matches the whole name exactly, as the database compares it, not as a partial match.
        /// </summary>
        private string SQL_EXISTS_BY_NAME = "SELECT Employee_Code FROM " + Tb_Prefix + "Employees WHERE Employee_Name=@Employee_Name";
        #endregion
        public bool ExistsByName(string employee_Name)
        {
            try
            {
                SqlParameter[] parms = new SqlParameter[]
                {
                    SQLHelper.MakeInParam("@Employee_Name", SqlDbType.VarChar, employee_Name)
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
        private string SQL_GETENTITY = "SELECT * FROM " + Tb_Prefix + "Employees WHERE Employee_Code=@Employee_Code";
        #endregion
        public EmployeeInfo GetEntity(string employee_Code)
        {
            // Created before the query runs. If no row has the code, the entity comes back with
            // only the values EmployeeInfo sets by itself rather than null, so callers must check
            // its fields to detect a missing employee.
            EmployeeInfo entity = new EmployeeInfo();
            try
            {
                SqlDataReader reader = SQLHelper.ExecuteReader(DBConfig.ConnectionString, CommandType.Text, SQL_GETENTITY, GetKeyParameter(employee_Code));
                if (reader.Read())
                {
                    // Only the first row is mapped. Employee_Code is the lookup key, so at most
                    // one row is expected.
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
        /// <summary>
        /// The join is wrapped in the derived table T. Filters and sort clauses can then name
        /// Shop_Name and the employee columns without a table alias, for example "Shop_Code='01'
        /// AND Shop_Name LIKE '%a%'".
        /// </summary>
        private string SQL_GETLIST = "SELECT * FROM (SELECT e.*,s.Shop_Name FROM " + Tb_Prefix + "Employees e LEFT JOIN " + Tb_Prefix + "Shop_Dict s ON e.Shop_Code=s.Shop_Code) AS T";
        #endregion
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            // A null filter is treated as no filter.
            sqlFilter = (sqlFilter ?? string.Empty);
            // The check works on a trimmed, upper-cased copy, but the original text is appended.
            // So " where Status='1'" is rejected, while "Status='1'" is used as given.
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
                // The result looks like "... AS T WHERE 1=1 AND Status='1'". The filter must be a
                // bare condition, which the checks above enforce.
                sql += " WHERE 1=1 AND " + sqlFilter;
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                // orderBy is appended as given, for example "Employee_Name DESC". It is empty or
                // null when no sort is wanted.
                sql += " ORDER BY " + orderBy;
            }
            try
            {
                DataSet ds = SQLHelper.ExecuteDataset(DBConfig.ConnectionString, CommandType.Text, sql);
                // The query returns a single result set, so only the first table is used.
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
        /// Paged variant. It hands the same employee and shop join to the pager procedure as a
        /// parenthesised derived table, so the filter and sort may use Shop_Name here as well.
        /// Employee_Code is given as the key column. How the procedure reads PageIndex and PageSize
        /// is defined in the database.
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
                SQLHelper.MakeInParam("@KeyFieldName", SqlDbType.VarChar, "Employee_Code"),
                SQLHelper.MakeInParam("@OrderBy", SqlDbType.VarChar, orderBy),
                SQLHelper.MakeInParam("@PageIndex", SqlDbType.Int, currPage),
                SQLHelper.MakeInParam("@PageSize", SqlDbType.Int, pageSize)
            };
            try
            {
                // Uses the base class ConnectionString property, while the non-paged query above
                // uses DBConfig.ConnectionString.
                DataSet ds = SQLHelper.ExecuteDataset(this.ConnectionString, CommandType.StoredProcedure, PRO_GETLIST, paramSearch);
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        #region SQL_GETLIST_CNT
        /// <summary>
        /// Counts over the Employees table alone, without the shop join. A filter passed to
        /// GetDataListCnt can therefore name only Employees columns, not Shop_Name.
        /// </summary>
        private string SQL_GETLIST_CNT = "SELECT COUNT(*) FROM " + Tb_Prefix + "Employees";
        #endregion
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
                // Uses a plain "WHERE" where the list query uses "WHERE 1=1 AND". Both produce the
                // same condition for the same filter.
                sql += " WHERE " + sqlFilter;
            }
            try
            {
                // COUNT(*) comes back as an object and is converted to int.
                return Convert.ToInt32(SQLHelper.ExecuteScalar(this.ConnectionString, CommandType.Text, sql));
            }
            catch (System.Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Text columns go through ToString, so a NULL column becomes an empty string. The two date
        /// columns are assigned only when they are not NULL; otherwise the entity keeps its default
        /// date.
        /// </summary>
        private void FillEntity(EmployeeInfo entity, IDataRecord reader)
        {
            entity.Employee_Code = reader["Employee_Code"].ToString();
            entity.Employee_Name = reader["Employee_Name"].ToString();
            entity.Input_Code = reader["Input_Code"].ToString();
            entity.Shop_Code = reader["Shop_Code"].ToString();
            entity.Employee_Type = reader["Employee_Type"].ToString();
            entity.Sex = reader["Sex"].ToString();
            if (reader["BirthDate"] != DBNull.Value) { entity.BirthDate = Convert.ToDateTime(reader["BirthDate"]); }
            entity.IDCardNo = reader["IDCardNo"].ToString();
            entity.MobileNo = reader["MobileNo"].ToString();
            entity.Contact_Address = reader["Contact_Address"].ToString();
            entity.Dept_Code = reader["Dept_Code"].ToString();
            entity.Status = reader["Status"].ToString();
            if (reader["Create_Date"] != DBNull.Value) { entity.Create_Date = Convert.ToDateTime(reader["Create_Date"]); }
            entity.Operator_Code = reader["Operator_Code"].ToString();
            entity.Operator_Name = reader["Operator_Name"].ToString();
            entity.Is_SysDefine = reader["Is_SysDefine"].ToString();
            entity.Is_Show = reader["Is_Show"].ToString();
        }

        /// <summary>
        /// Parameters are bound by name, so their order here does not matter. Insert and Update
        /// both need every name in this set.
        /// </summary>
        private SqlParameter[] GetParameters(EmployeeInfo entity)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Employee_Code", SqlDbType.VarChar, entity.Employee_Code),
                SQLHelper.MakeInParam("@Employee_Name", SqlDbType.VarChar, entity.Employee_Name),
                SQLHelper.MakeInParam("@Input_Code", SqlDbType.VarChar, entity.Input_Code),
                SQLHelper.MakeInParam("@Shop_Code", SqlDbType.VarChar, entity.Shop_Code),
                SQLHelper.MakeInParam("@Employee_Type", SqlDbType.VarChar, entity.Employee_Type),
                SQLHelper.MakeInParam("@Sex", SqlDbType.VarChar, entity.Sex),
                SQLHelper.MakeInParam("@BirthDate", SqlDbType.DateTime, entity.BirthDate),
                SQLHelper.MakeInParam("@IDCardNo", SqlDbType.VarChar, entity.IDCardNo),
                SQLHelper.MakeInParam("@MobileNo", SqlDbType.VarChar, entity.MobileNo),
                SQLHelper.MakeInParam("@Contact_Address", SqlDbType.VarChar, entity.Contact_Address),
                SQLHelper.MakeInParam("@Dept_Code", SqlDbType.VarChar, entity.Dept_Code),
                SQLHelper.MakeInParam("@Status", SqlDbType.VarChar, entity.Status),
                SQLHelper.MakeInParam("@Create_Date", SqlDbType.DateTime, entity.Create_Date),
                SQLHelper.MakeInParam("@Operator_Code", SqlDbType.VarChar, entity.Operator_Code),
                SQLHelper.MakeInParam("@Operator_Name", SqlDbType.VarChar, entity.Operator_Name),
                SQLHelper.MakeInParam("@Is_SysDefine", SqlDbType.VarChar, entity.Is_SysDefine),
                SQLHelper.MakeInParam("@Is_Show", SqlDbType.VarChar, entity.Is_Show)
            };
        }

        /// <summary>
        /// Builds a new one-element array on each call rather than sharing one parameter object
        /// between commands.
        /// </summary>
        private SqlParameter[] GetKeyParameter(string employee_Code)
        {
            return new SqlParameter[]
            {
                SQLHelper.MakeInParam("@Employee_Code", SqlDbType.VarChar, employee_Code)
            };
        }
    }
}
