/*
 * Passes employee records between callers and a data-access object of the same name, adding a
 * little logic on the way. The constructor creates one data-access instance, and every method
 * reuses it; the class holds no other state. Add is the only method that changes its input before
 * storing it: it derives Employee_Code from the table's current maximum through
 * DBUtils.GetMaxValue, then inserts. Reads come back as a raw DataTable or, through GetList, as
 * EmployeeInfo objects built row by row by ConvertDataTableToEntityList. Each public method wraps
 * its work in a try/catch that rethrows a plain Exception whose message is a method label followed
 * by the original message.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
	/// <summary>
	/// 类名：Employee
	/// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.Employee
	/// </summary>
	public class Employee
	{
		private const string CODE_PATH = "Core.Employee.";

        //实体对象	
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.Employee employeeObj;

		public Employee()
		{
            employeeObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.Employee();
		}

		#region Add
		/// <summary>
		/// 添加表：Employee
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo entity, out string errorMsg, params object[] args)
		{
            // errorMsg is cleared and not set again in Add, so failure shows only as a false
            // result from Insert or as a thrown exception.
            errorMsg = null;
			try
			{
                // The new code is taken from the current maximum of Employee_Code in the prefixed
                // Employees table; what the final true argument changes is decided inside
                // DBUtils.GetMaxValue.
                int maxID = PRINENOR.Modules.BrideDor.Core.DataAccess.DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "Employees", "Employee_Code", true);

                string key = maxID.ToString();
                // A result of exactly 1 becomes the code "1001"; any other result, say 1042, is
                // stored unchanged as "1042".
                if (key == "1")
                {
                    key = "1001";
                }

                // The caller's entity is modified in place, so the assigned code stays on it after
                // Add returns, even if Insert then fails or throws.
                entity.Employee_Code = key;
				bool result = employeeObj.Insert(entity);
                return result;
			}
			catch (Exception ex)
			{
                // Only the message text is carried over: the new exception has no inner exception,
                // so the original type and stack trace do not reach the caller. Every method in
                // the class uses this same pattern.
                throw new Exception("Core.Employee.Employee.Add(...):" + ex.Message);
			}
		}
		#endregion Add

		#region Delete
		/// <summary>
		/// 删除表：Employee
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Delete(string employee_Code, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
                // No existence check is made first; the result is whatever the data layer's Delete
                // returns for this code.
                bool result = employeeObj.Delete(employee_Code);
                return result;
			}
            catch (Exception ex)
			{
				throw new Exception("Core.Employee.Employee.Delete(...):" + ex.Message);
			}
		}
		#endregion Delete

		#region Update
		/// <summary>
		/// 更新表：Employee
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo entity, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
                // Employee makes no name-uniqueness check on update, so the entity goes straight
                // to the data layer.
                bool result = employeeObj.Update(entity);
                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.Employee.Employee.Update(...):" + ex.Message);
			}
		}
		#endregion Update

        #region UpdateStatus
        /// <summary>
        /// 更新表状态：Employee
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                // key and value are handed on unchanged; the data layer decides which row and
                // column they affect.
                return employeeObj.UpdateStatus(key, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.UpdateStatus(...):" + ex.Message);
            }
        }
        #endregion UpdateStatus

        #region ExistsByID
        /// <summary>
        ///判断符合指定编号的记录是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByID(string employee_Code)
        {
            try
            {
                return employeeObj.ExistsByID(employee_Code);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion ExistsByID

        #region ExistsByName
        /// <summary>
        ///判断符合指定名称的记录是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByName(string employee_Name)
        {
            try
            {
                return employeeObj.ExistsByName(employee_Name);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion ExistsByName

		#region GetEntity
		/// <summary>
		/// 获取表：Employee的实体
        /// 如果不存在，则返回NULL
		/// </summary>
        public PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo GetEntity(string employee_Code)
		{

			try
			{
                PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo entity = employeeObj.GetEntity(employee_Code);
				// A null from the data layer is returned as null, so callers must test the result
				// before using it.
				if (entity == null)
					return null;
				else
					return entity;

			}
			catch (Exception ex)
			{
                throw new Exception("Core.Employee.Employee.GetEntity(...):" + ex.Message);
			}
		}
		#endregion GetEntity

		#region GetDataList
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return employeeObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// The paged overload and GetDataListCnt take the same filter string, so a caller can fetch
        /// one page and the total row count for the same selection.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return employeeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return employeeObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion GetDataList

        #region GetList
        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Uses the same unpaged query as GetDataList and then maps the rows; an empty
                // table yields an empty list.
                DataTable dtb = employeeObj.GetDataList(sqlCondition, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.GetList(...):" + ex.Message);
            }
        }

        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = employeeObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Employee.Employee.GetList(...):" + ex.Message);
            }
        }

        private List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Builds a new EmployeeInfo for every row, so no entity is shared between rows.
            List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo> infoList = new List<PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo>();
            PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo entity = null;
            // Every column read below must exist in dtb, or the DataRow indexer throws
            // ArgumentException, which GetList rethrows wrapped. A column holding DBNull leaves
            // that property at its default.
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new PRINENOR.Modules.BrideDor.Core.Model.Basic.EmployeeInfo();
                DataRow dr = dtb.Rows[i];
    
                if (dr["Employee_Code"] != DBNull.Value)
                {
                    entity.Employee_Code = dr["Employee_Code"].ToString();
                }

                if (dr["Employee_Name"] != DBNull.Value)
                {
					entity.Employee_Name = dr["Employee_Name"].ToString();
                }

                if (dr["Sex"] != DBNull.Value)
                {
					entity.Sex = dr["Sex"].ToString();
                }

                if (dr["BirthDate"] != DBNull.Value)
                {
					// Convert.ToDateTime accepts a DateTime value or a parseable string; anything
					// else throws and aborts the conversion of the whole table.
					entity.BirthDate = Convert.ToDateTime(dr["BirthDate"]);
                }

                if (dr["IDCardNo"] != DBNull.Value)
                {
					entity.IDCardNo = dr["IDCardNo"].ToString();
                }

                if (dr["MobileNo"] != DBNull.Value)
                {
					entity.MobileNo = dr["MobileNo"].ToString();
                }

                if (dr["Contact_Address"] != DBNull.Value)
                {
					entity.Contact_Address = dr["Contact_Address"].ToString();
                }

                if (dr["Dept_Code"] != DBNull.Value)
                {
					entity.Dept_Code = dr["Dept_Code"].ToString();
                }

                if (dr["Shop_Code"] != DBNull.Value)
                {
					entity.Shop_Code = dr["Shop_Code"].ToString();
                }

                if (dr["Status"] != DBNull.Value)
                {
					entity.Status = dr["Status"].ToString();
                }

                if (dr["Create_Date"] != DBNull.Value)
                {
					entity.Create_Date = Convert.ToDateTime(dr["Create_Date"]);
                }

                if (dr["Operator_Code"] != DBNull.Value)
                {
					entity.Operator_Code = dr["Operator_Code"].ToString();
                }

                if (dr["Operator_Name"] != DBNull.Value)
                {
					entity.Operator_Name = dr["Operator_Name"].ToString();
                }

                if (dr["Is_SysDefine"] != DBNull.Value)
                {
					entity.Is_SysDefine = dr["Is_SysDefine"].ToString();
                }

                if (dr["Is_Show"] != DBNull.Value)
                {
					entity.Is_Show = dr["Is_Show"].ToString();
                }

                if (dr["Input_Code"] != DBNull.Value)
                {
					entity.Input_Code = dr["Input_Code"].ToString();
                }

                infoList.Add(entity);
            }

            return infoList;
        }
        #endregion GetList
    }
}
