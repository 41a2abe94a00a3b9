/*
 * Holds one consumable-cost line as a serializable data object: shop, the charge it belongs to,
 * the master item and the consumed item, with price, quantity, amount and date. The string getters
 * return string.Empty in place of null. Clone makes a property-by-property copy through those
 * getters. No member computes or checks anything, so every value is exactly what the caller
 * stored.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 耗材成本表
    /// </summary>
    [Serializable]
    public class MaterialCostInfo
    {
        #region Properties

        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Shop_Code;

        public string Shop_Code
        {
            get { if (this._Shop_Code == null)return string.Empty; return _Shop_Code; }
            set { _Shop_Code = value; }
        }
        /// <summary>
        /// Charge_ID and Charge_BizNo are stored side by side, and nothing checks that they refer
        /// to the same charge.
        /// </summary>
        private int _Charge_ID;

        public int Charge_ID
        {
            get { return _Charge_ID; }
            set { _Charge_ID = value; }
        }
        private string _Charge_BizNo;

        public string Charge_BizNo
        {
            get { if (this._Charge_BizNo == null)return string.Empty; return _Charge_BizNo; }
            set { _Charge_BizNo = value; }
        }
        private string _Master_Item_Code;

        public string Master_Item_Code
        {
            get { if (this._Master_Item_Code == null)return string.Empty; return _Master_Item_Code; }
            set { _Master_Item_Code = value; }
        }
        private string _Master_Item_Name;

        public string Master_Item_Name
        {
            get { if (this._Master_Item_Name == null)return string.Empty; return _Master_Item_Name; }
            set { _Master_Item_Name = value; }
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
        private decimal _Price;

        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private decimal _Quantity;

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        /// <summary>
        /// Not derived from the other fields. With Price 2.5 and Quantity 4 this still returns
        /// whatever was set, 0 if never assigned, rather than 10, so the code filling the record
        /// must compute it.
        /// </summary>
        private decimal _Amount;

        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
        /// <summary>
        /// Reads as DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _Cost_Date;

        public DateTime Cost_Date
        {
            get { return _Cost_Date; }
            set { _Cost_Date = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public MaterialCostInfo Clone()
        {
            // All fifteen properties are copied. Strings are read through their getters, so a null
            // Item_Name here becomes "" in the copy. The decimals and the DateTime are copied by
            // value.
            return new MaterialCostInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Charge_ID = this.Charge_ID,
                Charge_BizNo = this.Charge_BizNo,
                Master_Item_Code = this.Master_Item_Code,
                Master_Item_Name = this.Master_Item_Name,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Price = this.Price,
                Quantity = this.Quantity,
                Amount = this.Amount,
                Cost_Date = this.Cost_Date
            };
        }
        #endregion
    }
}
