/*
 * Holds one voucher type as a serializable object: its code and name, face value, usage and
 * minimum-spend limits, creation details, and running counts of vouchers released, distributed and
 * used. String properties never return null, numbers read 0 and Create_Date reads
 * DateTime.MinValue until set. Clone copies every property, and VoucherInstanceInfo.Clone uses it
 * to copy the type attached to a voucher.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Voucher
{
    /// <summary>
    /// 抵用券字典表
    /// </summary>
    [Serializable]
    public class VoucherDictInfo
    {
        #region 实体属性定义
        private string _Voucher_Code;
        private string _Voucher_Name;
        /// <summary>
        /// Decimal keeps amounts such as 0.1 exact, so face values and minimum spends add up
        /// without binary rounding.
        /// </summary>
        private decimal _Face_Value;
        /// <summary>
        /// Plain int with no range check; 0 is the default for a new entry, and no code here
        /// enforces the limit.
        /// </summary>
        private int _Limit_MaxUseTimes_PerDay;
        private decimal _Limit_MinConsumeAmount_PerBill;
        private DateTime _Create_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Operator_Shop_Code;
        private string _Operator_Shop_Name;
        /// <summary>
        /// The three counts are independent ints: nothing here keeps Used at or below Distributed,
        /// or Distributed at or below Released, so those bounds rest with the code that updates
        /// them.
        /// </summary>
        private int _Released_Quantity;
        private int _Distributed_Quantity;
        private int _Used_Quantity;

        /// <summary>
        /// 抵用券编码
        /// 从'JDCYT.VOUCHER.CD'分类中取下一个编码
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
            // Nothing here fetches the next code from the class named above; the setter stores
            // whatever string it receives.
            set { _Voucher_Code = value; }
        }
        /// <summary>
        /// 抵用券名称
        /// </summary>
        public string Voucher_Name
        {
            get
            {
                if (_Voucher_Name == null)
                {
                    return string.Empty;
                }
                return _Voucher_Name;
            }
            set { _Voucher_Name = value; }
        }
        /// <summary>
        /// 抵用券面值
        /// </summary>
        public decimal Face_Value
        {
            get { return _Face_Value; }
            set { _Face_Value = value; }
        }
        /// <summary>
        /// 列表抵用券的最大使用次数(即每次可以使用几张同类型券)
        /// </summary>
        public int Limit_MaxUseTimes_PerDay
        {
            get { return _Limit_MaxUseTimes_PerDay; }
            set { _Limit_MaxUseTimes_PerDay = value; }
        }
        /// <summary>
        /// 列表抵用券的最低消费额(即满足此消费额后才可以使用)
        /// </summary>
        public decimal Limit_MinConsumeAmount_PerBill
        {
            // Only stored; the comparison with a bill total happens elsewhere. With a limit of
            // 100, whether a bill of exactly 100 qualifies depends on that comparison, not on this
            // class.
            get { return _Limit_MinConsumeAmount_PerBill; }
            set { _Limit_MinConsumeAmount_PerBill = value; }
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Date
        {
            // Reads DateTime.MinValue until set; it is not stamped when the object is created.
            get { return _Create_Date; }
            set { _Create_Date = value; }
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
            // Operator code, name, shop code and shop name are four independent fields; none is
            // looked up from another.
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
        ///  操作人所在门店名称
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
        /// 已发行的此类型的抵用券总数量
        /// </summary>
        public int Released_Quantity
        {
            get { return _Released_Quantity; }
            // Not changed by VoucherReleaseLog: a logged release leaves this total as it was until
            // a caller adds to it.
            set { _Released_Quantity = value; }
        }
        /// <summary>
        /// 已分配的此类型的抵用券总数量
        /// </summary>
        public int Distributed_Quantity
        {
            get { return _Distributed_Quantity; }
            set { _Distributed_Quantity = value; }
        }
        /// <summary>
        /// 已使用的此类型的抵用券总数量
        /// </summary>
        public int Used_Quantity
        {
            get { return _Used_Quantity; }
            set { _Used_Quantity = value; }
        }
        #endregion
        #region 实体克隆
        /// <summary>
        /// 克隆 
        /// </summary>
        /// <returns>实例返回值</returns>
        public VoucherDictInfo Clone()
        {
            // Every member is a value type or a string, so the copy shares nothing changeable with
            // the source; null strings become string.Empty.
            return new VoucherDictInfo()
            {
                Voucher_Code = this.Voucher_Code,
                Voucher_Name = this.Voucher_Name,
                Face_Value = this.Face_Value,
                Limit_MaxUseTimes_PerDay = this.Limit_MaxUseTimes_PerDay,
                Limit_MinConsumeAmount_PerBill = this.Limit_MinConsumeAmount_PerBill,
                Create_Date = this.Create_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Operator_Shop_Code = this.Operator_Shop_Code,
                Operator_Shop_Name = this.Operator_Shop_Name,
                Released_Quantity = this.Released_Quantity,
                Distributed_Quantity = this.Distributed_Quantity,
                Used_Quantity = this.Used_Quantity
            };
        }
        #endregion
    }
}
