/*
 * Holds one member voucher row: which member owns it, its number, code and face value, who issued
 * it, where and when, and where and when it was used, plus usage and status text. Each column is a
 * private field behind a property. String getters return string.Empty when the field is null.
 * Decimal and DateTime members read 0 and DateTime.MinValue until set. Setters do not validate or
 * relate fields to each other. Clone copies every member through its getter.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    [Serializable]
    public class MemberVoucherInfo
    {
        /// <summary>
        /// The private fields are what [Serializable] formatters write out, so a field left null
        /// stays null in serialized form even though its getter reports string.Empty.
        /// </summary>
        private Int32 _RID;

        private String _MemberID;

        private String _VoucherNo;

        private String _Voucher_Code;

        /// <summary>
        /// Face value is Decimal, so amounts such as 50.00 are kept exactly. No lower or upper
        /// bound is applied.
        /// </summary>
        private Decimal _Face_Value;

        private String _Operator_Code;

        private String _Operator_Name;

        private DateTime _Distribute_Date;

        private String _Distribute_Shop_Code;

        private String _Distribute_Shop_Name;

        private String _Using_Flag;

        /// <summary>
        /// The used date stays at DateTime.MinValue until assigned, whatever Using_Flag or Status
        /// say.
        /// </summary>
        private DateTime _Used_Date;

        private String _Used_Shop_Code;

        private String _Used_Shop_Name;

        private String _Status;

        public Int32 RID
        {
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// The member identifier is a string, so values with leading zeros such as "007" are kept
        /// as typed.
        /// </summary>
        public String MemberID
        {
            get
            {
                if (this._MemberID == null)
                {
                    return string.Empty;
                }
                return this._MemberID; 
            }
            set { this._MemberID = value; }
        }

        /// <summary>
        /// VoucherNo and Voucher_Code are separate strings. Nothing here checks that they match or
        /// that either is unique.
        /// </summary>
        public String VoucherNo
        {
            get
            {
                if (this._VoucherNo == null)
                {
                    return string.Empty;
                }
                return this._VoucherNo; 
            }
            set { this._VoucherNo = value; }
        }

        public String Voucher_Code
        {
            get
            {
                if (this._Voucher_Code == null)
                {
                    return string.Empty;
                }
                return this._Voucher_Code; 
            }
            set { this._Voucher_Code = value; }
        }

        public Decimal Face_Value
        {
            get { return this._Face_Value; }
            set { this._Face_Value = value; }
        }

        public String Operator_Code
        {
            get
            {
                if (this._Operator_Code == null)
                {
                    return string.Empty;
                }
                return this._Operator_Code; 
            }
            set { this._Operator_Code = value; }
        }

        public String Operator_Name
        {
            get
            {
                if (this._Operator_Name == null)
                {
                    return string.Empty;
                }
                return this._Operator_Name; 
            }
            set { this._Operator_Name = value; }
        }

        /// <summary>
        /// The issue and use dates are independent. No check ensures a voucher is used after it was
        /// issued.
        /// </summary>
        public DateTime Distribute_Date
        {
            get { return this._Distribute_Date; }
            set { this._Distribute_Date = value; }
        }

        public String Distribute_Shop_Code
        {
            get
            {
                if (this._Distribute_Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Distribute_Shop_Code; 
            }
            set { this._Distribute_Shop_Code = value; }
        }

        public String Distribute_Shop_Name
        {
            get
            {
                if (this._Distribute_Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Distribute_Shop_Name; 
            }
            set { this._Distribute_Shop_Name = value; }
        }

        /// <summary>
        /// Using_Flag and Status are separate text values. Changing one does not update the other,
        /// and neither is checked against a fixed set.
        /// </summary>
        public String Using_Flag
        {
            get
            {
                if (this._Using_Flag == null)
                {
                    return string.Empty;
                }
                return this._Using_Flag; 
            }
            set { this._Using_Flag = value; }
        }

        public DateTime Used_Date
        {
            get { return this._Used_Date; }
            set { this._Used_Date = value; }
        }

        /// <summary>
        /// The shop where the voucher was used may differ from the issuing shop. These fields are
        /// never compared with the Distribute_Shop ones.
        /// </summary>
        public String Used_Shop_Code
        {
            get
            {
                if (this._Used_Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Used_Shop_Code; 
            }
            set { this._Used_Shop_Code = value; }
        }

        public String Used_Shop_Name
        {
            get
            {
                if (this._Used_Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Used_Shop_Name; 
            }
            set { this._Used_Shop_Name = value; }
        }

        public String Status
        {
            get
            {
                if (this._Status == null)
                {
                    return string.Empty;
                }
                return this._Status; 
            }
            set { this._Status = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public MemberVoucherInfo Clone()
        {
            // Each member is read through its getter, so a null string becomes string.Empty in the
            // copy. Strings are immutable and the rest are value types, so the clone and the
            // source can change independently.
            return new MemberVoucherInfo
            {
                RID = this.RID,
                MemberID = this.MemberID,
                VoucherNo = this.VoucherNo,
                Voucher_Code = this.Voucher_Code,
                Face_Value = this.Face_Value,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Distribute_Date = this.Distribute_Date,
                Distribute_Shop_Code = this.Distribute_Shop_Code,
                Distribute_Shop_Name = this.Distribute_Shop_Name,
                Using_Flag = this.Using_Flag,
                Used_Date = this.Used_Date,
                Used_Shop_Code = this.Used_Shop_Code,
                Used_Shop_Name = this.Used_Shop_Name,
                Status = this.Status,
            };
        }
    }
}
