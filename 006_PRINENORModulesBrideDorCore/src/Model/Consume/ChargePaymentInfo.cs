/*
 * Holds one payment line of a consumption charge bill as a serializable property bag: integer IDs,
 * a pay-type code and name, a certificate number and a decimal amount, with no logic beyond null
 * handling.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 消费收银单支付方式
    /// </summary>
    [Serializable]
    public class ChargePaymentInfo
    {
        private int _RID;
        private int _MasterID;
        private string _PayType_Code;
        private string _PayType_Name;
        private decimal _PayAmount;
        private string _Certificate_No;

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
        public string PayType_Code
        {
            // Each string getter turns a stored null into string.Empty, so callers can compare or
            // concatenate without null checks, while the setter still stores null exactly as
            // given.
            get { return (_PayType_Code == null) ? string.Empty : _PayType_Code; }
            set { _PayType_Code = value; }
        }
        public string PayType_Name
        {
            get { return (_PayType_Name == null) ? string.Empty : _PayType_Name; }
            set { _PayType_Name = value; }
        }
        public decimal PayAmount
        {
            get { return _PayAmount; }
            set { _PayAmount = value; }
        }
        public string Certificate_No
        {
            get { return (_Certificate_No == null) ? string.Empty : _Certificate_No; }
            set { _Certificate_No = value; }
        }
    }
}
