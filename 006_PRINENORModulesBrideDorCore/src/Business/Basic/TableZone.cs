/*
 * Manages zone records that tables refer to by Zone_Code, on top of a data-access TableZone
 * object. Add rejects a zone name that ExistsByName finds for the same shop, then assigns a
 * Zone_Code from the current maximum, padded to four digits. Update repeats the name check only
 * when the name has changed. Delete asks the Table business class how many tables carry the zone's
 * code and refuses while any remain. Rule failures come back as false with errorMsg set; other
 * failures are rethrown as a plain Exception whose message begins with a method label.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.DataAccess;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
	/// <summary>
	/// 类名：TableZone
	/// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.TableZone
	/// </summary>
	public class TableZone
	{
		private const string CODE_PATH = "Core.TableZone.";

        //实体对象	
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.TableZone tableZoneObj;

		public TableZone()
		{
            tableZoneObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.TableZone();
		}

		#region Add
		/// <summary>
		/// 添加表：TableZone
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo entity, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
			    bool result = false;
			   // ExistsByName receives the shop code together with the name, whereas ExistsByID
			   // takes the zone code alone.
			   if( this.ExistsByName(entity.Shop_Code,entity.Zone_Name))
               {
                   errorMsg = "系统中已经存在名称为[" + entity.Zone_Name + "]的餐区！"; 
                   return false;
               }

               // The code comes from the current maximum Zone_Code in the prefixed Table_Zones
               // table; no shop code is part of this lookup.
               string key = DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "Table_Zones", "Zone_Code",true).ToString();
               // PadLeft guarantees at least four characters: 5 becomes "0005", 123 becomes
               // "0123", and 12345 stays "12345".
               key=key.PadLeft(4, '0'); ;
                entity.Zone_Code = key;
                result = tableZoneObj.Insert(entity);

                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.TableZone.TableZone.Add(...):" + ex.Message);
			}
		}
		#endregion Add

		#region Delete
		/// <summary>
		/// 删除表：TableZone
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Delete(string zone_Code, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
			    bool result = false;
                // The filter matches on Zone_Code alone, with no Shop_Code condition. A null code
                // becomes an empty string and each single quote is doubled, so the code O'1 is
                // sent as Zone_Code='O''1'.
                int existNum = new Table().GetDataListCnt("Zone_Code='" + (zone_Code ?? string.Empty).Replace("'", "''") + "'");
                // Even one referencing table blocks the delete, and this is reported through
                // errorMsg rather than by an exception.
                if (existNum>0)
                {
                    errorMsg = "存在隶属于该餐区的餐台！";
                    return false;
                }

			    result = tableZoneObj.Delete(zone_Code);

                return result;
			}
            catch (Exception ex)
			{
				throw new Exception("Core.TableZone.TableZone.Delete(...):" + ex.Message);
			}
		}
		#endregion Delete

		#region Update
		/// <summary>
		/// 更新表：TableZone
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo entity,string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                bool result = false;
                // Skipping the check for an unchanged name stops the zone from matching itself;
                // the comparison is ordinal, so a change in letter case alone counts as a change.
                if (entity.Zone_Name != oldName && this.ExistsByName(entity.Shop_Code, entity.Zone_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Zone_Name + "]的餐区！";
                    return false;
                }
                // Zone_Code is not regenerated on update; the entity's existing code is sent as it
                // is.
                result = tableZoneObj.Update(entity);
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.Update(...):" + ex.Message);
            }
        }
		#endregion Update

        #region UpdateStatus
        /// <summary>
        /// 更新表状态：TableZone
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                // key and value are passed on as given, with no check made here.
                return tableZoneObj.UpdateStatus(key, value);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.UpdateStatus(...):" + ex.Message);
            }
        }
        #endregion UpdateStatus

        #region ExistsByID
        /// <summary>
        ///判断符合指定编号的餐区是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByID(string zone_Code)
        {
            try
            {
                return tableZoneObj.ExistsByID(zone_Code);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion ExistsByID

        #region ExistsByName
        /// <summary>
        ///判断符合指定名称的餐区是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByName(string shopCode, string zone_Name)
        {
            try
            {
                return tableZoneObj.ExistsByName(shopCode, zone_Name);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion ExistsByName

		#region GetEntity
		/// <summary>
		/// 获取表：TableZone的实体
        /// 如果不存在，则返回NULL
		/// </summary>
        public PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo GetEntity(string zone_Code)
		{

			try
			{
                PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo entity = tableZoneObj.GetEntity(zone_Code);
				// A null for an unknown code passes through as null.
				if (entity == null)
					return null;
				else
					return entity;

			}
			catch (Exception ex)
			{
                throw new Exception("Core.TableZone.TableZone.GetEntity(...):" + ex.Message);
			}
		}
		#endregion GetEntity

		#region GetDataList
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return tableZoneObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.GetDataList(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return tableZoneObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Counts zones using the same filter syntax that GetDataList takes.
        /// </summary>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return tableZoneObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion GetDataList

        #region GetList
        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = tableZoneObj.GetDataList(sqlCondition, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.GetList(...):" + ex.Message);
            }
        }

        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = tableZoneObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.TableZone.TableZone.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps each row to a new TableZoneInfo from Zone_Code, Zone_Name, Status and Shop_Code. A
        /// missing column throws, DBNull leaves the default, and an empty table gives an empty
        /// list.
        /// </summary>
        private List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo> infoList = new List<PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo>();
            PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new PRINENOR.Modules.BrideDor.Core.Model.Basic.TableZoneInfo();
                DataRow dr = dtb.Rows[i];
    
                if (dr["Zone_Code"] != DBNull.Value)
                {
                    entity.Zone_Code = dr["Zone_Code"].ToString();
                }

                if (dr["Zone_Name"] != DBNull.Value)
                {
					entity.Zone_Name = dr["Zone_Name"].ToString();
                }

                if (dr["Status"] != DBNull.Value)
                {
					entity.Status = dr["Status"].ToString();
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
    }
}
