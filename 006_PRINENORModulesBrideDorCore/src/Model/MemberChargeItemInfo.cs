/*
 * Holds one charge item owned by a member, with the member ID, item identity, unit, the total
 * Quantity and the Consumed_Quantity. String properties read null fields as string.Empty, and the
 * decimals start at 0.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    /// <summary>
    /// 会员拥有的收费项目（套餐划次项目）
    /// </summary>
    [Serializable]
    public class MemberChargeItemInfo
    {
        private int _RID;
        private string _MemberID;
        private string _Item_Type;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Quantity;
        /// <summary>
        /// Kept apart from Quantity: no remaining count is computed and nothing stops it from
        /// exceeding Quantity; with Quantity 5 and 2 consumed, a caller works out 3 remaining
        /// itself.
        /// </summary>
        private decimal _Consumed_Quantity;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string MemberID
        {
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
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
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        public decimal Consumed_Quantity
        {
            get { return _Consumed_Quantity; }
            set { _Consumed_Quantity = value; }
        }
    }
}
