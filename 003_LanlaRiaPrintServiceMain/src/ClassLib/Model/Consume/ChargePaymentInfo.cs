/*
 * Holds one payment line of a bill: its sequence number, the parent record identifier, the payment
 * method code and name, the amount, and a voucher number. String properties read back string.Empty
 * when their field is null, and Clone returns a new instance built by copying each property.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.Consume
{
    [Serializable]
    public class ChargePaymentInfo
    {
		#region 字段和属性
        /// <summary>
        /// 累加流水号(表示第几种付款方式)
        /// </summary>
        private int _RID;
        /// <summary>
        /// RID and MasterID are plain ints defaulting to 0; nothing here checks that MasterID
        /// matches an existing master record or that RIDs are unique under it.
        /// </summary>
        public int RID
        {
            set { this._RID = value; }
            get { return this._RID; }
		}

        /// <summary>
        /// 父ID,表示此字段属于哪个主记录
        /// </summary>
        private int _MasterID;
        public int MasterID
        {
            set { this._MasterID = value; }
            get { return this._MasterID; }
		}

        /// <summary>
        /// 付款方式编码
        /// </summary>
        private string _PayType_Code;
        public string PayType_Code
        {
            set { _PayType_Code = value; }
            get 
            {
                if (this._PayType_Code == null)
                {
                    return string.Empty;
                }
                return this._PayType_Code; 
            }
		}

        /// <summary>
        /// 付款方式说明
        /// </summary>
        private string _PayType_Name;
        public string PayType_Name
        {
            set { _PayType_Name = value; }
            get 
            {
                if (this._PayType_Name == null)
                {
                    return string.Empty;
                }
                return this._PayType_Name;
            }
		}

        /// <summary>
        /// 付款方式对应的金额
        /// </summary>
        private decimal _PayAmount;
        /// <summary>
        /// Stored as given; it is not compared with any bill total.
        /// </summary>
        public decimal PayAmount
        {
            set { this._PayAmount = value; }
            get { return this._PayAmount; }
		}

        /// <summary>
        /// 凭证号码
        /// </summary>
        private string _Certificate_No;
        public string Certificate_No
        {
            set { _Certificate_No = value; }
            get 
            {
                if (this._Certificate_No == null)
                {
                    return string.Empty;
                }
                return this._Certificate_No;
            }
		}
		#endregion

        #region 克隆方法
        /// <summary>
        /// Copies through the getters, so a null code, name or voucher number becomes string.Empty
        /// in the copy. MasterID is kept, leaving the copy tied to the same parent identifier until
        /// a caller changes it.
        /// </summary>
        public ChargePaymentInfo Clone()
        {
            ChargePaymentInfo paymentInfo = new ChargePaymentInfo();
            paymentInfo.RID = this.RID; 
            paymentInfo.MasterID = this.MasterID;
            paymentInfo.PayType_Code = this.PayType_Code;
            paymentInfo.PayType_Name = this.PayType_Name;
            paymentInfo.PayAmount = this.PayAmount;
            paymentInfo.Certificate_No = this.Certificate_No;

            return paymentInfo;
        }
        #endregion

    }
}
