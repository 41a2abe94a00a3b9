/*
 * Keeps MakeWay entries, each a code and a name, by wrapping a data-access object of the same
 * name. Add and Update refuse a name that already exists and report it through errorMsg with a
 * false result rather than an exception. Add also generates the code from the table's current
 * maximum, padded to three digits. Reads return a DataTable or, through GetList, a list of
 * FoodMakeWayDictInfo built from the MakeWay_Code and MakeWay_Name columns. Other failures are
 * rethrown as a plain Exception whose message starts with a method label.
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
	/// 类名：FoodMakeWayDict
	/// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.FoodMakeWayDict
	/// </summary>
	public class FoodMakeWayDict
	{
		private const string CODE_PATH = "Core.FoodMakeWayDict.";

        //实体对象	
        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.FoodMakeWayDict foodMakeWayDictObj;

		public FoodMakeWayDict()
		{
            foodMakeWayDictObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.FoodMakeWayDict();
		}

		#region Add
		/// <summary>
		/// 添加表：FoodMakeWayDict
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo entity, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
			    bool result = false;
			   // The name check runs before a code is generated, so a rejected entry never reaches
			   // GetMaxValue or Insert.
			   if(this.ExistsByName(entity.MakeWay_Name))
               {
                   errorMsg = "系统中已经存在名称为[" + entity.MakeWay_Name + "]的菜品口味！"; 
                   return false;
               }

                // The int that GetMaxValue returns for MakeWay_Code in the prefixed
                // Food_MakeWay_Dict table becomes the digits of the new code.
                string key = DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "Food_MakeWay_Dict", "MakeWay_Code", true).ToString();
                // PadLeft only lengthens the string: 7 becomes "007" and 42 becomes "042", while
                // 1234 stays "1234" because it already has more than three characters.
                key=key.PadLeft(3,'0');
                entity.MakeWay_Code = key;
                result = foodMakeWayDictObj.Insert(entity);

                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.Add(...):" + ex.Message);
			}
		}
		#endregion Add

		#region Delete
		/// <summary>
		/// 删除表：FoodMakeWayDict
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Delete(string makeWay_Code, out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
			    bool result = false;
			    // Nothing checks whether other data refers to this code before it is deleted.
			    result = foodMakeWayDictObj.Delete(makeWay_Code);

                return result;
			}
            catch (Exception ex)
			{
				throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.Delete(...):" + ex.Message);
			}
		}
		#endregion Delete

		#region Update
		/// <summary>
		/// 更新表：FoodMakeWayDict
		/// </summary>
		/// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo entity, string oldName,out string errorMsg, params object[] args)
		{
            errorMsg = null;
			try
			{
			    bool result = false;
                // The check is skipped when the name is unchanged, because otherwise the entry
                // would match itself. The != comparison is ordinal and case-sensitive, so renaming
                // "Abc" to "abc" still runs the check.
                if (entity.MakeWay_Name != oldName && this.ExistsByName(entity.MakeWay_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.MakeWay_Name + "]的菜品口味！";
                    return false;
                }
			    // MakeWay_Code is not regenerated here; the entity's existing code goes to the
			    // data layer as it is.
			    result = foodMakeWayDictObj.Update(entity);
                return result;
			}
			catch (Exception ex)
			{
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.Update(...):" + ex.Message);
			}
		}
		#endregion Update

        #region ExistsByID
        /// <summary>
        ///判断符合指定编号的菜品口味是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByID(string makeWay_Code)
        {
            try
            {
                return foodMakeWayDictObj.ExistsByID(makeWay_Code);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.ExistsByID(...):" + ex.Message);
            }
        }
        #endregion ExistsByID

        #region ExistsByName
        /// <summary>
        ///判断符合指定名称的菜品口味是否存在 
        /// </summary>
        /// <returns>存在：返回True，不存在：返回False</returns>
        public bool ExistsByName(string makeWay_Name)
        {
            try
            {
                return foodMakeWayDictObj.ExistsByName(makeWay_Name);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.ExistsByName(...):" + ex.Message);
            }
        }
        #endregion ExistsByName

		#region GetEntity
		/// <summary>
		/// 获取表：FoodMakeWayDict的实体
        /// 如果不存在，则返回NULL
		/// </summary>
        public PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo GetEntity(string makeWay_Code)
		{

			try
			{
                PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo entity = foodMakeWayDictObj.GetEntity(makeWay_Code);
				// A null from the data layer passes through as null.
				if (entity == null)
					return null;
				else
					return entity;

			}
			catch (Exception ex)
			{
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetEntity(...):" + ex.Message);
			}
		}
		#endregion GetEntity

		#region GetDataList
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return foodMakeWayDictObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// This is the paged counterpart of the overload above; GetDataListCnt accepts the same
        /// filter and gives the total count.
        /// </summary>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                return foodMakeWayDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return foodMakeWayDictObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetDataListCnt(...):" + ex.Message);
            }
        }
		#endregion GetDataList

        #region GetList
        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                DataTable dtb = foodMakeWayDictObj.GetDataList(sqlCondition, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetList(...):" + ex.Message);
            }
        }

        public List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                DataTable dtb = foodMakeWayDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> infoList = ConvertDataTableToEntityList(dtb);

                return infoList;
            }
            catch (Exception ex)
            {
                throw new Exception("Core.FoodMakeWayDict.FoodMakeWayDict.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Maps each row to a new FoodMakeWayDictInfo using only MakeWay_Code and MakeWay_Name.
        /// Both columns must exist in dtb, DBNull leaves a property at its default, and an empty
        /// table gives an empty list.
        /// </summary>
        private List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo> infoList = new List<PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo>();
            PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new PRINENOR.Modules.BrideDor.Core.Model.Basic.FoodMakeWayDictInfo();
                DataRow dr = dtb.Rows[i];
    
                if (dr["MakeWay_Code"] != DBNull.Value)
                {
                    entity.MakeWay_Code = dr["MakeWay_Code"].ToString();
                }

                if (dr["MakeWay_Name"] != DBNull.Value)
                {
					entity.MakeWay_Name = dr["MakeWay_Name"].ToString();
                }

                infoList.Add(entity);
            }

            return infoList;
        }
        #endregion GetList
    }
}
