/*
 * Holds one record of a cancelled card: the card number, when the cancellation was done, the
 * operator who did it and the shop where it happened. It is a serializable data holder with no
 * behaviour beyond property access and a Clone that returns a new instance with the same values.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    /// <summary>
    /// CancelledCard(作废会员卡表) Model实体对象类
    /// 摘    要：Model实体对象类
    /// </summary>
    [Serializable]
    public class CancelledCardInfo
    {
        /// <summary>
        /// The string fields start as null and _Operate_Date starts as DateTime.MinValue until a
        /// caller sets them; no assignment is validated.
        /// </summary>
        private string _CardNo;
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Shop_Code;
        private string _Shop_Name;

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo
        {
            // Reading never yields null: a null or never-set field comes back as String.Empty, so
            // callers can compare or concatenate without a null check, but they cannot tell an
            // unset card number from an empty one.
            get
            {
                if (_CardNo == null)
                {
                    return String.Empty;
                }
                return _CardNo;
            }
            set { _CardNo = value; }
        }

        /// <summary>
        /// 操作日期
        /// </summary>
        public DateTime Operate_Date
        {
            // Operate_Date is a value type, so an instance whose date was never assigned reports
            // DateTime.MinValue.
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
        }

        /// <summary>
        /// 操作人编码
        /// </summary>
        public string Operator_Code
        {
            get
            {
                if (_Operator_Code == null)
                {
                    return String.Empty;
                }
                return _Operator_Code;
            }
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
                    return String.Empty;
                }
                return _Operator_Name;
            }
            set { _Operator_Name = value; }
        }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string Shop_Code
        {
            get
            {
                if (_Shop_Code == null)
                {
                    return String.Empty;
                }
                return _Shop_Code;
            }
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get
            {
                if (_Shop_Name == null)
                {
                    return String.Empty;
                }
                return _Shop_Name;
            }
            set { _Shop_Name = value; }
        }

        /// <summary>
        /// Values are read through the getters, so a field holding null arrives in the copy as
        /// String.Empty; all fields are strings or DateTime, so the copy shares nothing changeable
        /// with the source.
        /// </summary>
        public CancelledCardInfo Clone()
        {
            return new CancelledCardInfo
                       {
                           CardNo = CardNo,
                           Operate_Date = Operate_Date,
                           Operator_Code = Operator_Code,
                           Operator_Name = Operator_Name,
                           Shop_Code = Shop_Code,
                           Shop_Name = Shop_Name
                       };
        }
    }
}
