/*
 * Describes one sub-item of a charge item: the master item code it belongs to, the sub-item's own
 * type, category, code, name and unit, and its purchase price, quantity and cost. The string
 * getters return string.Empty for null fields. Clone copies the ten properties through them into a
 * new object.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Goods
{
    /// <summary>
    /// 收费项目子项
    /// </summary>
    [Serializable]
    public class ChargeItemSubItemInfo
    {
        #region  Properties

        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        /// <summary>
        /// Links to the master item only through this code string, and nothing here checks that
        /// link.
        /// </summary>
        private string _Master_Item_Code;

        public string Master_Item_Code
        {
            get { if (this._Master_Item_Code == null)return string.Empty; return _Master_Item_Code; }
            set { _Master_Item_Code = value; }
        }
        private string _Item_Type;

        public string Item_Type
        {
            get { if (this._Item_Type == null)return string.Empty; return _Item_Type; }
            set { _Item_Type = value; }
        }
        private string _Item_Category;

        public string Item_Category
        {
            get { if (this._Item_Category == null)return string.Empty; return _Item_Category; }
            set { _Item_Category = value; }
        }
        private string _Item_Code;

        public string Item_Code
        {
            get { if (this._Item_Code == null)return string.Empty; return _Item_Code; }
            set { _Item_Code = value; }
        }
        private string _Item_Name;

        public string Item_Name
        {
            get { if (this._Item_Name == null)return string.Empty; return _Item_Name; }
            set { _Item_Name = value; }
        }
        private string _Unit;

        public string Unit
        {
            get { if (this._Unit == null)return string.Empty; return _Unit; }
            set { _Unit = value; }
        }
        private decimal _Purchase_Price;

        public decimal Purchase_Price
        {
            get { return _Purchase_Price; }
            set { _Purchase_Price = value; }
        }
        private decimal _Quantity;

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        /// <summary>
        /// Stored, not computed. A Purchase_Price of 12 with a Quantity of 0.5 does not make this 6
        /// unless the caller sets 6.
        /// </summary>
        private decimal _Costs;

        public decimal Costs
        {
            get { return _Costs; }
            set { _Costs = value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Strings are read through their getters, so a null Unit here is "" in the copy. The three
        /// decimals are copied by value.
        /// </summary>
        public ChargeItemSubItemInfo Clone()
        {
            return new ChargeItemSubItemInfo
            {
                RID = this.RID,
                Master_Item_Code = this.Master_Item_Code,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Purchase_Price = this.Purchase_Price,
                Quantity = this.Quantity,
                Costs = this.Costs
            };
        }
        #endregion
    }
}
