/*
 * Reads point cards from DataAccess.PointCard.PointCard and, on request, fills in the charge items
 * each card contains. GetEntity loads the card first. Only if the card was found does it query
 * DataAccess.PointCard.PointCardChargeItem and map each row into a PointCardChargeItemInfo added
 * to entity.ChargeItems. Errors are rethrown with CODE_PATH and the method name in front of the
 * original message.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Model.PointCard;

namespace PRINENOR.Modules.BrideDor.Core.Business.PointCard
{
    /// <summary>
    /// 类名：PointCard
    /// 描述：计次卡字典
    /// </summary>
    public class PointCard
    {
        private const string CODE_PATH = "Core.PointCard.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.PointCard pointCardObj;

        public PointCard()
        {
            pointCardObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.PointCard();
        }

        /// <summary>
        /// 取得计次卡；不存在时返回 PointCard_ID 为空的实体
        /// </summary>
        /// <param name="pointCard_ID">计次卡ID</param>
        /// <param name="loadChargeItems">是否同时读出计次卡包含的收费项目</param>
        public PointCardInfo GetEntity(string pointCard_ID, bool loadChargeItems)
        {
            try
            {
                PointCardInfo entity = pointCardObj.GetEntity(pointCard_ID);
                // An empty PointCard_ID marks a missing card, so no item query is made for it even
                // when loadChargeItems is true.
                if (loadChargeItems && !string.IsNullOrEmpty(entity.PointCard_ID))
                {
                    // The ID is embedded in the filter text with each single quote doubled, so an
                    // ID a'b is searched as 'a''b'. Items come back in ascending RID order.
                    DataTable dt = new PRINENOR.Modules.BrideDor.Core.DataAccess.PointCard.PointCardChargeItem().GetDataList(-1, 0,
                        "PointCard_ID='" + entity.PointCard_ID.Replace("'", "''") + "'", "RID ASC");
                    // Each row is appended to entity.ChargeItems, which must already exist on the
                    // entity. Text columns use ToString, which turns DBNull into an empty string,
                    // whereas a DBNull in RID, Price, Discounted_Price or Quantity makes Convert
                    // throw.
                    foreach (DataRow dr in dt.Rows)
                    {
                        PointCardChargeItemInfo item = new PointCardChargeItemInfo();
                        item.RID = Convert.ToInt32(dr["RID"]);
                        item.PointCard_ID = dr["PointCard_ID"].ToString();
                        item.Item_Type = dr["Item_Type"].ToString();
                        item.Item_Code = dr["Item_Code"].ToString();
                        item.Item_Name = dr["Item_Name"].ToString();
                        item.Unit = dr["Unit"].ToString();
                        item.Price = Convert.ToDecimal(dr["Price"]);
                        item.Discounted_Price = Convert.ToDecimal(dr["Discounted_Price"]);
                        item.Quantity = Convert.ToDecimal(dr["Quantity"]);
                        entity.ChargeItems.Add(item);
                    }
                }
                return entity;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "PointCard.GetEntity(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得符合条件的计次卡
        /// </summary>
        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return pointCardObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "PointCard.GetDataList(...):" + ex.Message);
            }
        }
    }
}
