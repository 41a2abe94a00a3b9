/*
 * Business rules for the charge-item dictionary, where each item has a master row plus a list of
 * sub-item rows keyed by Master_Item_Code. Add, Update, Delete and ConvertToGlobal validate first,
 * checking code or name uniqueness and, for Delete and item-type changes, references from stock,
 * charge-book items, point-card items and member items. A rule failure returns false with errorMsg
 * set. Only after validation do Add and Update open a TransactionWrapper that writes the master
 * row and its sub-items together, rolling back on any exception. Filter strings are built by
 * concatenation with quotes doubled by EscapeSqlText, and all exceptions are rewrapped with
 * CODE_PATH.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Config;
using PRINENOR.Modules.BrideDor.Core.DataAccess.Goods;
using PRINENOR.Modules.BrideDor.Core.Model.Goods;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.Core.Business.Goods
{
	/// <summary>
	/// 功能：收费项目字典
	/// </summary>
	public class ChargeItemDict
	{
		#region 成语
		/// <summary>
		/// Prefix for rewrapped exception messages; an error in Delete reads
		/// "Core.ChargeItemDict.ChargeItemDict.Delete(...):" plus the inner message.
		/// </summary>
		private const string CODE_PATH = "Core.ChargeItemDict.";

		/// <summary>
		/// The data-access object for master item rows, created in the constructor and shared by
		/// every method of this instance; sub-item access objects are created per call instead.
		/// </summary>
		private BrideDor.Core.DataAccess.Goods.ChargeItemDict chargeItemDictObj;
		#endregion

        /// <summary>
        /// 
        /// </summary>
        public ChargeItemDict()
		{
			chargeItemDictObj = new BrideDor.Core.DataAccess.Goods.ChargeItemDict();
		}

		#region 业务逻辑
		/// <summary>
		/// 
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="errorMsg"></param>
		/// <param name="args">其他</param>
		/// <returns></returns>
		public bool Add(ChargeItemDictInfo entity, out string errorMsg, params object[] args)
		{
			// errorMsg is set only on a rule failure; on success or on an exception it remains
			// null.
			errorMsg = null;

			// Validation order is code first, then name; both checks run before the transaction
			// opens, so neither takes part in it.
			try
			{
				//[1]判断是否已经存在
				if (this.ExistsByCode(entity.Item_Code))
				{
					// A code clash returns false before the name query is ever built.
					errorMsg = "系统中已经存在代码为[" + entity.Item_Code + "]的项目！";
					return false;
				}

				//[2]判断是否已经存在
                string item_Name = SecurityHelper.FiltrateSqlInjectionCharacters(entity.Item_Name);
				// The name clash is scoped to the entity's own shop plus rows whose Shop_Code is
				// "000", the code ConvertToGlobal assigns; shop "012" adding "Veil" clashes with
				// "Veil" in shop 012 or 000, but not with "Veil" in shop 015.
				DataTable dt = this.GetDataList("Item_Name='" + item_Name + "' AND (Shop_Code='" + EscapeSqlText(entity.Shop_Code) + "' OR Shop_Code='000')", "RID ASC");
				// A null table is treated like an empty one, meaning no duplicate.
				if (dt != null && dt.Rows.Count > 0)
				{
					errorMsg = "系统中已经存在名称为[" + entity.Item_Name + "]的项目！";
					return false;
				}

				//处理事物
				using (TransactionWrapper wrapper = new TransactionWrapper())
				{
					try
					{
						// BeginTrans must come before any write, because every insert below passes
						// wrapper.Transaction to take part in the same unit of work.
						wrapper.BeginTrans();

						// entity.SubItems is read for its Count, so it must not be null; an empty
						// list writes only the master row.
						DataAccess.Goods.ChargeItemSubItem chargeItemSubItemObj = new BrideDor.Core.DataAccess.Goods.ChargeItemSubItem();

						//[1]新增项目主记录
						if (!chargeItemDictObj.Insert(entity, wrapper.Transaction))
						{
							// A false result from the master insert is turned into an exception so
							// the catch below rolls the transaction back; this text then appears
							// inside the outer wrapped message.
							throw new Exception("添加项目主记录失败！");
						}

						//[2]新增项目配料记录
						if (entity.SubItems.Count > 0)
						{
							// The bool returned by each sub-item Insert is not examined; only an
							// exception from it causes the rollback of the master row.
							foreach (ChargeItemSubItemInfo info in entity.SubItems)
							{
								chargeItemSubItemObj.Insert(info, wrapper.Transaction);
							}
						}

						//提交事务
						wrapper.Complete();

						//返回结果
						return true;
					}
					catch (Exception)
					{
						// Rolls back and rethrows the same exception, and the outer catch then
						// adds the CODE_PATH prefix.
						wrapper.Rollback();
						throw;
					}
					finally
					{
						wrapper.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// Validation failures return false without reaching here; only database or
				// transaction errors end up in this wrapper.
				throw new Exception(CODE_PATH + "ChargeItemDict.Add(...):" + ex.Message);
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
			// errorMsg is set only when a rule blocks the delete.
			errorMsg = null;

			try
			{
				// Loads only the master row; a null result or RID 0 is treated as already deleted.
				ChargeItemDictInfo chargeItemDictInfo = this.GetEntity(rID, false);
				if (chargeItemDictInfo == null || chargeItemDictInfo.RID == 0)
				{
					errorMsg = "该记录不存在或已经删除！";
					return false;
				}

				//[2]判断该商品信息是否已经发生业务
				if (new Business.Basic.Stock().GetDataList("s.Item_Code='" + EscapeSqlText(chargeItemDictInfo.Item_Code) + "'", "s.RID ASC").Rows.Count > 0)
				{
					// Any stock row with this item code blocks deletion; this check fetches the
					// full matching list, while the three checks below fetch at most one row.
					errorMsg = "该项目已存在业务数据，不允许删除！";
					return false;
				}

				// Page 1 with page size 1 is enough, because only whether a reference exists
				// matters; the four reference checks run in order and the first hit returns false.
				if (new Business.Consume.ChargeBookItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(chargeItemDictInfo.Item_Code) + "'", "RID ASC").Rows.Count > 0)
				{
					errorMsg = "该项目已存在业务数据，不允许删除！";
					return false;
				}

				// The point-card reference is queried through the data-access layer directly, with
				// the same single-row existence test.
				if (new DataAccess.PointCard.PointCardChargeItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(chargeItemDictInfo.Item_Code) + "'", "RID ASC").Rows.Count > 0)
				{
					errorMsg = "该项目已存在业务数据，不允许删除！";
					return false;
				}

				// Last reference check; when all four find nothing, the master row is deleted by
				// rID, and its sub-item rows are not touched in this method.
				if (new Business.MemberChargeItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(chargeItemDictInfo.Item_Code) + "'", "RID ASC").Rows.Count > 0)
				{
					errorMsg = "该项目已存在业务数据，不允许删除！";
					return false;
				}

				//删除商品
				return chargeItemDictObj.Delete(rID);
			}
			catch (Exception ex)
			{
				// Rewraps any failure from the lookups or the delete.
				throw new Exception(CODE_PATH + "ChargeItemDict.Delete(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="oldName"></param>
		/// <param name="oldItemType"></param>
		/// <param name="errorMsg"></param>
		/// <param name="args">其他</param>
		/// <returns></returns>
		public bool Update(ChargeItemDictInfo entity, string oldName, string oldItemType, out string errorMsg, params object[] args)
		{
			// Validation runs before the transaction, in this order: a name check only when the
			// name changed, then reference checks only when the type changed.
			errorMsg = null;

			try
			{
				//[1]判断该名称是否已经存在
				if (entity.Item_Name != oldName)
				{
					// Skipped when Item_Name equals oldName, since ExistsByName would otherwise
					// match the item itself.
					if ( this.ExistsByName(entity.Item_Name))
					{
						errorMsg = "系统中已经存在名称为[" + entity.Item_Name + "]的收费项目！";
						return false;
					}
				}

				//[2]判断该商品信息是否已经发生业务
				if (entity.Item_Type != oldItemType)
				{
					// The four reference checks run only when Item_Type differs from oldItemType;
					// an unchanged type skips all four queries, and a referenced item can still
					// have its other fields edited.
					if (new Business.Basic.Stock().GetDataList("s.Item_Code='" + EscapeSqlText(entity.Item_Code) + "'", "s.RID ASC").Rows.Count > 0)
					{
						errorMsg = "该项目已存在业务数据，不允许修改项目类型！";
						return false;
					}

					if (new Business.Consume.ChargeBookItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(entity.Item_Code) + "'", "RID ASC").Rows.Count > 0)
					{
						errorMsg = "该项目已存在业务数据，不允许修改项目类型！";
						return false;
					}

					if (new DataAccess.PointCard.PointCardChargeItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(entity.Item_Code) + "'", "RID ASC").Rows.Count > 0)
					{
						errorMsg = "该项目已存在业务数据，不允许修改项目类型！";
						return false;
					}

					if (new Business.MemberChargeItem().GetDataList(1, 1, "Item_Code='" + EscapeSqlText(entity.Item_Code) + "'", "RID ASC").Rows.Count > 0)
					{
						errorMsg = "该项目已存在业务数据，不允许修改项目类型！";
						return false;
					}
				}

				//处理事物
				using (TransactionWrapper wrapper = new TransactionWrapper())
				{
					try
					{
						// Opens the transaction that covers the master update and the full
						// replacement of its sub-items.
						wrapper.BeginTrans();

						// Created per call, as in Add, so this method holds no state between
						// calls.
						DataAccess.Goods.ChargeItemSubItem chargeItemSubItemObj = new BrideDor.Core.DataAccess.Goods.ChargeItemSubItem();

						//[1]更新项目主记录
						if (!chargeItemDictObj.Update(entity, wrapper.Transaction))
						{
							// A false result from the master update becomes an exception so the
							// catch rolls back before any sub-item change.
							throw new Exception("更新项目主记录失败！");
						}

						//[2]删除原有配料记录
						if (!chargeItemSubItemObj.DeleteByMasterItemCode(entity.Item_Code, wrapper.Transaction))
						{
							// Sub-items are replaced wholesale: all rows for this Item_Code are
							// deleted, then entity.SubItems is reinserted, so the entity must
							// carry the complete list, and an empty list leaves the item with
							// none.
							throw new Exception("删除原有配料项目失败！");
						}

						//[3]新增项目配料记录
						if (entity.SubItems.Count > 0)
						{
							foreach (ChargeItemSubItemInfo info in entity.SubItems)
							{
								// Reinserted inside the same transaction, so a failure here also
								// restores the deleted sub-items and the old master row.
								chargeItemSubItemObj.Insert(info, wrapper.Transaction);
							}
						}

						//提交事务
						wrapper.Complete();

						//返回结果
						return true;
					}
					catch (Exception)
					{
						// Rollback undoes the master update and the sub-item delete together
						// before rethrowing.
						wrapper.Rollback();
						throw;
					}
					finally
					{
						wrapper.Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// Rewraps failures from validation queries and from the transaction alike.
				throw new Exception(CODE_PATH + "ChargeItemDict.Update(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value">0|1</param>
		/// <returns></returns>
		public bool UpdateStatus(string key, string value)
		{
			try
			{
				// Key and value are forwarded unchanged; the documented values are "0" or "1", but
				// nothing here checks that.
				return chargeItemDictObj.UpdateStatus(key, value);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.UpdateStatus(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="itemCode"></param>
		/// <param name="count"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		public bool UpdateOrderCount(string itemCode, int count, System.Data.SqlClient.SqlTransaction trans)
		{
			try
			{
				// Runs inside the caller's SqlTransaction, so the count change commits or rolls
				// back with the caller's own work.
				return chargeItemDictObj.UpdateOrderCount(itemCode, count, trans);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.UpdateOrderCount(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 确定某收费项目编码是否存在
		/// </summary>
		/// <param name="itemCode"></param>
		/// <returns></returns>
		public bool ExistsByCode(string itemCode)
		{
			try
			{
				// Used by Add for the code-uniqueness check; it forwards to the data-access layer.
				return chargeItemDictObj.ExistsByCode(itemCode);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.ExistsByCode(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 确定名称是否存在
		/// </summary>
		/// <param name="item_Name"></param>
		/// <returns></returns>
		public bool ExistsByName(string item_Name)
		{
			try
			{
				// Used by Update for the name check; it takes the name alone, without a shop
				// filter.
				return chargeItemDictObj.ExistsByName(item_Name);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.ExistsByName(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取实体记录
		/// </summary>
		/// <param name="rID"></param>
		/// <param name="loadSubItems"></param>
		/// <returns></returns>
		public ChargeItemDictInfo GetEntity(int rID, bool loadSubItems)
		{
			// With loadSubItems false only the master row is returned; with true, its sub-items
			// are read by Master_Item_Code in RID order.
			try
			{
				//[1]获取实体记录
				ChargeItemDictInfo entity = chargeItemDictObj.GetEntity(rID);

				//[2]装载配料项目
				if (loadSubItems)
				{
					// entity must be non-null here, since its Item_Code is read; a missing record
					// with loadSubItems true ends in a NullReferenceException that the catch
					// rewraps.
					DataTable dt = new DataAccess.Goods.ChargeItemSubItem().GetDataList("Master_Item_Code='" + EscapeSqlText(entity.Item_Code) + "'", "RID ASC");
					List<ChargeItemSubItemInfo> itemList = new List<ChargeItemSubItemInfo>();
					ChargeItemSubItemInfo item = null;
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						item = new ChargeItemSubItemInfo();

						DataRow dr = dt.Rows[i];
						//RID--int
						if (dr["RID"] != System.DBNull.Value)
						{
							item.RID = Convert.ToInt32(dr["RID"]);
						}
						//Master_Item_Code--string
						if (dr["Master_Item_Code"] != System.DBNull.Value)
						{
							item.Master_Item_Code = dr["Master_Item_Code"].ToString();
						}
						//Item_Type--string
						if (dr["Item_Type"] != System.DBNull.Value)
						{
							item.Item_Type = dr["Item_Type"].ToString();
						}
						//Item_Category--string
						if (dr["Item_Category"] != System.DBNull.Value)
						{
							item.Item_Category = dr["Item_Category"].ToString();
						}
						//Item_Code--string
						if (dr["Item_Code"] != System.DBNull.Value)
						{
							item.Item_Code = dr["Item_Code"].ToString();
						}
						//Item_Name--string
						if (dr["Item_Name"] != System.DBNull.Value)
						{
							item.Item_Name = dr["Item_Name"].ToString();
						}
						//Unit--string
						if (dr["Unit"] != System.DBNull.Value)
						{
							item.Unit = dr["Unit"].ToString();
						}
						//Purchase_Price--decimal
						if (dr["Purchase_Price"] != System.DBNull.Value)
						{
							item.Purchase_Price = Convert.ToDecimal(dr["Purchase_Price"]);
						}
						//Quantity--decimal
						if (dr["Quantity"] != System.DBNull.Value)
						{
							item.Quantity = Convert.ToDecimal(dr["Quantity"]);
						}
						//Costs--decimal
						if (dr["Costs"] != System.DBNull.Value)
						{
							item.Costs = Convert.ToDecimal(dr["Costs"]);
						}

						itemList.Add(item);
					}

					// Replaces any SubItems list the entity already had with the freshly read
					// rows.
					entity.SubItems = itemList;
				}

				//[3]返回记录
				return entity;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetEntity(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取实体记录 
		/// </summary>
		/// <param name="itemCode"></param>
		/// <returns></returns>
		public ChargeItemDictInfo GetEntityByItemCode(string itemCode)
		{
			try
			{
				// Returns the master row only; use the overload with loadSubItems to get
				// sub-items.
				return chargeItemDictObj.GetEntityByItemCode(itemCode);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetEntityByItemCode(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取记录
		/// </summary>
		/// <param name="itemCode"></param>
		///<param name="loadSubItems"></param> 
		/// <returns></returns>
		public ChargeItemDictInfo GetEntityByItemCode(string itemCode, bool loadSubItems)
		{
			// Same as GetEntity, but looked up by item code.
			try
			{
				//[1]获取实体记录
				ChargeItemDictInfo entity = chargeItemDictObj.GetEntityByItemCode(itemCode);

				//[2]装载配料项目
				if (loadSubItems)
				{
					// Filters sub-items by the itemCode argument rather than the loaded entity's
					// code, so the query runs even before the entity is checked.
					DataTable dt = new DataAccess.Goods.ChargeItemSubItem().GetDataList("Master_Item_Code='" + EscapeSqlText(itemCode) + "'", "RID ASC");
					List<ChargeItemSubItemInfo> itemList = new List<ChargeItemSubItemInfo>();
					ChargeItemSubItemInfo item = null;
					for (int i = 0; i < dt.Rows.Count; i++)
					{
						item = new ChargeItemSubItemInfo();

						DataRow dr = dt.Rows[i];
						//RID--int
						if (dr["RID"] != System.DBNull.Value)
						{
							item.RID = Convert.ToInt32(dr["RID"]);
						}
						//Master_Item_Code--string
						if (dr["Master_Item_Code"] != System.DBNull.Value)
						{
							item.Master_Item_Code = dr["Master_Item_Code"].ToString();
						}
						//Item_Type--string
						if (dr["Item_Type"] != System.DBNull.Value)
						{
							item.Item_Type = dr["Item_Type"].ToString();
						}
						//Item_Category--string
						if (dr["Item_Category"] != System.DBNull.Value)
						{
							item.Item_Category = dr["Item_Category"].ToString();
						}
						//Item_Code--string
						if (dr["Item_Code"] != System.DBNull.Value)
						{
							item.Item_Code = dr["Item_Code"].ToString();
						}
						//Item_Name--string
						if (dr["Item_Name"] != System.DBNull.Value)
						{
							item.Item_Name = dr["Item_Name"].ToString();
						}
						//Unit--string
						if (dr["Unit"] != System.DBNull.Value)
						{
							item.Unit = dr["Unit"].ToString();
						}
						//Purchase_Price--decimal
						if (dr["Purchase_Price"] != System.DBNull.Value)
						{
							item.Purchase_Price = Convert.ToDecimal(dr["Purchase_Price"]);
						}
						//Quantity--decimal
						if (dr["Quantity"] != System.DBNull.Value)
						{
							item.Quantity = Convert.ToDecimal(dr["Quantity"]);
						}
						//Costs--decimal
						if (dr["Costs"] != System.DBNull.Value)
						{
							item.Costs = Convert.ToDecimal(dr["Costs"]);
						}

						itemList.Add(item);
					}

					// A null entity fails here rather than at the query.
					entity.SubItems = itemList;
				}

				//[3]返回记录
				return entity;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetEntityByItemCode(...):" + ex.Message);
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
				// The filter text goes to the data-access layer unchanged; callers in this class
				// pass EscapeSqlText output inside quotes.
				return chargeItemDictObj.GetDataList(sqlFilter, orderBy);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetDataList(...):" + ex.Message);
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
				// Used by the reference checks with page 1 and size 1 on the other business
				// classes; here it is a pass-through.
				return chargeItemDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetDataList(...):" + ex.Message);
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
				// Counts the rows that match the filter, regardless of paging.
				return chargeItemDictObj.GetDataListCnt(sqlFilter);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetDataListCnt(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="sqlCondition"></param>
		/// <param name="orderBy"></param>
		/// <returns></returns>
		public List<ChargeItemDictInfo> GetList(string sqlCondition, string orderBy)
		{
			try
			{
				// Fetches through the data-access object directly and maps each row, so the table
				// must contain every column the converter reads.
				DataTable dtb = chargeItemDictObj.GetDataList(sqlCondition, orderBy);
				List<ChargeItemDictInfo> list = this.ConvertDataTableToEntityList(dtb);
				return list;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetList(...):" + ex.Message);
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
		public List<ChargeItemDictInfo> GetList(int currPage, int pageSize, string sqlFilter, string orderBy)
		{
			try
			{
				// Maps only the rows of the requested page.
				DataTable dtb = chargeItemDictObj.GetDataList(currPage, pageSize, sqlFilter, orderBy);
				List<ChargeItemDictInfo> list = this.ConvertDataTableToEntityList(dtb);
				return list;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetList(...):" + ex.Message);
			}
		}

		//数据集转列表
		private List<ChargeItemDictInfo> ConvertDataTableToEntityList(DataTable dtb)
		{
			// Each listed column must exist in the table, or the DataRow indexer throws
			// ArgumentException; DBNull values are skipped and the property keeps its default.
			List<ChargeItemDictInfo> list = new List<ChargeItemDictInfo>();
			ChargeItemDictInfo entity = null;
			for (int i = 0; i < dtb.Rows.Count; i++)
			{
				entity = new ChargeItemDictInfo();

				DataRow dr = dtb.Rows[i];
				//RID--int
				if (dr["RID"] != System.DBNull.Value)
				{
					entity.RID = Convert.ToInt32(dr["RID"]);
				}
				//Item_Type--string
				if (dr["Item_Type"] != System.DBNull.Value)
				{
					entity.Item_Type = dr["Item_Type"].ToString();
				}
				//Item_Code--string
				if (dr["Item_Code"] != System.DBNull.Value)
				{
					entity.Item_Code = dr["Item_Code"].ToString();
				}
				//Item_Name--string
				if (dr["Item_Name"] != System.DBNull.Value)
				{
					entity.Item_Name = dr["Item_Name"].ToString();
				}
				//Input_Code--string
				if (dr["Input_Code"] != System.DBNull.Value)
				{
					entity.Input_Code = dr["Input_Code"].ToString();
				}
				//Unit--string
				if (dr["Unit"] != System.DBNull.Value)
				{
					entity.Unit = dr["Unit"].ToString();
				}
				//Price--decimal
				if (dr["Price"] != System.DBNull.Value)
				{
					entity.Price = Convert.ToDecimal(dr["Price"]);
				}
				//Purchase_Price--decimal
				if (dr["Purchase_Price"] != System.DBNull.Value)
				{
					entity.Purchase_Price = Convert.ToDecimal(dr["Purchase_Price"]);
				}
				//Image--string
				if (dr["Image"] != System.DBNull.Value)
				{
					entity.Image = dr["Image"].ToString();
				}
				//Create_Date--DateTime
				if (dr["Create_Date"] != System.DBNull.Value)
				{
					entity.Create_Date = Convert.ToDateTime(dr["Create_Date"]);
				}
				//Operator_Code--string
				if (dr["Operator_Code"] != System.DBNull.Value)
				{
					entity.Operator_Code = dr["Operator_Code"].ToString();
				}
				//Operator_Name--string
				if (dr["Operator_Name"] != System.DBNull.Value)
				{
					entity.Operator_Name = dr["Operator_Name"].ToString();
				}
				//Category_Code--string
				if (dr["Category_Code"] != System.DBNull.Value)
				{
					entity.Category_Code = dr["Category_Code"].ToString();
				}
				//Commision_Type--string //提成方式
				if (dr["Commision_Type"] != System.DBNull.Value)
				{
					entity.Commision_Type = dr["Commision_Type"].ToString();
				}
				//Commision_XS--decimal //提成系数
				if (dr["Commision_XS"] != System.DBNull.Value)
				{
					entity.Commision_XS = Convert.ToDecimal(dr["Commision_XS"]);
				}
				//Is_Support_SaleStrategy--string
				if (dr["Is_Support_SaleStrategy"] != System.DBNull.Value)
				{
					entity.Is_Support_SaleStrategy = dr["Is_Support_SaleStrategy"].ToString();
				}
				//Is_SysDefine--string
				if (dr["Is_SysDefine"] != System.DBNull.Value)
				{
					entity.Is_SysDefine = dr["Is_SysDefine"].ToString();
				}
				//Is_BackProcess--string
				if (dr["Is_BackProcess"] != System.DBNull.Value)
				{
					entity.Is_BackProcess = dr["Is_BackProcess"].ToString();
				}
				//Is_StockManage--string
				if (dr["Is_StockManage"] != System.DBNull.Value)
				{
					entity.Is_StockManage = dr["Is_StockManage"].ToString();
				}
				//Min_Level_Number--string
				if (dr["Min_Level_Number"] != System.DBNull.Value)
				{
					// Converted through ToString first, so the decimal is parsed with the current
					// culture's number format.
					entity.Min_Level_Number = Convert.ToDecimal(dr["Min_Level_Number"].ToString());
				}
				//Max_Level_Number--string
				if (dr["Max_Level_Number"] != System.DBNull.Value)
				{
					entity.Max_Level_Number = Convert.ToDecimal(dr["Max_Level_Number"].ToString());
				}
				//Remark--string
				if (dr["Remark"] != System.DBNull.Value)
				{
					entity.Remark = dr["Remark"].ToString();
				}
				//Member_Discount--decimal
				if (dr["Member_Discount"] != System.DBNull.Value)
				{
					entity.Member_Discount = Convert.ToDecimal(dr["Member_Discount"]);
				}
				//Status--string
				if (dr["Status"] != System.DBNull.Value)
				{
					entity.Status = dr["Status"].ToString();
				}
				//Item_Desc--string
				if (dr["Item_Desc"] != System.DBNull.Value)
				{
					entity.Item_Desc = dr["Item_Desc"].ToString();
				}
				//Stars--byte
				if (dr["Stars"] != System.DBNull.Value)
				{
					// Convert.ToByte throws OverflowException for values above 255 or below 0.
					entity.Stars = Convert.ToByte(dr["Stars"]);
				}
				//Order_Count--int
				if (dr["Order_Count"] != System.DBNull.Value)
				{
					entity.Order_Count = Convert.ToInt32(dr["Order_Count"]);
				}
				//Comment_Count--int
				if (dr["Comment_Count"] != System.DBNull.Value)
				{
					entity.Comment_Count = Convert.ToInt32(dr["Comment_Count"]);
				}
				//Share_Count--int
				if (dr["Share_Count"] != System.DBNull.Value)
				{
					entity.Share_Count = Convert.ToInt32(dr["Share_Count"]);
				}
				//Is_Support_Comment--string
				if (dr["Is_Support_Comment"] != System.DBNull.Value)
				{
					entity.Is_Support_Comment = dr["Is_Support_Comment"].ToString();
				}
				//Shop_Code--string
				if (dr["Shop_Code"] != System.DBNull.Value)
				{
					entity.Shop_Code = dr["Shop_Code"].ToString();
				}

				// Rows are added in table order, so the orderBy passed to the query decides the
				// list order.
				list.Add(entity);
			}
			return list;
		}

		/// <summary>
		/// 获取新条码
		/// </summary>
		/// <returns></returns>
		public string GetNewItemCode()
		{
			try
			{
				 // Asks DBUtils for a value over the Item_Code column of the prefixed
				 // ChargeItem_Dict table, passing true as the third argument.
				 int itemCode = PRINENOR.Modules.BrideDor.Core.DataAccess.DBUtils.GetMaxValue(DBConfig.Tb_Prefix + "ChargeItem_Dict", "Item_Code", true);

				 string newCode = itemCode.ToString();
				 // A returned value of 2 is replaced by "10001"; any other value is used as its
				 // text, so 10058 gives "10058".
				 if (newCode == "2")
				 {
                     newCode = "10001";
				 }
				return newCode;
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetNewItemCode(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 按排序条件获取SKU集前X行
		/// </summary>
		/// <param name="topNumber"></param>
		/// <param name="sqlFilter"></param>
		/// <param name="orderBy"></param>
		/// <returns></returns>
		public DataTable GetTopXDataList(int topNumber, string sqlFilter, string orderBy)
		{
			try
			{
				// topNumber, filter and order are forwarded unchanged.
				return chargeItemDictObj.GetTopXDataList(topNumber, sqlFilter, orderBy);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetTopXDataList(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 获取收费项目及库存带数据
		/// </summary>
		/// <param name="topNumber"></param>
		/// <param name="rangeLimitSQL"></param>
		/// <param name="localShopCode"></param>
		/// <param name="orderBy"></param>
		/// <param name="sqlFilter"></param>
		/// <returns></returns>
		public DataTable GetDataList_With_Stock(int topNumber, string rangeLimitSQL, string localShopCode, string sqlFilter, string orderBy)
        {
			try
			{
				// All five arguments are forwarded unchanged, including the caller-built
				// rangeLimitSQL text.
				return chargeItemDictObj.GetDataList_With_Stock(topNumber, rangeLimitSQL, localShopCode, sqlFilter, orderBy);
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.GetDataList_With_Stock(...):" + ex.Message);
			}
		}

		/// <summary>
		/// 转化为全局字典
		/// </summary>
		/// <param name="key"></param>
		/// <param name="oldShopCode"></param>
		/// <param name="errorMsg"></param>
		/// <returns></returns>
		public bool ConvertToGlobal(string key, string oldShopCode, out string errorMsg)
		{
			// errorMsg is set only when another shop or a "000" row already uses the name.
			errorMsg = null;

			try
			{
				//[1]获取实体记录
				ChargeItemDictInfo entity = this.GetEntity(int.Parse(key), false);

				//[2]判断是否已经存在
				string name = SecurityHelper.FiltrateSqlInjectionCharacters(entity.Item_Name);
				// The name must be unique among every row outside oldShopCode, including "000"
				// rows; moving "Veil" from shop 012 clashes with "Veil" in shop 015 or shop 000.
				DataTable dt = this.GetDataList("Item_Name='" + name + "' AND Shop_Code<>'" + EscapeSqlText(oldShopCode) + "'", "RID ASC");
				if (dt != null && dt.Rows.Count > 0)
				{
					errorMsg = "系统中（即：全局字典中或其他门店的商品/服务项目字典中）已经存在名称为[" + entity.Item_Name + "]的项目！";
					return false;
				}

				// Converts by setting the record's shop code to "000", the same code Add includes
				// in its name check.
				return chargeItemDictObj.ConvertToGlobal(key, "000");
			}
			catch (Exception ex)
			{
				throw new Exception(CODE_PATH + "ChargeItemDict.ConvertToGlobal(...):" + ex.Message);
			}
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sqlFilter"></param>
        /// <param name="orderBy"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        public DataTable GetDataListForOrderPost(string sqlFilter, string orderBy, System.Data.SqlClient.SqlTransaction trans)
        {
            try
            {
                // Reads within the caller's transaction, so the rows reflect changes the caller
                // has not yet committed.
                return chargeItemDictObj.GetDataListForOrderPost(sqlFilter, orderBy, trans);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "ChargeItemDict.GetDataListForOrderPost(...):" + ex.Message);
            }
        }

		//SQL字符串值转义
		private static string EscapeSqlText(string value)
		{
			// Doubles each single quote so the value stays inside its quoted literal; "O'Neil"
			// becomes "O''Neil", and null stays null, which concatenation renders as empty text.
			return value == null ? null : value.Replace("'", "''");
		}
        #endregion
	}
}
