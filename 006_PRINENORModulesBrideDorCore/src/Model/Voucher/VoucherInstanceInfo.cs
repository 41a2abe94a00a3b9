/*
 * Describes one issued voucher: an optional VoucherDictInfo for its type, plus the voucher's
 * serial number, type code, master ID, validity window, owning shop, allocation and distribution
 * details, and customer and use details. String properties never return null, and DateTime
 * properties read DateTime.MinValue until set; no property checks one date or state against
 * another. Clone makes a new instance and, when a type object is attached, clones that too, so the
 * copy holds no mutable object in common with the source.
 */
using System;
using PRINENOR.Modules.BrideDor.Core.Model.Voucher;

namespace PRINENOR.Modules.BrideDor.Core.Model.Voucher
{
    /// <summary>
    ///  抵用券实例表
    /// </summary>
    [Serializable]
    public class VoucherInstanceInfo
    {
        private VoucherDictInfo _VoucherDictInfo;
        /// <summary>
        /// The string fields start as null, MasterID as 0 and the DateTime fields as
        /// DateTime.MinValue.
        /// </summary>
        private string _VoucherNo;
        private string _Voucher_Code;
        private int _MasterID;
        private DateTime _Voucher_TakeEffect_Date;
        private DateTime _Voucher_Expire_Date;
        private string _BelongTo_Shop_Code;
        private string _BelongTo_Shop_Name;
        private DateTime _Allocate_Date;
        private string _Allocate_Operator_Code;
        private string _Allocate_Operator_Name;
        private DateTime _Distribute_Date;
        private string _Distribute_Operator_Code;
        private string _Distribute_Operator_Name;
        private string _Customer_Type;
        private string _MemberID;
        private string _Using_Flag;
        private DateTime _Used_Date;
        private string _Used_Shop_Code;
        private string _Used_Shop_Name;


        /// <summary>
        /// 抵用券类别对象（包含此券类别的其他信息，如：名称，面值等）
        /// </summary>
        public VoucherDictInfo VoucherDictInfo
        {
            // An auto-property that starts as null; nothing fills it from Voucher_Code or
            // MasterID, so it is present only when a caller attaches an object.
            get;
            set;
        }

        /// <summary>
        /// 抵用券序列号
        /// 发行抵用券时按流水号生产，前面加上码类编码。如：JDCYT.VOUCHER日期20130108流水001，则VoucherNo为：JDCYT.VOUCHER20130108001
        /// </summary>
        public string VoucherNo
        {
            get
            {
                if (_VoucherNo == null)
                {
                    return string.Empty;
                }
                return _VoucherNo;
            }
            // The serial number is stored as given; no sequence is generated or checked here.
            set { _VoucherNo = value; }
        }
        /// <summary>
        /// 抵用券编码,改为非_MasterID，与原来的VoucherDict表中的主键匹配(避免修改论坛字典表)
        /// </summary>
        public string Voucher_Code
        {
            get
            {
                if (_Voucher_Code == null)
                {
                    return string.Empty;
                }
                return _Voucher_Code;
            }
            // Nothing checks that this equals VoucherDictInfo.Voucher_Code when both are set, so
            // the two can differ.
            set { _Voucher_Code = value; }
        }
        /// <summary>
        /// (主键)抵用券所属券类型的MaserID
        /// </summary>
        public int MasterID
        {
            get { return _MasterID; }
            // Reads 0 until assigned; the class does not generate it.
            set { _MasterID = value; }
        }
        /// <summary>
        /// 有效开始日期
        /// </summary>
        public DateTime Voucher_TakeEffect_Date
        {
            get { return _Voucher_TakeEffect_Date; }
            // No check that this start comes before Voucher_Expire_Date; both read
            // DateTime.MinValue until set.
            set { _Voucher_TakeEffect_Date = value; }
        }
        /// <summary>
        /// 有效到期日期
        /// </summary>
        public DateTime Voucher_Expire_Date
        {
            get { return _Voucher_Expire_Date; }
            // Whole DateTime values, time of day included, are stored, so an expiry stored as
            // midnight ends at 00:00 of that day unless the caller compares dates only.
            set { _Voucher_Expire_Date = value; }
        }
        /// <summary>
        /// 抵用券隶属门店编码(即：哪个门店回收的)
        /// </summary>
        public string BelongTo_Shop_Code
        {
            get
            {
                if (_BelongTo_Shop_Code == null)
                {
                    return string.Empty;
                }
                return _BelongTo_Shop_Code;
            }
            // The owning shop is separate from Used_Shop_Code; a voucher can record one shop as
            // owner and another as the place of use.
            set { _BelongTo_Shop_Code = value; }
        }
        /// <summary>
        /// 抵用券隶属门店名称
        /// </summary>
        public string BelongTo_Shop_Name
        {
            get
            {
                if (_BelongTo_Shop_Name == null)
                {
                    return string.Empty;
                }
                return _BelongTo_Shop_Name;
            }
            set { _BelongTo_Shop_Name = value; }
        }
        /// <summary>
        /// 分配给各门店抵用券的时间
        /// </summary>
        public DateTime Allocate_Date
        {
            get { return _Allocate_Date; }
            // Allocation date, operator code and operator name are set separately; none is stamped
            // when another changes.
            set { _Allocate_Date = value; }
        }
        /// <summary>
        /// 分配给各门店抵用券的的操作人编码
        /// </summary>
        public string Allocate_Operator_Code
        {
            get
            {
                if (_Allocate_Operator_Code == null)
                {
                    return string.Empty;
                }
                return _Allocate_Operator_Code;
            }
            set { _Allocate_Operator_Code = value; }
        }
        /// <summary>
        /// 分配给各门店抵用券的的操作人姓名
        /// </summary>
        public string Allocate_Operator_Name
        {
            get
            {
                if (_Allocate_Operator_Name == null)
                {
                    return string.Empty;
                }
                return _Allocate_Operator_Name;
            }
            set { _Allocate_Operator_Name = value; }
        }
        /// <summary>
        /// 发放抵用券的时间
        /// </summary>
        public DateTime Distribute_Date
        {
            get { return _Distribute_Date; }
            // Distribution details are independent of allocation details; nothing checks that
            // distribution comes after allocation.
            set { _Distribute_Date = value; }
        }
        /// <summary>
        /// 发放抵用券的操作人编码
        /// </summary>
        public string Distribute_Operator_Code
        {
            get
            {
                if (_Distribute_Operator_Code == null)
                {
                    return string.Empty;
                }
                return _Distribute_Operator_Code;
            }
            set { _Distribute_Operator_Code = value; }
        }
        /// <summary>
        /// 发放抵用券的操作人姓名
        /// </summary>
        public string Distribute_Operator_Name
        {
            get
            {
                if (_Distribute_Operator_Name == null)
                {
                    return string.Empty;
                }
                return _Distribute_Operator_Name;
            }
            set { _Distribute_Operator_Name = value; }
        }
        /// <summary>
        /// 客户类型
        /// 值如：classid=’JALREREN.CUSTOMER.TYPE’ （’01’:会员/’02’:宾客）
        /// </summary>
        public string Customer_Type
        {
            get
            {
                if (_Customer_Type == null)
                {
                    return string.Empty;
                }
                return _Customer_Type;
            }
            // The type code is free text; a value outside the listed codes is stored as is, and
            // MemberID is kept whatever the type says.
            set { _Customer_Type = value; }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string MemberID
        {
            get
            {
                if (_MemberID == null)
                {
                    return string.Empty;
                }
                return _MemberID;
            }
            set { _MemberID = value; }
        }
        /// <summary>
        /// 值如：classid=’BIZ_FLAG’ （Y:是；N:否）
        /// </summary>
        public string Using_Flag
        {
            // An unset flag reads string.Empty, which is neither Y nor N, so a caller testing only
            // for N treats a flag that was never set differently from one set to N.
            get
            {
                if (_Using_Flag == null)
                {
                    return string.Empty;
                }
                return _Using_Flag;
            }
            // The setter accepts any string, including lower-case y or n, with no mapping.
            set { _Using_Flag = value; }
        }
        /// <summary>
        /// 使用时间
        /// </summary>
        public DateTime Used_Date
        {
            get { return _Used_Date; }
            // Not tied to Using_Flag: setting the flag to Y does not stamp this time, and the flag
            // and date can disagree unless callers set both.
            set { _Used_Date = value; }
        }
        /// <summary>
        /// 在哪个门店使用
        /// </summary>
        public string Used_Shop_Code
        {
            get
            {
                if (_Used_Shop_Code == null)
                {
                    return string.Empty;
                }
                return _Used_Shop_Code;
            }
            // Used shop code and name are independent; changing one leaves the other as it was.
            set { _Used_Shop_Code = value; }
        }
        /// <summary>
        /// 在哪个门店使用
        /// </summary>
        public string Used_Shop_Name
        {
            get
            {
                if (_Used_Shop_Name == null)
                {
                    return string.Empty;
                }
                return _Used_Shop_Name;
            }
            set { _Used_Shop_Name = value; }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public VoucherInstanceInfo Clone()
        {
            // The null test keeps Clone from being called on a missing type object; when one is
            // present it is cloned, so edits to the copy's type data leave the source's data
            // untouched. Strings pass through their getters, so null fields reach the copy as
            // string.Empty.
            return new VoucherInstanceInfo()
            {
                VoucherDictInfo = this.VoucherDictInfo == null ? null : this.VoucherDictInfo.Clone(),
                VoucherNo = this.VoucherNo,
                Voucher_Code = this.Voucher_Code,
                MasterID = this.MasterID,
                Voucher_TakeEffect_Date = this.Voucher_TakeEffect_Date,
                Voucher_Expire_Date = this.Voucher_Expire_Date,
                BelongTo_Shop_Code = this.BelongTo_Shop_Code,
                BelongTo_Shop_Name = this.BelongTo_Shop_Name,
                Allocate_Date = this.Allocate_Date,
                Allocate_Operator_Code = this.Allocate_Operator_Code,
                Allocate_Operator_Name = this.Allocate_Operator_Name,
                Distribute_Date = this.Distribute_Date,
                Distribute_Operator_Code = this.Distribute_Operator_Code,
                Distribute_Operator_Name = this.Distribute_Operator_Name,
                Customer_Type = this.Customer_Type,
                MemberID = this.MemberID,
                Using_Flag = this.Using_Flag,
                Used_Date = this.Used_Date,
                Used_Shop_Code = this.Used_Shop_Code,
                Used_Shop_Name = this.Used_Shop_Name
            };
        }

    }
}
