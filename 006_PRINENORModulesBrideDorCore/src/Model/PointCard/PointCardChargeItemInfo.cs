/*
 * Describes one item covered by a point card as a serializable data object: its type, code, name,
 * unit, standard and discounted price, and usable quantity, with a member-wise Clone. String
 * getters return an empty string for null, except PointCard_ID, which returns its raw value.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.PointCard
{
    /// <summary>
    /// 点点卡可充值项目
    /// </summary>
    [Serializable]
    public class PointCardChargeItemInfo
    {
        #region 私有属性变量

        private int _RID;
        private string _PointCard_ID;
        private string _Item_Type;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Price;
        private decimal _Discounted_Price;
        private decimal _Quantity;

        #endregion


        /// <summary>
        /// 记录ID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        /// <summary>
        /// 项目类型
        /// </summary>
        public string Item_Type
        {
            get { return (_Item_Type == null) ? string.Empty : _Item_Type; }
            set { _Item_Type = value; }
        }

        /// <summary>
        /// 点点卡ID
        /// </summary>
        public string PointCard_ID
        {
            // PointCard_ID has no null-to-empty guard, so an item never linked to a card reads
            // null here. Nothing keeps it equal to the owning PointCardInfo.PointCard_ID.
            get { return _PointCard_ID; }
            set { _PointCard_ID = value; }
        }

        /// <summary>
        /// 项目编码
        /// </summary>
        public string Item_Code
        {
            get { return (_Item_Code == null) ? string.Empty : _Item_Code; }
            set { _Item_Code = value; }
        }

        /// <summary>
        /// 项目名称
        /// </summary>
        public string Item_Name
        {
            get { return (_Item_Name == null) ? string.Empty : _Item_Name; }
            set { _Item_Name = value; }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return (_Unit == null) ? string.Empty : _Unit; }
            set { _Unit = value; }
        }

        /// <summary>
        /// 标准价格
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// 优惠价格
        /// </summary>
        public decimal Discounted_Price
        {
            // Price and Discounted_Price are independent; no rule checks that the discounted price
            // is lower.
            get { return _Discounted_Price; }
            set { _Discounted_Price = value; }
        }

        /// <summary>
        /// 可使用数量
        /// </summary>
        public decimal Quantity
        {
            // Quantity is a decimal, so fractional amounts such as 2.5 can be stored.
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        public PointCardChargeItemInfo Clone()
        {
            // Every field is a value type or a string, so the new object shares nothing mutable
            // with the source.
            PointCardChargeItemInfo model = new PointCardChargeItemInfo();
            
            model.RID=this.RID ;
            // A null PointCard_ID stays null in the copy, while null strings read through the
            // other getters become empty strings.
            model.PointCard_ID=this.PointCard_ID;
            model.Item_Type = this.Item_Type;
            model.Item_Code = this.Item_Code;
            model.Item_Name = this.Item_Name;
            model.Unit = this.Unit;
            model.Price = this.Price;
            model.Discounted_Price = this.Discounted_Price;
            model.Quantity = this.Quantity;

            return model;
        }
    }

}
