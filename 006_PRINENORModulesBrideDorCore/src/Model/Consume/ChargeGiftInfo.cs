/*
 * Serializable holder for one gift line, held in ChargeMasterInfo.Gifts. It only stores values:
 * Price, Quantity and Charges are set independently. Nothing here computes Charges from the other
 * two or compares them.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 消费收银单赠品
    /// </summary>
    [Serializable]
    public class ChargeGiftInfo
    {
        /// <summary>
        /// RID and MasterID are plain ints that read 0 until assigned; this class does not tie
        /// MasterID to any ChargeMasterInfo.Charge_ID.
        /// </summary>
        private int _RID;
        private int _MasterID;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        /// <summary>
        /// Decimal avoids binary rounding, so for example 2 × 9.90 is exactly 19.80 when a caller
        /// multiplies Price by Quantity.
        /// </summary>
        private decimal _Price;
        private decimal _Quantity;
        private decimal _Charges;
        /// <summary>
        /// Gift_Type and Settle_Account_Flag are code strings that read "" when unset.
        /// </summary>
        private string _Gift_Type;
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
        public decimal Charges
        {
            get { return _Charges; }
            set { _Charges = value; }
        }
        public string Gift_Type
        {
            get { return (_Gift_Type == null) ? string.Empty : _Gift_Type; }
            set { _Gift_Type = value; }
        }
        public string Settle_Account_Flag
        {
            get { return (_Settle_Account_Flag == null) ? string.Empty : _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value; }
        }
    }
}
