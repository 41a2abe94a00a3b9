/*
 * Describes one gift line of a donation bill, with record and master IDs, item type, code, name
 * and unit, and decimal price, quantity and amount; it mirrors BillItemInfo without Item_Category
 * or a Clone method.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Gift
{
    /// <summary>
    /// 礼品赠送单明细
    /// </summary>
    [Serializable]
    public class GiftDonateItemInfo
    {
        private int _RID;
        /// <summary>
        /// MasterID defaults to 0 and is not set by adding the line to a GiftDonateInfo.DonateItems
        /// list.
        /// </summary>
        private int _MasterID;
        private string _Item_Type;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Price;
        private decimal _Quantity;
        private decimal _Amount;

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
        /// <summary>
        /// Amount is stored as given and not computed; Price 3 with Quantity 2 leaves Amount at 0
        /// until it is assigned 6.
        /// </summary>
        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }
    }
}
