/*
 * Business rules for the pricing-unit dictionary, layered over one data-access UnitDict object
 * that the constructor creates and every method calls. Add and Update check that the unit name is
 * unique through ExistsByName before writing. A duplicate returns false with errorMsg set rather
 * than throwing. Every public method rewraps any exception as a new Exception whose message starts
 * with CODE_PATH and the method name, keeping only the original message text. The GetList
 * overloads fetch a DataTable and map each row to a UnitDictInfo through
 * ConvertDataTableToEntityList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Config;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
    /// <summary>
    /// 功能：计价单位字典
    /// </summary>
    public class UnitDict
    {
        #region 成语
        /// <summary>
        /// Prefix for every rewrapped exception message; a failure inside Add surfaces as
        /// "Core.UnitDict.UnitDict.Add(...):" followed by the inner message.
        /// </summary>
        private const string CODE_PATH = "Core.UnitDict.";

		/// <summary>
		/// The single data-access instance all methods delegate to; it is assigned once in the
		/// constructor and never replaced, so each business object owns its own.
		/// </summary>
		private BrideDor.Core.DataAccess.Basic.UnitDict UnitDictObj;
        #endregion

		/// <summary>
		/// 
		/// </summary>
		public UnitDict()
		{
			// Created eagerly, so constructing this class always constructs the data-access object
			// too.
			UnitDictObj = new BrideDor.Core.DataAccess.Basic.UnitDict();
		}

        #region 业务逻辑
        /// <summary>
        /// 
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args">其他</param>
        /// <returns></returns>
        public bool Add(UnitDictInfo entity, out string errorMsg, params object[] args)
        {
            // errorMsg stays null on success and when an exception is thrown; it is set only when
            // a business rule stops the operation.
            errorMsg = null;

            // The duplicate check runs first; when ExistsByName returns true, Insert is never
            // called and the caller gets false, otherwise the Insert result is returned unchanged.
            try
            {
                //[1]判断是否已经存在
                if (this.ExistsByName(entity.Unit_Name))
                {
                    // Message names the clashing unit so the caller can show it directly; the
                    // method returns false right after.
                    errorMsg = "系统中已经存在名称为[" + entity.Unit_Name + "]的计价单位！";
                    return false;
                }

                //[2]添加计价单位
                return UnitDictObj.Insert(entity);
            }
            catch (Exception ex)
            {
				// The new exception carries only the text of the original, so callers must read
				// Message to learn what failed.
				throw new Exception(CODE_PATH + "UnitDict.Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rID"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args">其他</param>
        /// <returns></returns>
        public bool Delete(int rID, out string errorMsg, params object[] args)
        {
            // No existence or usage check happens here; the data-access Delete result is passed
            // back as is and errorMsg always remains null.
            errorMsg = null;

            try
            {
                //删除计价单位
                return UnitDictObj.Delete(rID);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldName"></param>
        /// <param name="errorMsg"></param>
        /// <param name="args">其他</param>
        /// <returns></returns>
        public bool Update(UnitDictInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            // The uniqueness check is skipped when the name is unchanged, because ExistsByName
            // would otherwise find the record being edited and block every save; oldName "Box"
            // with new name "Box" goes straight to Update, while new name "Bag" already present
            // returns false.
            errorMsg = null;

            try
            {
                //[1]判断该名称是否已经存在
                if (entity.Unit_Name != oldName)
                {
                    //判断新名称是否已经存在
                    if (this.ExistsByName(entity.Unit_Name))
                    {
                        // The != comparison is ordinal and case-sensitive, so renaming "box" to
                        // "Box" still runs the existence check.
                        errorMsg = "系统中已经存在名称为[" + entity.Unit_Name + "]的计价单位！";
                        return false;
                    }
                }

                //[2]修改计价单位
                return UnitDictObj.Update(entity);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.Update(...):" + ex.Message);
            }
        }
 
		/// <summary>
        /// 获取主键ID获取存在性
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public bool ExistsByID(int rID)
        {
            try
            {
                return UnitDictObj.ExistsByID(rID);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.ExistsByID(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 根据名称获取存在性
        /// </summary>
        /// <param name="unit_Name"></param>
        /// <returns></returns>
        public bool ExistsByName(string unit_Name)
        {
            try
            {
                return UnitDictObj.ExistsByName(unit_Name);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.ExistsByName(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取实体记录
        /// </summary>
        /// <param name="rID"></param>
        /// <returns></returns>
        public UnitDictInfo GetEntity(int rID)
        {
            try
            {
                return UnitDictObj.GetEntity(rID);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetEntity(...):" + ex.Message);
            }
        }
       
		/// <summary>
        /// 
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                // sqlFilter and orderBy are passed unchanged to the data-access layer, so the
                // caller is responsible for building valid filter text.
                return UnitDictObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="currPage">当前页号</param>
        /// <param name="pageSize">每页显示的记录数</param>
        /// <param name="sqlFilter">过滤条件</param>
        /// <param name="orderBy">排序条件</param>
        /// <returns></returns>
        public DataTable GetDataList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // Paging values are forwarded without range checks; how page numbers start is
                // decided by the data-access layer.
                return UnitDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetDataList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <returns></returns>
        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                // Counts rows for the same filter text regardless of paging, so it pairs with the
                // paged GetDataList when a total is needed.
                return UnitDictObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetDataListCnt(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="sqlCondition"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<UnitDictInfo> GetList(string sqlCondition, string orderBy)
        {
            try
            {
                // Calls the data-access object directly instead of this class's GetDataList, so a
                // failure is wrapped once with the GetList prefix.
                DataTable dtb = UnitDictObj.GetDataList(sqlCondition, orderBy);
                List<UnitDictInfo> list = this.ConvertDataTableToEntityList(dtb);
      
                return list;
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetList(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="currPage"></param>
        /// <param name="pageSize"></param>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public List<UnitDictInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
        {
            try
            {
                // The paged list maps only the rows of the requested page.
                DataTable dtb = UnitDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
                List<UnitDictInfo> list = this.ConvertDataTableToEntityList(dtb);

                return list;
            }
            catch (Exception ex)
            {
				throw new Exception(CODE_PATH + "UnitDict.GetList(...):" + ex.Message);
            }
        }

        //数据集转列表
        private List<UnitDictInfo> ConvertDataTableToEntityList(DataTable dtb)
        {
            // Builds one new entity per row in table order; an empty table gives an empty list,
            // not null.
            List<UnitDictInfo> list = new List<UnitDictInfo>();
            UnitDictInfo entity = null;
            for (int i = 0; i < dtb.Rows.Count; i++)
            {
                entity = new UnitDictInfo();

                DataRow dr = dtb.Rows[i];
                //RID--int
                if (dr["RID"] != System.DBNull.Value)
                {
                    // Columns holding DBNull are skipped, so that property keeps whatever value a
                    // new UnitDictInfo starts with.
                    entity.RID = Convert.ToInt32(dr["RID"]);
                }
                //Unit_Name--string
                if (dr["Unit_Name"] != System.DBNull.Value)
                {
                    entity.Unit_Name = dr["Unit_Name"].ToString();
                }
                //Input_Code--string
                if (dr["Input_Code"] != System.DBNull.Value)
                {
                    entity.Input_Code = dr["Input_Code"].ToString();
                }

                list.Add(entity);
            }
            return list;
        }
		#endregion
    }
}
