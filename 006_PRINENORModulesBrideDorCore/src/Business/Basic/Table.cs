/*
 * Handles dining tables, each identified by a shop code and a table number together, on top of a
 * data-access Table object. Add and Update refuse a table number that ExistsByID already finds for
 * that shop. Delete refuses a table whose Table_Biz_Status holds the in-use value. BindOrder moves
 * a table into use by storing an order number with the InUsing status, and ReleaseOrder clears the
 * order number and sets Free. These two, along with UpdateBizStatus and UpdateOrderNo, take a
 * SqlTransaction so they join the caller's transaction. Reads, counts and the
 * appointment-availability queries pass straight through, and failures are rethrown as a plain
 * Exception with a method label.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using System.Data.SqlClient;
using PRINENOR.Modules.BrideDor.Core.Enums;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
	/// <summary>
	/// 类名：Table
	/// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.Table
	/// </summary>
	public class Table
	{
		private const string CODE_PATH = "Core.Table.";

        //实体对象	
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.Table tableObj;

		public Table()
		{
            tableObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.Table();
		}

		#region Add
		/// <summary>
		/// 添加表：Table
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo entity, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
                // The duplicate check passes both Shop_Code and Table_No to ExistsByID, so a table
                // number is tested within its shop.
                if (this.ExistsByID(entity.Shop_Code, entity.Table_No))
                {
                    errorMsg = "系统中已经存在编号为[" + entity.Table_No + "]的餐台！";
                    return false;
                }

			    bool result = tableObj.Insert(entity);

                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.Table.Table.Add(...):" + ex.Message);
			}
		}
		#endregion Add

		#region Delete
		/// <summary>
		/// 删除表：Table
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Delete(string shopCode, string table_No, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
                // The row is loaded first so its current business status can be checked; the
                // delete itself uses the same shop code and table number.
                TableInfo entity=GetEntity(shopCode,table_No);
                // The status is compared as text. ((int)TableBizStatus.InUsing).ToString("d")
                // gives the enum's integer as decimal digits, the same form BindOrder writes, so a
                // bound table cannot be deleted until ReleaseOrder sets it back.
                if (entity.Table_Biz_Status==((int)TableBizStatus.InUsing).ToString("d"))
                {
                    errorMsg = "该餐台正在使用中，暂时不能删除！";
                    return false;
                }

			    bool result = tableObj.Delete(shopCode,table_No);
                return result;
			}
            catch (Exception ex)
			{
				throw new Exception("Core.Table.Table.Delete(...):" + ex.Message);
			}
		}
		#endregion Delete

		#region Update
		/// <summary>
		/// 更新表：Table
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo entity, string oldNo, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
                // The check runs only when the number changes; a table that keeps its number would
                // otherwise find itself and be rejected.
                if (entity.Table_No != oldNo && this.ExistsByID(entity.Shop_Code, entity.Table_No))
                {
                    errorMsg = "系统中已经存在编号为[" + entity.Table_No + "]的餐台！";
                    return false;
                }
			    // oldNo is passed to the data layer alongside the entity, because the entity's
			    // Table_No may already hold the new number.
			    bool result = tableObj.Update(entity,oldNo);
                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.Table.Table.Update(...):" + ex.Message);
			}
		}
		#endregion Update

        #region UpdateStatus
        /// <summary>
        /// 更新表状态：Table
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool UpdateStatus(string shopCode,string key, string value)
        {
            try
            {
                // No transaction is passed here, unlike UpdateBizStatus.
                return tableObj.UpdateStatus(shopCode,key, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.UpdateStatus(...):" + ex.Message);
            }
        }
        #endregion UpdateStatus
        #region UpdateBizStatus
        public bool UpdateBizStatus(string shopCode, string key, string value, SqlTransaction trans)
        {
            try
            {
                // trans is passed through so that this write commits or rolls back together with
                // the caller's other work.
                return tableObj.UpdateBizStatus(shopCode, key, value, trans);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.UpdateBizStatus(...):" + ex.Message);
            }
        }
        #endregion UpdateBizStatus

        #region UpdateAuthorizationCode
        public bool UpdateAuthorizationCode(string shopCode, string tableNo, string authorizationCode)
        {
            try
            {
                return tableObj.UpdateAuthorizationCode(shopCode, tableNo,authorizationCode);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.UpdateAuthorizationCode(...):" + ex.Message);
            }
        }
        #endregion UpdateAuthorizationCode

        #region UpdateOrderNo
        public bool UpdateOrderNo(string shopCode, string tableNo,string orderNo,SqlTransaction trans)
        {
            try
            {
                // Changes only the stored order number and leaves the business status alone;
                // BindOrder and ReleaseOrder change both together.
                return tableObj.UpdateOrderNo(shopCode, tableNo,orderNo,trans);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.UpdateOrderNo(...):" + ex.Message);
            }
        }
        #endregion UpdateOrderNo

        #region BindOrder
        public bool BindOrder(string shopCode,string tableNo,string orderNo, SqlTransaction trans)
        {
            try
            {
                // The order number and the InUsing status are written in a single
                // BindOrReleaseOrder call within trans, so they are committed or rolled back
                // together.
                return tableObj.BindOrReleaseOrder(shopCode,tableNo, orderNo, ((int)TableBizStatus.InUsing).ToString("d"),trans);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.BindOrder(...):" + ex.Message);
            }
        }
        #endregion BindOrder

        #region ReleaseOrder
        public bool ReleaseOrder(string shopCode,string tableNo, SqlTransaction trans)
        {
            try
            {
                // Releasing uses the same call with an empty order number and the Free status,
                // which keeps both columns in step.
                return tableObj.BindOrReleaseOrder(shopCode,tableNo, string.Empty, ((int)TableBizStatus.Free).ToString("d"), trans);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.ReleaseOrder(...):" + ex.Message);
            }
        }
        #endregion ReleaseOrder

        #region ExistsByID
        /// <summary>
        ///判断符合指定编号的餐台是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByID(string shopCode, string table_No)
        {
            try
            {
                // Both the shop code and the table number are required; Add and Update use this
                // for their duplicate checks.
                return tableObj.ExistsByID(shopCode, table_No);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion ExistsByID

        #region ExistsByName
        /// <summary>
        ///判断符合指定名称的餐台是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByName(string shopCode, string table_Name)
        {
            try
            {
                return tableObj.ExistsByName(shopCode, table_Name);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion ExistsByName

		#region GetEntity
		/// <summary>
		/// 获取表：Table的实体
        /// 如果不存在，则返回NULL
		/// </summary>
        public PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo GetEntity(string shopCode, string table_No)
		{

			try
			{
                PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo entity = tableObj.GetEntity(shopCode, table_No);
				// A null for an unknown shop and number pair is returned as it is.
				if (entity == null)
					return null;
				else
					return entity;

			}
			catch (Exception ex)
			{
                throw new Exception("Core.Table.Table.GetEntity(...):" + ex.Message);
			}
		}
		#endregion GetEntity

		#region GetDataList
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return tableObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return tableObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Takes the same filter as GetDataList; TableZone.Delete also calls this to count the
        /// tables that refer to a zone.
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return tableObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion GetDataList

        #region GetList
        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = tableObj.GetDataList(sqlCondition, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetList(...):" + ex.Message);
            }
        }

        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = tableObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Builds one TableInfo per row. Every column read must exist in dtb, and DBNull leaves the
        /// property at its default.
        /// </summary>
        private List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo> infoList = new List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo>();
            PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new PRINENOR.Modules.BrideDor.Core.Model.Basic.TableInfo();
                DataRow dr = dtb.Rows[i];
    
                if (dr["Table_No"] != DBNull.Value)
                {
                    entity.Table_No = dr["Table_No"].ToString();
                }

                if (dr["Table_Name"] != DBNull.Value)
                {
					entity.Table_Name = dr["Table_Name"].ToString();
                }

                if (dr["Table_Status"] != DBNull.Value)
                {
                    entity.Table_Status = dr["Table_Status"].ToString();
                }
                if (dr["Table_Biz_Status"] != DBNull.Value)
                {
                    entity.Table_Biz_Status = dr["Table_Biz_Status"].ToString();
                }

                if (dr["Master_Table_No"] != DBNull.Value)
                {
					entity.Master_Table_No = dr["Master_Table_No"].ToString();
                }

                if (dr["Order_No"] != DBNull.Value)
                {
					entity.Order_No = dr["Order_No"].ToString();
                }

                if (dr["Zone_Code"] != DBNull.Value)
                {
					entity.Zone_Code = dr["Zone_Code"].ToString();
                }

                if (dr["Seating_Quantity"] != DBNull.Value)
                {
					// The value is turned into text and then parsed, so 8 or "8" both yield 8.
					// Text that is not a whole number throws FormatException, and the GetList call
					// that wraps it fails.
					entity.Seating_Quantity = Convert.ToInt32(dr["Seating_Quantity"].ToString());
                }

                if (dr["Table_Type"] != DBNull.Value)
                {
					entity.Table_Type = dr["Table_Type"].ToString();
                }

                if (dr["Authorization_Code"] != DBNull.Value)
                {
					entity.Authorization_Code = dr["Authorization_Code"].ToString();
                }

                if (dr["Shop_Code"] != DBNull.Value)
                {
					entity.Shop_Code = dr["Shop_Code"].ToString();
                }

                infoList.Add(entity);
            }

            return infoList;
        }
        #endregion GetList

        #region GetDataList_NoAppointment
        /// <summary>
        /// 获取尚未被预约的餐台列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <param name="shopCode">分支机构代码</param>
        /// <param name="appointmentDate">预约日期</param>
        /// <param name="appointmentTimespan">时间段 上午 中午 晚上 其他</param>
        /// <returns></returns>
        public DataTable GetDataList_NoAppointment(int currPage, int pageSize, string sqlFilter, string orderBy, string shopCode, DateTime appointmentDate, string appointmentTimespan)
        {
            try
            {
                // currPage, pageSize, sqlFilter and orderBy behave as in GetDataList; the shop,
                // date and time-slot arguments go to the data layer unchanged.
                return tableObj.GetDataList_NoAppointment(currPage, pageSize, sqlFilter, orderBy, shopCode, appointmentDate, appointmentTimespan);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetDataList_NoAppointment(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取尚未被预约的餐台列表记录数
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="shopCode"></param>
        /// <param name="appointmentDate"></param>
        /// <param name="appointmentTimespan"></param>
        /// <returns></returns>
        public int GetDataListCnt_NoAppointment(string sqlFilter, string shopCode, DateTime appointmentDate, string appointmentTimespan)
        {
            try
            {
                // Takes the same filter, shop, date and time slot as GetDataList_NoAppointment, so
                // a page of that list can be paired with this total.
                return tableObj.GetDataListCnt_NoAppointment(sqlFilter, shopCode, appointmentDate, appointmentTimespan);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.Table.Table.GetDataListCnt_NoAppointment(...):" + ex.Message);
            }
        }
        #endregion GetDataList_NoAppointment

    }
}
