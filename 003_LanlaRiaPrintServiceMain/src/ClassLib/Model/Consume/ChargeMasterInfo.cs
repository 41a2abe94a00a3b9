/*
 * Holds one checkout bill: shop, business and order numbers, main and extra tables, member and
 * contact details, operator, cost, service-charge, discount and paid amounts, points, tendered and
 * change amounts, a payment summary string, point-card data, bill status and linkage numbers, plus
 * three child lists of items, gifts and payments. Almost every string property reads back
 * string.Empty for a null field; PointCard_ID returns its field as is. The constructor gives each
 * child list an empty list, and Clone copies every scalar through its property and then fills
 * fresh lists from each element's own Clone, so the copy shares no list object with the original.
 * None of the amounts are computed here.
 */
using System;
using System.Collections.Generic;

namespace LanlaRia.PrintService.Main.ClassLib.Model.Consume
{
	/// <summary>
	/// Serialization works on the fields, including the backing fields of the three child lists, so
	/// every element type placed in those lists must itself be serializable for a whole bill to
	/// serialize.
	/// </summary>
	[Serializable]
    public class ChargeMasterInfo
    {
		#region 字段和属性
        /// <summary>
        /// 收银ID
        /// </summary>
        private int _Charge_ID;
        /// <summary>
        /// Plain int that reads as 0 until assigned; nothing in this class sets or checks it.
        /// </summary>
        public int Charge_ID
        {
            get
            {
                return _Charge_ID;
            }
            set
            {
                _Charge_ID = value;
            }
        }

        /// <summary>
        /// 门店号
        /// </summary>
        private string _Shop_Code;
        public string Shop_Code
        {
            get
            {
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code;
            }
            set
            {
               this._Shop_Code = value;
            }
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        private string _Shop_Name;
        public string Shop_Name
        {
            get
            {
                if (this._Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Shop_Name;
            }
            set
            {
                this._Shop_Name = value;
            }
        }

		/// <summary>
        /// 收款单业务类型 为空-餐饮默认 MT-商品交易单  
        /// </summary>
        private string _Charge_Biz_Type;
		/// <summary>
		/// A null field and a blank value both read back as string.Empty, so an unset business type
		/// is indistinguishable from the blank value described above.
		/// </summary>
		public string Charge_Biz_Type
		{
            get
            {
                if (this._Charge_Biz_Type == null)
                {
                    return string.Empty;
                }
                return this._Charge_Biz_Type;
            }
            set
            {
                _Charge_Biz_Type = value;
            }
		}


        /// <summary>
        /// 业务编号
        /// </summary>
        private string _BizNo;
        public string BizNo
        {
            get
            {
                if (this._BizNo == null)
                {
                    return string.Empty;
                }
                return this._BizNo;
            }
            set
            {
                this._BizNo = value;
            }
        }

        /// <summary>
        /// 收银内部使用的刷卡号码,会员号码
        /// </summary>
        private string _Order_No;
        /// <summary>
        /// Free text, stored without validation; an unset number reads as empty.
        /// </summary>
        public string Order_No
        {
            get
            {
                if (this._Order_No == null)
                {
                    return string.Empty;
                }
                return this._Order_No;
            }
            set
            {
                this._Order_No = value;
            }
        }

        /// <summary>
        /// 会员类型 刷卡类型
        /// </summary>
        private string _Order_Type;
        public string Order_Type
        {
            get
            {
                if (this._Order_Type == null)
                {
                    return string.Empty;
                }
                return this._Order_Type;
            }
            set
            {
                this._Order_Type = value;
            }
        }

        /// <summary>
        /// 流水编号
        /// </summary>
        private string _Order_SequenceNo;
        public string Order_SequenceNo
        {
            get
            {
                if (this._Order_SequenceNo == null)
                {
                    return string.Empty;
                }
                return this._Order_SequenceNo;
            }
            set 
            { 
                this._Order_SequenceNo = value; 
            }
        }

        /// <summary>
        /// 餐台号
        /// </summary>
        private string _Table_No;
        public string Table_No
        {
            get
            {
                if (this._Table_No == null)
                {
                    return string.Empty;
                }
                return this._Table_No;
            }
            set
            {
                this._Table_No = value;
            }
        }

        /// <summary>
        /// 多餐台结账的辅助餐台列表
        /// </summary>
        private string _Sub_Table_Nos;
        /// <summary>
        /// Kept as a single string; this class neither splits it into table numbers nor checks it
        /// against Table_No.
        /// </summary>
        public string Sub_Table_Nos
        {
            get
            {
                if (this._Sub_Table_Nos == null)
                {
                    return string.Empty;
                }
                return this._Sub_Table_Nos;
            }
            set
            {
                this._Sub_Table_Nos = value;
            }
        }

        /// <summary>
        /// 会员卡号
        /// </summary>
        private string _CardNo;
        public string CardNo
        {
            get
            {
                if (this._CardNo == null)
                {
                    return string.Empty;
                }
                return this._CardNo;
            }
            set
            {
                this._CardNo = value;
            }
        }

        /// <summary>
        /// 会员编号
        /// </summary>
        private string _MemberID;
        public string MemberID
        {
            get
            {
                if (this._MemberID == null)
                {
                    return string.Empty;
                }
                return this._MemberID;
            }
            set
            {
                this._MemberID = value;
            }
        }

        /// <summary>
        /// 所属客户名称
        /// </summary>
        private string _Name;
        public string Name
        {
            get
            {
                if (this._Name == null)
                {
                    return string.Empty;
                }
                return this._Name;
            }
            set
            {
                this._Name = value;
            }
        }

        /// <summary>
        /// 性别
        /// </summary>
        private string _Sex;
        public string Sex
        {
            get
            {
                if (this._Sex == null)
                {
                    return string.Empty;
                }
                return this._Sex;
            }
            set
            {
                this._Sex = value;
            }
        }

        /// <summary>
        /// 联系电话
        /// </summary>
        private string _MobileNo;
        public string MobileNo
        {
            get
            {
                if (this._MobileNo == null)
                {
                    return string.Empty;
                }
                return this._MobileNo;
            }
            set
            {
                this._MobileNo = value;
            }
        }

        /// <summary>
        /// 收银日期
        /// </summary>
        private DateTime _Operate_Date;
        /// <summary>
        /// Unset reads as DateTime.MinValue, since DateTime has no null and no substitute is
        /// applied.
        /// </summary>
        public DateTime Operate_Date
        {
            get
            {
                return _Operate_Date;
            }
            set
            {
                _Operate_Date = value;
            }
        }

        /// <summary>
        /// 结账操作员
        /// </summary>
        private string _Operator_Code;
        public string Operator_Code
        {
            get
            {
                if (this._Operator_Code == null)
                {
                    return string.Empty;
                }
                return this._Operator_Code;
            }
            set
            {
                this._Operator_Code = value;
            }
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        private string _Operator_Name;
        public string Operator_Name
        {
            get
            {
                if (this._Operator_Name == null)
                {
                    return string.Empty;
                }
                return this._Operator_Name;
            }
            set
            {
                this._Operator_Name = value;
            }
        }

        /// <summary>
        /// 餐台的消费小计
        /// </summary>
        private decimal _Costs;
        /// <summary>
        /// Stored as given; it is not summed from ChargeItems, so the items list and this subtotal
        /// can differ unless the caller keeps them in step.
        /// </summary>
        public decimal Costs
        {
            get
            {
                return _Costs;
            }
            set
            {
                _Costs = value;
            }
        }

        #region 最终消费合计=餐台消费小计+(服务费)+(特殊费用） 
        /// <summary>
        /// 服务费:手工添加，录入基础档案后，不能手工添加。
        /// </summary>
        private decimal _Charges;
        /// <summary>
        /// The setter applies no rule about when a service charge may be entered; any decimal,
        /// including a negative one, is stored.
        /// </summary>
        public decimal Charges
        {
            get
            {
                return _Charges;
            }
            set
            {
                _Charges = value;
            }
        }

        /// <summary>
        /// 优惠金额 100+
        /// </summary>
        private decimal _Discounts;
        /// <summary>
        /// Stored directly and not subtracted from anything here.
        /// </summary>
        public decimal Discounts
        {
            get
            {
                return _Discounts;
            }
            set
            {
                _Discounts = value;
            }
        }
        #endregion

        #region 实付金额计算=最终消费合计-优惠-会员卡打折金额-积分兑换金额（红包）-会员卡结账金额-代金卷金额-礼券金额
        /// <summary>
        /// 实际消费金额
        /// </summary>
        private decimal _PayAmount;
        /// <summary>
        /// The class stores PayAmount as given and does not apply the formula in the region
        /// heading: with Costs 200, Charges 20 and Discounts 30, PayAmount stays 0 until a caller
        /// assigns it, for example 190.
        /// </summary>
        public decimal PayAmount
        {
            get
            {
                return _PayAmount;
            }
            set
            {
                _PayAmount = value;
            }
        }
        #endregion

        #region 积分
        /// <summary>
        /// 消费积分（会员卡类型） 
        /// </summary>
        private int _Cost_Points;
        /// <summary>
        /// Points are ints defaulting to 0; no point value is derived from the amounts.
        /// </summary>
        public int Cost_Points
        {
            get
            {
                return _Cost_Points;
            }
            set
            {
                _Cost_Points = value;
            }
        }

        /// <summary>
        /// 赠送积分（会员卡类型）
        /// </summary>
        private int _Donate_Points;
        public int Donate_Points
        {
            get
            {
                return _Donate_Points;
            }
            set
            {
                _Donate_Points = value;
            }
        }
        #endregion

        #region 收款合计 、找零金额
        /// <summary>
        /// 付款合计
        /// </summary>
        private decimal _SK_Amount;
        /// <summary>
        /// Tendered total is stored only; it is not summed from the Payments list.
        /// </summary>
        public decimal SK_Amount
        {
            get
            {
                return _SK_Amount;
            }
            set
            {
                _SK_Amount = value;
            }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        private decimal _ZL_Amount;
        /// <summary>
        /// Change is not derived from SK_Amount and PayAmount: a tendered 100 against a payable 88
        /// leaves ZL_Amount at 0 unless a caller sets it to 12.
        /// </summary>
        public decimal ZL_Amount
        {
            get
            {
                return _ZL_Amount;
            }
            set
            {
                _ZL_Amount = value;
            }
        }
        #endregion

        #region 收款方式明细如:现金100 网银1000 中国银联12345789 美团=现金:100;网银:1000;中国银联:12345789;美团:5000

        /// <summary>
        /// 支付方式说明
        /// </summary>
        private string _PayType_Desc;
        /// <summary>
        /// Held as one string in the name:amount;name:amount form shown above; it is not parsed,
        /// and nothing here keeps it consistent with the Payments list.
        /// </summary>
        public string PayType_Desc
        {
            get
            {
                if (this._PayType_Desc == null)
                {
                    return string.Empty;
                }
                return this._PayType_Desc;
            }
            set
            {
                this._PayType_Desc = value;
            }
        }
        #endregion

        /// <summary>
        /// 客户类型 :摆设,量贩等，1000开业后,新增楼面里程碑界面,让用户自己维护
        /// </summary>
        private string _Customer_Type;
        /// <summary>
        /// Any string is accepted; an unset customer type reads as empty.
        /// </summary>
        public string Customer_Type
        {
            get
            {
                if (this._Customer_Type == null)
                {
                    return string.Empty;
                }
                return this._Customer_Type;
            }
            set
            {
                this._Customer_Type = value;
            }
        }

        #region 礼品赠送信息
        /// <summary>
        /// 赠送礼品说明
        /// </summary>
        private string _Gift_Desc;
        /// <summary>
        /// A free-text summary, separate from the Gifts list, which this class does not use to
        /// build it.
        /// </summary>
        public string Gift_Desc
        {
            get
            {
                if (this._Gift_Desc == null)
                {
                    return string.Empty;
                }
                return this._Gift_Desc;
            }
            set
            {
                this._Gift_Desc = value;
            }
        }
        #endregion

        #region 积分卡(回头客)
        /// <summary>
        /// 积分卡卡号
        /// </summary>
        private int _Member_PointCardID;
        /// <summary>
        /// This card number is an int, while PointCard_ID below is a string; the two are set
        /// independently and nothing links them.
        /// </summary>
        public int Member_PointCardID
        {
            get
            {
                return _Member_PointCardID;
            }
            set
            {
                _Member_PointCardID = value;
            }
        }

        /// <summary>
        /// 积分卡消费合计
        /// </summary>
        private int _PointCard_ConsumeQuantity;
        public int PointCard_ConsumeQuantity
        {
            get
            {
                return _PointCard_ConsumeQuantity;
            }
            set
            {
                _PointCard_ConsumeQuantity = value;
            }
        }

        /// <summary>
        /// 积分卡编号
        /// </summary>
        private string _PointCard_ID;
        /// <summary>
        /// This getter returns the field directly, so an unset value reads as null rather than
        /// string.Empty and callers must allow for that; Clone copies the null unchanged.
        /// </summary>
        public string PointCard_ID
        {
            get
            {
                return _PointCard_ID;
            }
            set
            {
                _PointCard_ID = value;
            }
        }

        /// <summary>
        /// 积分卡名称
        /// </summary>
        private string _PointCard_Name;
        public string PointCard_Name
        {
            get
            {
                if (this._PointCard_Name == null)
                {
                    return string.Empty;
                }
                return this._PointCard_Name;
            }
            set
            {
                this._PointCard_Name = value;
            }
        }
        #endregion

        #region 单据备注(可能用于记录会员卡的使用情况)
        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark;
        public string Remark
        {
            get
            {
                if (this._Remark == null)
                {
                    return string.Empty;
                }
                return this._Remark;
            }
            set
            {
                this._Remark = value;
            }
        }
        #endregion

        #region 单据状态:Charge_Bill_Status下的枚举值 1000
        /// <summary>
        /// 单据状态:显示/原始单据/未确认显示,从业务编号递归查询,一般只要最上一单的状态
        /// </summary>
        private string _Bill_Status;
        /// <summary>
        /// Stored as free text; the recursive lookup described above is not performed by this
        /// class.
        /// </summary>
        public string Bill_Status
        {
            get
            {
                if (this._Bill_Status == null)
                {
                    return string.Empty;
                }
                return this._Bill_Status;
            }
            set
            {
                this._Bill_Status = value;
            }
        }
        #endregion

        /// <summary>
        /// 业务类型为空表示收银,为CX表示冲销单,为BC表示补差单
        /// </summary>
        private string _Bill_Type;
        /// <summary>
        /// Any string is stored; an unset type reads as empty, the same value used for an ordinary
        /// sale, so unset and blank cannot be told apart.
        /// </summary>
        public string Bill_Type
        {
            get
            {
                if (this._Bill_Type == null)
                {
                    return string.Empty;
                }
                return this._Bill_Type;
            }
            set
            {
                this._Bill_Type = value;
            }
        }

        /// <summary>
        /// 补差单的原始单据编号
        /// </summary>
        private string _BCX_BizNo;
        /// <summary>
        /// Holds another bill's number as plain text only; no link to that record is made here.
        /// </summary>
        public string BCX_BizNo
        {
            get
            {
                if (this._BCX_BizNo == null)
                {
                    return string.Empty;
                }
                return this._BCX_BizNo;
            }
            set
            {
                this._BCX_BizNo = value;
            }
        }

        /// <summary>
        /// 冲销单的原始单据编号
        /// </summary>
        private string _CX_BizNo;
        public string CX_BizNo
        {
            get
            {
                if (this._CX_BizNo == null)
                {
                    return string.Empty;
                }
                return this._CX_BizNo;
            }
            set
            {
                this._CX_BizNo = value;
            }
        }

        /// <summary>
        /// 挂账客户结算标志1000:如果为挂账并且结账类型为:正常结账,默认为No,否则为Yes[餐台系统]
        /// </summary>
        private string _Settle_Account_Flag;
        /// <summary>
        /// The Yes/No default described above is not applied by this class; an unset flag reads as
        /// string.Empty, so code that tests for "No" treats unset differently.
        /// </summary>
        public string Settle_Account_Flag
        {
            get
            {
                if (this._Settle_Account_Flag == null)
                {
                    return string.Empty;
                }
                return this._Settle_Account_Flag;
            }
            set
            {
                this._Settle_Account_Flag = value;
            }
        }

        /// <summary>
        /// 挂账客户名称,挂账的直接结账时的客户名称
        /// </summary>
        private string _DebtCustomerName;
        /// <summary>
        /// Free text with the usual empty-for-null getter.
        /// </summary>
        public string DebtCustomerName
        {
            get
            {
                if (this._DebtCustomerName == null)
                {
                    return string.Empty;
                }
                return this._DebtCustomerName;
            }
            set
            {
                this._DebtCustomerName = value;
            }
        }

        /// <summary>
        /// 消费的客户的联系电话
        /// </summary>
        private string _DebtMobileNo;
        public string DebtMobileNo
        {
            get
            {
                if (this._DebtMobileNo == null)
                {
                    return string.Empty;
                }
                return this._DebtMobileNo;
            }
            set
            {
                this._DebtMobileNo = value;
            }
        }
 
		#endregion

        #region 关联属性
        /// <summary>
        /// 菜品列表
        /// </summary>
        public List<ChargeItemInfo> ChargeItems { get; set; }

        /// <summary>
        /// 赠送列表
        /// </summary>
        public List<ChargeGiftInfo> Gifts { get; set; }

        /// <summary>
        /// 支付方式列表
        /// </summary>
        public List<ChargePaymentInfo> Payments { get; set; }

        #endregion

        #region 构造函数
        /// <summary>
        /// Each of the three list properties is still null when the constructor runs, so each gets
        /// a new empty list and a new bill can be filled with Add right away. The auto-properties
        /// afterwards return whatever was last assigned, including null.
        /// </summary>
        public ChargeMasterInfo()
        {
            if (this.ChargeItems == null)
            {
                this.ChargeItems = new List<ChargeItemInfo>();
            }
            if (this.Gifts == null)
            {
                this.Gifts = new List<ChargeGiftInfo>();
            }
            if (this.Payments == null)
            {
                this.Payments = new List<ChargePaymentInfo>();
            }
        }
        #endregion

        #region 克隆方法

        /// <summary>
        /// Returns a new bill with the same scalar values and new lists holding each element's own
        /// Clone result, in the original order. Requires ChargeItems, Gifts and Payments and all
        /// their elements to be non-null, otherwise the loops below throw NullReferenceException.
        /// </summary>
        public ChargeMasterInfo Clone()
        {
            // The constructor already creates three empty lists here; they are replaced below by
            // the copied lists.
            ChargeMasterInfo obj = new ChargeMasterInfo();

            // Scalars go through the getters, so null strings in the source become string.Empty in
            // the copy, except PointCard_ID, whose getter passes null through.
            obj.Charge_ID = this.Charge_ID;
            obj.Shop_Code = this.Shop_Code;
            obj.Shop_Name = this.Shop_Name;
            obj.Charge_Biz_Type = this.Charge_Biz_Type;
            obj.BizNo = this.BizNo;
            obj.Order_No = this.Order_No;
            obj.Order_Type = this.Order_Type;
            obj.Order_SequenceNo = this.Order_SequenceNo;
            obj.Table_No = this.Table_No;
            obj.Sub_Table_Nos = this.Sub_Table_Nos;
            obj.CardNo = this.CardNo;
            obj.MemberID = this.MemberID;
            obj.Name = this.Name;
            obj.Sex = this.Sex;
            obj.MobileNo = this.MobileNo;
            obj.Operate_Date = this.Operate_Date;
            obj.Operator_Code = this.Operator_Code;
            obj.Operator_Name = this.Operator_Name;
            obj.Costs = this.Costs;
            obj.Charges = this.Charges;
            obj.Discounts = this.Discounts;
            obj.PayAmount = this.PayAmount;
            obj.Cost_Points = this.Cost_Points;
            obj.Donate_Points = this.Donate_Points;
            obj.SK_Amount = this.SK_Amount;
            obj.ZL_Amount = this.ZL_Amount;
            obj.PayType_Desc = this.PayType_Desc;
            obj.Customer_Type = this.Customer_Type;
            obj.Gift_Desc = this.Gift_Desc;
            obj.Member_PointCardID = this.Member_PointCardID;
            obj.PointCard_ConsumeQuantity = this.PointCard_ConsumeQuantity;
            obj.PointCard_ID = this.PointCard_ID;
            obj.PointCard_Name = this.PointCard_Name;
            obj.Remark = this.Remark;
            obj.Bill_Status = this.Bill_Status;
            obj.Bill_Type = this.Bill_Type;
            obj.BCX_BizNo = this.BCX_BizNo;
            obj.CX_BizNo = this.CX_BizNo;
            obj.Settle_Account_Flag = this.Settle_Account_Flag;
            obj.DebtCustomerName = this.DebtCustomerName;
            obj.DebtMobileNo = this.DebtMobileNo;

            //菜品列表
            List<ChargeItemInfo> listCharge = new List<ChargeItemInfo>();
            // Each element is replaced by its own Clone result, so adding to or removing from the
            // copy's list leaves the original's list untouched.
            foreach (ChargeItemInfo info in this.ChargeItems)
            {
                listCharge.Add(info.Clone());
            }
            obj.ChargeItems = listCharge;

            //赠送礼品列表
            List<ChargeGiftInfo> listGift = new List<ChargeGiftInfo>();
            // Same rule for gifts: a null list or a null element stops the clone with an
            // exception.
            foreach (ChargeGiftInfo info in this.Gifts)
            {
                listGift.Add(info.Clone());
            }
            obj.Gifts = listGift;

            //支付方式列表
            List<ChargePaymentInfo> listPayment = new List<ChargePaymentInfo>();
            // ChargePaymentInfo.Clone keeps MasterID, so the copied payments still carry the
            // original master identifier even if the new bill's Charge_ID is changed afterward.
            foreach (ChargePaymentInfo info in this.Payments)
            {
                listPayment.Add(info.Clone());
            }
            obj.Payments = listPayment;

            return obj;
        }

        #endregion
    }
}
