/*
 * Serializable holder for a whole consume charge bill. It carries header fields copied from the
 * shop, order, table, member and operator, the money and point totals, reversal references, and
 * three child collections for line items, gifts and payments. String getters return "" in place of
 * null, numeric and date fields keep their type defaults, and the three lists start empty so a new
 * bill can be filled with Add at once. The class computes nothing. Totals, points and lists are
 * set by callers, and this class does not keep them consistent with one another.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 消费收银单
    /// </summary>
    [Serializable]
    public class ChargeMasterInfo
    {
        /// <summary>
        /// Charge_ID reads 0 until assigned; as an int it has no separate "no id" state other than
        /// that value.
        /// </summary>
        private int _Charge_ID;
        private string _Shop_Code;
        private string _Shop_Name;
        /// <summary>
        /// Charge_Biz_Type, Order_Type and Customer_Type are kept as strings. The ConsumeCharge
        /// enums give numeric codes with matching names, and an unset value reads as "", which
        /// matches none of them.
        /// </summary>
        private string _Charge_Biz_Type;
        private string _BizNo;
        private string _Order_No;
        private string _Order_Type;
        private string _Order_SequenceNo;
        private string _Table_No;
        /// <summary>
        /// Sub_Table_Nos is a single string that this class neither splits nor validates, so its
        /// format is whatever the caller writes.
        /// </summary>
        private string _Sub_Table_Nos;
        /// <summary>
        /// CardNo, MemberID, Name, Sex and MobileNo are stored copies on the bill; the setters only
        /// assign, so changing them here touches no member record.
        /// </summary>
        private string _CardNo;
        private string _MemberID;
        private string _Name;
        private string _Sex;
        private string _MobileNo;
        /// <summary>
        /// Operate_Date is a non-nullable DateTime and reads DateTime.MinValue until assigned.
        /// </summary>
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        /// <summary>
        /// Costs, Charges, Discounts and PayAmount are independent decimals. Setting one leaves the
        /// others and the line items' own amounts unchanged; for example, clearing ChargeItems does
        /// not reset Charges.
        /// </summary>
        private decimal _Costs;
        private decimal _Charges;
        private decimal _Discounts;
        private decimal _PayAmount;
        /// <summary>
        /// Cost_Points and Donate_Points are ints with no range check, so a negative value is
        /// stored as given.
        /// </summary>
        private int _Cost_Points;
        private int _Donate_Points;
        /// <summary>
        /// SK_Amount and ZL_Amount are plain decimals that no code here relates to PayAmount or to
        /// each other.
        /// </summary>
        private decimal _SK_Amount;
        private decimal _ZL_Amount;
        /// <summary>
        /// PayType_Desc is free text held apart from Payments; adding or removing a payment does
        /// not rewrite it, and Gift_Desc is likewise separate from Gifts.
        /// </summary>
        private string _PayType_Desc;
        private string _Customer_Type;
        private string _Gift_Desc;
        /// <summary>
        /// Member_PointCardID and PointCard_ConsumeQuantity read 0 both when no point card applies
        /// and when they were never set, so the two cases look the same.
        /// </summary>
        private int _Member_PointCardID;
        private int _PointCard_ConsumeQuantity;
        private string _PointCard_ID;
        private string _PointCard_Name;
        private string _Remark;
        /// <summary>
        /// The nested ConsumeCharge.BillStatus and the top-level BillStatus both use 1 and 2 for
        /// the valid and cancelled states, so a stored "2" means cancelled under either.
        /// </summary>
        private string _Bill_Status;
        /// <summary>
        /// BillType gives 2 to the reversal bill. Bill_Type, BCX_BizNo and CX_BizNo are strings
        /// that read "" when unset, and this class does not require a reversal number for that
        /// type.
        /// </summary>
        private string _Bill_Type;
        private string _BCX_BizNo;
        private string _CX_BizNo;
        /// <summary>
        /// Settle_Account_Flag reads as "" when unset, matching neither OperatorSettleAccountFlag
        /// code "0" nor "1".
        /// </summary>
        private string _Settle_Account_Flag;
        /// <summary>
        /// DebtCustomerName and DebtMobileNo are separate from Name and MobileNo, so a bill can
        /// carry a debtor who differs from the member fields.
        /// </summary>
        private string _DebtCustomerName;
        private string _DebtMobileNo;
        private string _Invoice_Gived;
        /// <summary>
        /// The three lists are created with the instance. Their setters accept null, and unlike the
        /// string properties the getters then return null, so Add would fail after such an
        /// assignment.
        /// </summary>
        private List<ChargeItemInfo> _ChargeItems = new List<ChargeItemInfo>();
        private List<ChargeGiftInfo> _Gifts = new List<ChargeGiftInfo>();
        private List<ChargePaymentInfo> _Payments = new List<ChargePaymentInfo>();

        public int Charge_ID
        {
            get { return _Charge_ID; }
            set { _Charge_ID = value; }
        }
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }
        public string Charge_Biz_Type
        {
            get { return (_Charge_Biz_Type == null) ? string.Empty : _Charge_Biz_Type; }
            set { _Charge_Biz_Type = value; }
        }
        public string BizNo
        {
            get { return (_BizNo == null) ? string.Empty : _BizNo; }
            set { _BizNo = value; }
        }
        public string Order_No
        {
            get { return (_Order_No == null) ? string.Empty : _Order_No; }
            set { _Order_No = value; }
        }
        public string Order_Type
        {
            get { return (_Order_Type == null) ? string.Empty : _Order_Type; }
            set { _Order_Type = value; }
        }
        public string Order_SequenceNo
        {
            get { return (_Order_SequenceNo == null) ? string.Empty : _Order_SequenceNo; }
            set { _Order_SequenceNo = value; }
        }
        public string Table_No
        {
            get { return (_Table_No == null) ? string.Empty : _Table_No; }
            set { _Table_No = value; }
        }
        public string Sub_Table_Nos
        {
            get { return (_Sub_Table_Nos == null) ? string.Empty : _Sub_Table_Nos; }
            set { _Sub_Table_Nos = value; }
        }
        public string CardNo
        {
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }
        public string MemberID
        {
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
        }
        public string Name
        {
            get { return (_Name == null) ? string.Empty : _Name; }
            set { _Name = value; }
        }
        public string Sex
        {
            get { return (_Sex == null) ? string.Empty : _Sex; }
            set { _Sex = value; }
        }
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }
        public DateTime Operate_Date
        {
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
        }
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value; }
        }
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value; }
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
        public decimal PayAmount
        {
            get { return _PayAmount; }
            set { _PayAmount = value; }
        }
        public int Cost_Points
        {
            get { return _Cost_Points; }
            set { _Cost_Points = value; }
        }
        public int Donate_Points
        {
            get { return _Donate_Points; }
            set { _Donate_Points = value; }
        }
        public decimal SK_Amount
        {
            get { return _SK_Amount; }
            set { _SK_Amount = value; }
        }
        public decimal ZL_Amount
        {
            get { return _ZL_Amount; }
            set { _ZL_Amount = value; }
        }
        public string PayType_Desc
        {
            get { return (_PayType_Desc == null) ? string.Empty : _PayType_Desc; }
            set { _PayType_Desc = value; }
        }
        public string Customer_Type
        {
            get { return (_Customer_Type == null) ? string.Empty : _Customer_Type; }
            set { _Customer_Type = value; }
        }
        public string Gift_Desc
        {
            get { return (_Gift_Desc == null) ? string.Empty : _Gift_Desc; }
            set { _Gift_Desc = value; }
        }
        public int Member_PointCardID
        {
            get { return _Member_PointCardID; }
            set { _Member_PointCardID = value; }
        }
        public int PointCard_ConsumeQuantity
        {
            get { return _PointCard_ConsumeQuantity; }
            set { _PointCard_ConsumeQuantity = value; }
        }
        public string PointCard_ID
        {
            get { return (_PointCard_ID == null) ? string.Empty : _PointCard_ID; }
            set { _PointCard_ID = value; }
        }
        public string PointCard_Name
        {
            get { return (_PointCard_Name == null) ? string.Empty : _PointCard_Name; }
            set { _PointCard_Name = value; }
        }
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }
        public string Bill_Status
        {
            get { return (_Bill_Status == null) ? string.Empty : _Bill_Status; }
            set { _Bill_Status = value; }
        }
        public string Bill_Type
        {
            get { return (_Bill_Type == null) ? string.Empty : _Bill_Type; }
            set { _Bill_Type = value; }
        }
        public string BCX_BizNo
        {
            get { return (_BCX_BizNo == null) ? string.Empty : _BCX_BizNo; }
            set { _BCX_BizNo = value; }
        }
        public string CX_BizNo
        {
            get { return (_CX_BizNo == null) ? string.Empty : _CX_BizNo; }
            set { _CX_BizNo = value; }
        }
        public string Settle_Account_Flag
        {
            get { return (_Settle_Account_Flag == null) ? string.Empty : _Settle_Account_Flag; }
            set { _Settle_Account_Flag = value; }
        }
        public string DebtCustomerName
        {
            get { return (_DebtCustomerName == null) ? string.Empty : _DebtCustomerName; }
            set { _DebtCustomerName = value; }
        }
        public string DebtMobileNo
        {
            get { return (_DebtMobileNo == null) ? string.Empty : _DebtMobileNo; }
            set { _DebtMobileNo = value; }
        }
        /// <summary>
        /// 是否已开发票（Enums.ConsumeCharge.InvoiceGived）
        /// </summary>
        public string Invoice_Gived
        {
            get { return (_Invoice_Gived == null) ? string.Empty : _Invoice_Gived; }
            set { _Invoice_Gived = value; }
        }
        public List<ChargeItemInfo> ChargeItems
        {
            // The list itself is returned, not a copy, so adding to ChargeItems changes this bill
            // directly.
            get { return _ChargeItems; }
            set { _ChargeItems = value; }
        }
        public List<ChargeGiftInfo> Gifts
        {
            get { return _Gifts; }
            set { _Gifts = value; }
        }
        public List<ChargePaymentInfo> Payments
        {
            get { return _Payments; }
            set { _Payments = value; }
        }
    }
}
