/*
 * Carries the totals of a shift handover or daily close: DayAccountInfo holds per-business amounts
 * and counts, per-payment-type totals and a list of DayAccountItemInfo rows, each row carrying a
 * payment-type code and a business-type string. Every value is a plain stored field; nothing in
 * either class sums the rows, derives the totals or checks that the per-type fields agree with
 * Items, so whatever builds the object must fill both views consistently. Both types are
 * [Serializable], so their private field names are part of the serialized shape.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.DayAccount
{
    /// <summary>
    /// 交班/日结统计（按业务与付款方式汇总）
    /// </summary>
    [Serializable]
    public class DayAccountInfo
    {
        /// <summary>
        /// Starts as an empty list so a freshly built object can be added to at once; the setter
        /// accepts any list, including null, and the getter returns it unchanged, so after Items =
        /// null callers must check before iterating.
        /// </summary>
        private List<DayAccountItemInfo> _Items = new List<DayAccountItemInfo>();

        /// <summary>
        /// 按（付款方式，业务类型）汇总的明细
        /// </summary>
        public List<DayAccountItemInfo> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }
        /// <summary>
        /// Each business pairs a decimal amount with an int count; both default to 0, so an object
        /// with no activity reads as zero amount over zero transactions rather than as missing.
        /// </summary>
        private decimal _Czsk_Amount;

        /// <summary>
        /// 充值收款金额
        /// </summary>
        public decimal Czsk_Amount
        {
            get { return _Czsk_Amount; }
            set { _Czsk_Amount = value; }
        }
        private int _Czsk_Count;

        /// <summary>
        /// 充值收款笔数
        /// </summary>
        public int Czsk_Count
        {
            get { return _Czsk_Count; }
            set { _Czsk_Count = value; }
        }
        private decimal _Cztk_Amount;

        /// <summary>
        /// 充值退款金额
        /// </summary>
        public decimal Cztk_Amount
        {
            get { return _Cztk_Amount; }
            set { _Cztk_Amount = value; }
        }
        private int _Cztk_Count;

        /// <summary>
        /// 充值退款笔数
        /// </summary>
        public int Cztk_Count
        {
            get { return _Cztk_Count; }
            set { _Cztk_Count = value; }
        }
        private decimal _Xfsk_Amount;

        /// <summary>
        /// 消费收款金额
        /// </summary>
        public decimal Xfsk_Amount
        {
            get { return _Xfsk_Amount; }
            set { _Xfsk_Amount = value; }
        }
        private int _Xfsk_Count;

        /// <summary>
        /// 消费收款笔数
        /// </summary>
        public int Xfsk_Count
        {
            get { return _Xfsk_Count; }
            set { _Xfsk_Count = value; }
        }
        private decimal _Xftk_Amount;

        /// <summary>
        /// 消费退款金额
        /// </summary>
        public decimal Xftk_Amount
        {
            get { return _Xftk_Amount; }
            set { _Xftk_Amount = value; }
        }
        private int _Xftk_Count;

        /// <summary>
        /// 消费退款笔数
        /// </summary>
        public int Xftk_Count
        {
            get { return _Xftk_Count; }
            set { _Xftk_Count = value; }
        }
        private decimal _Jckxssk_Amount;

        /// <summary>
        /// 计次卡销售收款金额
        /// </summary>
        public decimal Jckxssk_Amount
        {
            get { return _Jckxssk_Amount; }
            set { _Jckxssk_Amount = value; }
        }
        private int _Jckxssk_Count;

        /// <summary>
        /// 计次卡销售收款笔数
        /// </summary>
        public int Jckxssk_Count
        {
            get { return _Jckxssk_Count; }
            set { _Jckxssk_Count = value; }
        }
        private decimal _Jckxstk_Amount;

        /// <summary>
        /// 计次卡销售退款金额
        /// </summary>
        public decimal Jckxstk_Amount
        {
            get { return _Jckxstk_Amount; }
            set { _Jckxstk_Amount = value; }
        }
        private int _Jckxstk_Count;

        /// <summary>
        /// 计次卡销售退款笔数
        /// </summary>
        public int Jckxstk_Count
        {
            get { return _Jckxstk_Count; }
            set { _Jckxstk_Count = value; }
        }
        private decimal _Tx_Amount;

        /// <summary>
        /// 提现金额
        /// </summary>
        public decimal Tx_Amount
        {
            get { return _Tx_Amount; }
            set { _Tx_Amount = value; }
        }
        private int _Tx_Count;

        /// <summary>
        /// 提现笔数
        /// </summary>
        public int Tx_Count
        {
            get { return _Tx_Count; }
            set { _Tx_Count = value; }
        }
        /// <summary>
        /// Donate_Amount and Discount_Amount have no count field beside them, unlike the collection
        /// and refund amounts above.
        /// </summary>
        private decimal _Donate_Amount;

        /// <summary>
        /// 充值赠送金额
        /// </summary>
        public decimal Donate_Amount
        {
            get { return _Donate_Amount; }
            set { _Donate_Amount = value; }
        }
        private decimal _Discount_Amount;

        /// <summary>
        /// 消费优惠金额
        /// </summary>
        public decimal Discount_Amount
        {
            get { return _Discount_Amount; }
            set { _Discount_Amount = value; }
        }
        /// <summary>
        /// Charge_Amount and Refund_Amount are stored separately and are not computed from the
        /// Czsk, Xfsk, Jckxssk or refund fields; for example, setting Czsk_Amount to 100 and
        /// Xfsk_Amount to 50 leaves Charge_Amount at 0 until it is assigned.
        /// </summary>
        private decimal _Charge_Amount;

        /// <summary>
        /// 收款合计
        /// </summary>
        public decimal Charge_Amount
        {
            get { return _Charge_Amount; }
            set { _Charge_Amount = value; }
        }
        private decimal _Refund_Amount;

        /// <summary>
        /// 退款合计
        /// </summary>
        public decimal Refund_Amount
        {
            get { return _Refund_Amount; }
            set { _Refund_Amount = value; }
        }
        /// <summary>
        /// Cost_Points is an int while every money field is decimal, so points are whole numbers
        /// and never mixed into the money totals here.
        /// </summary>
        private int _Cost_Points;

        /// <summary>
        /// 消费扣除积分
        /// </summary>
        public int Cost_Points
        {
            get { return _Cost_Points; }
            set { _Cost_Points = value; }
        }
        /// <summary>
        /// The Yj_ fields give one total per payment type as fixed properties, while Items gives
        /// the same kind of amount broken down by payment type and business; adding a new payment
        /// type means a new field and property here, whereas Items needs no change.
        /// </summary>
        private decimal _Yj_Cash;

        /// <summary>
        /// 应交金额 - 现金
        /// </summary>
        public decimal Yj_Cash
        {
            get { return _Yj_Cash; }
            set { _Yj_Cash = value; }
        }
        private decimal _Yj_MasterCard;

        /// <summary>
        /// 应交金额 - 信用卡
        /// </summary>
        public decimal Yj_MasterCard
        {
            get { return _Yj_MasterCard; }
            set { _Yj_MasterCard = value; }
        }
        private decimal _Yj_DebitCard;

        /// <summary>
        /// 应交金额 - 借记卡
        /// </summary>
        public decimal Yj_DebitCard
        {
            get { return _Yj_DebitCard; }
            set { _Yj_DebitCard = value; }
        }
        private decimal _Yj_Zhifubao;

        /// <summary>
        /// 应交金额 - 支付宝
        /// </summary>
        public decimal Yj_Zhifubao
        {
            get { return _Yj_Zhifubao; }
            set { _Yj_Zhifubao = value; }
        }
        private decimal _Yj_Weixin;

        /// <summary>
        /// 应交金额 - 微信
        /// </summary>
        public decimal Yj_Weixin
        {
            get { return _Yj_Weixin; }
            set { _Yj_Weixin = value; }
        }
        private decimal _Yj_PointCard;

        /// <summary>
        /// 应交金额 - 计次卡
        /// </summary>
        public decimal Yj_PointCard
        {
            get { return _Yj_PointCard; }
            set { _Yj_PointCard = value; }
        }
        private decimal _Yj_Voucher;

        /// <summary>
        /// 应交金额 - 代金券
        /// </summary>
        public decimal Yj_Voucher
        {
            get { return _Yj_Voucher; }
            set { _Yj_Voucher = value; }
        }
        private decimal _Yj_Point;

        /// <summary>
        /// 应交金额 - 积分
        /// </summary>
        public decimal Yj_Point
        {
            get { return _Yj_Point; }
            set { _Yj_Point = value; }
        }
        private decimal _Yj_Qianfeijizhang;

        /// <summary>
        /// 应交金额 - 欠费记账
        /// </summary>
        public decimal Yj_Qianfeijizhang
        {
            get { return _Yj_Qianfeijizhang; }
            set { _Yj_Qianfeijizhang = value; }
        }
        private decimal _Yj_Free;

        /// <summary>
        /// 应交金额 - 免单
        /// </summary>
        public decimal Yj_Free
        {
            get { return _Yj_Free; }
            set { _Yj_Free = value; }
        }
    }

    /// <summary>
    /// 交班/日结统计明细：一种付款方式在一种业务（见 Enums.DayAccountItemBizType）下的应交金额
    /// </summary>
    [Serializable]
    public class DayAccountItemInfo
    {
        /// <summary>
        /// Items is a plain List, so nothing stops two rows sharing the same PayType_Code and
        /// Biz_Type; a reader looking up one pair must choose between taking the first match and
        /// summing all of them.
        /// </summary>
        private string _PayType_Code;

        /// <summary>
        /// 付款方式编码
        /// </summary>
        public string PayType_Code
        {
            get { return (_PayType_Code == null) ? string.Empty : _PayType_Code; }
            set { _PayType_Code = value; }
        }
        private string _PayType_Name;

        /// <summary>
        /// 付款方式名称
        /// </summary>
        public string PayType_Name
        {
            // PayType_Name is carried in each row next to the code, so a display can show the name
            // without a separate lookup; nothing ties the two together if only one is updated.
            get { return (_PayType_Name == null) ? string.Empty : _PayType_Name; }
            set { _PayType_Name = value; }
        }
        /// <summary>
        /// Biz_Type is a free string rather than an enum value; nothing here checks it against
        /// Enums.DayAccountItemBizType, and an unset value reads as string.Empty.
        /// </summary>
        private string _Biz_Type;

        /// <summary>
        /// 业务类型
        /// </summary>
        public string Biz_Type
        {
            get { return (_Biz_Type == null) ? string.Empty : _Biz_Type; }
            set { _Biz_Type = value; }
        }
        /// <summary>
        /// Yj_Amount defaults to 0, so a row added without an amount still sits in Items but leaves
        /// any total built over them unchanged.
        /// </summary>
        private decimal _Yj_Amount;

        /// <summary>
        /// 应交金额
        /// </summary>
        public decimal Yj_Amount
        {
            get { return _Yj_Amount; }
            set { _Yj_Amount = value; }
        }
    }
}
