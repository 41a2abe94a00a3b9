/*
 * Serializable holder for one bill line, collected in ChargeMasterInfo.ChargeItems. It keeps the
 * item's type, category, code and name as copied text, the money figures as decimals, and the
 * waiter and flags as strings. No property reacts to another: changing Price or Quantity leaves
 * Costs, Charges and Discounts as they were. Any line total must therefore be worked out by the
 * caller and written back explicitly.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 消费收银单明细
    /// </summary>
    [Serializable]
    public class ChargeItemInfo
    {
        private int _RID;
        private int _MasterID;
        /// <summary>
        /// Item_Type is kept as a code string; an empty value passed to ChargeItemTypeConverter
        /// comes back unchanged rather than being parsed.
        /// </summary>
        private string _Item_Type;
        private string _Item_Category;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Price;
        private decimal _Quantity;
        /// <summary>
        /// Costs, Charges and Discounts are separate stored amounts with no sign or range check, so
        /// a negative or zero value is kept as given.
        /// </summary>
        private decimal _Costs;
        private decimal _Charges;
        private decimal _Discounts;
        private string _Discount_Desc;
        /// <summary>
        /// Waiter_Code and Waiter_Name are stored side by side; setting one does not look up or
        /// update the other.
        /// </summary>
        private string _Waiter_Code;
        private string _Waiter_Name;
        /// <summary>
        /// Donate_Flag reads as "" when unset, which equals neither "0" nor "1".
        /// </summary>
        private string _Donate_Flag;
        /// <summary>
        /// Settle_Account_Flag is likewise a string code that reads as "" until it is assigned.
        /// </summary>
        private string _Settle_Account_Flag;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public int MasterID
        {
            get { return _MasterID; }
            set { _MasterID = value; }
        }
        public string Item_Type
        {
            get { return (_Item_Type == null) ? string.Empty : _Item_Type; }
            set { _Item_Type = value; }
        }
        public string Item_Category
        {
            get { return (_Item_Category == null) ? string.Empty : _Item_Category; }
            set { _Item_Category = value; }
        }
        public string Item_Code
        {
            get { return (_Item_Code == null) ? string.Empty : _Item_Code; }
            set { _Item_Code = value; }
        }
        public string Item_Name
        {
            get { return (_Item_Name == null) ? string.Empty : _Item_Name; }
            set { _Item_Name = value; }
        }
        public string Unit
        {
            get { return (_Unit == null) ? string.Empty : _Unit; }
            set { _Unit = value; }
        }
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        public decimal Costs
        {
            get { return _Costs; }
            set { _Costs = value; }
        }
        public decimal Charges
        {
            get { return _Charges; }
            set { _Charges = value; }
        }
        public decimal Discounts
        {
            get { return _Discounts; }
            set { _Discounts = value; }
        }
        public string Discount_Desc
        {
            get { return (_Discount_Desc == null) ? string.Empty : _Discount_Desc; }
            set { _Discount_Desc = value; }
        }
        public string Waiter_Code
        {
            get { return (_Waiter_Code == null) ? string.Empty : _Waiter_Code; }
            set { _Waiter_Code = value; }
        }
        public string Waiter_Name
        {
            get { return (_Waiter_Name == null) ? string.Empty : _Waiter_Name; }
            set { _Waiter_Name = value; }
        }
        public string Donate_Flag
        {
            get { return (_Donate_Flag == null) ? string.Empty : _Donate_Flag; }
            set { _Donate_Flag = value; }
        }
        public string Settle_Account_Flag
        {
            get { return (_Settle_Account_Flag == null) ? string.Empty : _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value; }
        }
    }
}
