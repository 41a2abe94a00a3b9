/*
 * Records one voucher release: the voucher code, how many were released, the validity window
 * applied, who released them from which shop, and when. It is a serializable holder whose string
 * properties never return null and whose Clone copies every property into a new instance.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Voucher
{
    /// <summary>
    /// 抵用券发行记录日志。如果某次修改了券的有效开始时间或结束时间需要重新发行就记录一条记录。
    /// </summary>
    [Serializable]
    public class VoucherReleaseLog
    {
        /// <summary>
        /// Strings start as null, RID and Release_Quantity as 0, and the three DateTime fields as
        /// DateTime.MinValue.
        /// </summary>
        private int _RID;
        private string _Voucher_Code;
        private int _Release_Quantity;
        private DateTime _Voucher_TakeEffect_Date;
        private DateTime _Voucher_Expire_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Operator_Shop_Code;
        private string _Operator_Shop_Name;
        private DateTime _Release_Date;

        /// <summary>
        /// 自动ID字段，系统生成用于记录表的唯一键
        /// </summary>
        public int RID
        {
            get { return _RID; }
            // Reads 0 until assigned; the unique key is not generated by this class.
            set { _RID = value; }
        }
        /// <summary>
        /// 抵用券编码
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
            // Matched to VoucherDictInfo.Voucher_Code by value only; no lookup is made here.
            set { _Voucher_Code = value; }
        }
        /// <summary>
        /// 本次发行数量
        /// </summary>
        public int Release_Quantity
        {
            get { return _Release_Quantity; }
            // Covers this one release only; nothing here adds it to
            // VoucherDictInfo.Released_Quantity, so a release of 50 against a total of 200 leaves
            // that total at 200 until a caller raises it to 250.
            set { _Release_Quantity = value; }
        }
        /// <summary>
        /// 有效开始日期
        /// </summary>
        public DateTime Voucher_TakeEffect_Date
        {
            get { return _Voucher_TakeEffect_Date; }
            // The window is stored with each release, so two logs for the same code can hold
            // different start and expiry dates; no check makes the start come before the expiry.
            set { _Voucher_TakeEffect_Date = value; }
        }
        /// <summary>
        /// 有效到期日期
        /// </summary>
        public DateTime Voucher_Expire_Date
        {
            get { return _Voucher_Expire_Date; }
            set { _Voucher_Expire_Date = value; }
        }
        /// <summary>
        /// 操作人编码（登录人编码）
        /// </summary>
        public string Operator_Code
        {
            get
            {
                if (_Operator_Code == null)
                {
                    return string.Empty;
                }
                return _Operator_Code;
            }
            // The operator details are four independent strings; none is looked up from another.
            set { _Operator_Code = value; }
        }
        /// <summary>
        /// 操作人名称
        /// </summary>
        public string Operator_Name
        {
            get
            {
                if (_Operator_Name == null)
                {
                    return string.Empty;
                }
                return _Operator_Name;
            }
            set { _Operator_Name = value; }
        }
        /// <summary>
        /// 操作人所在门店编码
        /// </summary>
        public string Operator_Shop_Code
        {
            get
            {
                if (_Operator_Shop_Code == null)
                {
                    return string.Empty;
                }
                return _Operator_Shop_Code;
            }
            set { _Operator_Shop_Code = value; }
        }
        /// <summary>
        /// 操作人所在门店名称
        /// </summary>
        public string Operator_Shop_Name
        {
            get
            {
                if (_Operator_Shop_Name == null)
                {
                    return string.Empty;
                }
                return _Operator_Shop_Name;
            }
            set { _Operator_Shop_Name = value; }
        }
        /// <summary>
        /// 发行时间
        /// </summary>
        public DateTime Release_Date
        {
            get { return _Release_Date; }
            // Reads DateTime.MinValue until set; it is not stamped when the object is created.
            set { _Release_Date = value; }
        }

        /// <summary>
        /// 克隆 
        /// </summary>
        /// <returns>实例返回值</returns>
        public VoucherReleaseLog Clone()
        {
            // All members are values or strings, so the copy is independent; null strings become
            // string.Empty.
            return new VoucherReleaseLog()
            {
                RID = this.RID,
                Voucher_Code = this.Voucher_Code,
                Release_Quantity = this.Release_Quantity,
                Voucher_TakeEffect_Date = this.Voucher_TakeEffect_Date,
                Voucher_Expire_Date = this.Voucher_Expire_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Operator_Shop_Code = this.Operator_Shop_Code,
                Operator_Shop_Name = this.Operator_Shop_Name,
                Release_Date = this.Release_Date
            };
        }
    }
}
