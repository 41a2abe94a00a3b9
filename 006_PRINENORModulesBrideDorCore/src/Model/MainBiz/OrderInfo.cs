/*
 * Holds an order record in memory: OrderInfo carries the header fields and a list of OrderItemInfo
 * lines, and CheckedOutOrderInfo pairs one OrderInfo with a charge ID and a charge time. Each
 * string property of OrderInfo and OrderItemInfo returns string.Empty in place of a stored null,
 * while numeric and DateTime properties return their stored value or the type default. No property
 * derives its value from another, so totals, amounts, statuses and timestamps stay consistent only
 * when callers set them together. OrderInfo.Clone builds a new header and calls
 * OrderItemInfo.Clone on every line, so the copy shares no line object with the source.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 订单信息类
    /// </summary>
    [Serializable]
    public class OrderInfo
    {
        /// <summary>
        /// The string fields start as null, the int and decimal fields as 0 and the DateTime fields
        /// as DateTime.MinValue; no setter below rejects or converts a value, so null can be stored
        /// again at any time.
        /// </summary>
        private string _Order_No;
        private string _Order_SequenceNo;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _Order_Type;
        private string _Table_No;
        private string _Sub_Table_Nos;
        private string _CardNo;
        private string _MemberID;
        private string _Customer_Name;
        private string _Customer_Sex;
        private string _MobileNo;
        private string _Address;
        private string _Customer_Type;
        private int _Customer_Quantity;
        private decimal _Order_Costs;
        private DateTime _Appointment_DateTime;
        private DateTime _Order_Date;
        private string _OrderMan_Code;
        private string _OrderMan_Name;
        private string _OrderMan_Type;
        private string _Zuofa;
        private string _Waiter_Code;
        private string _Waiter_Name;
        private string _Remark;
        private string _Order_Status;
        private string _Order_Biz_Status;
        private DateTime _Check_Date;
        private string _Check_Operator_Code;
        private string _Check_Operator_Name;
        private DateTime _Cx_Date;
        private string _Cx_Operator_Code;
        private string _Cx_Operator_Name;
        private string _Cx_Operator_Type;
        private string _Cx_Reason;
        private int _Print_Count;
        private int _Data_Version_Num;
        //Device_Type字段，标记手机端该条记录来自哪个设备，ANDROID还是ios设备
        private string _Device_Type;
        /// <summary>
        /// Stays null until OrderItems is read or assigned; the getter fills it on the first read.
        /// </summary>
        private List<OrderItemInfo> _OrderItems;


        /// <summary>
        /// 订单ID
        /// </summary>
        public string Order_No
        {
            get
            {
                // Null becomes string.Empty only on the way out; the field keeps null, so anything
                // reading _Order_No itself still sees null.
                if (_Order_No == null)
                {
                    return string.Empty;
                }
                return _Order_No;
            }
            // Any string is stored as given, including null and whitespace; no trimming, length
            // check or uniqueness check happens here.
            set { _Order_No = value; }
        }

        /// <summary>
        /// 订单序列号
        /// </summary>
        public string Order_SequenceNo
        {
            get
            {
                if (_Order_SequenceNo == null)
                {
                    return string.Empty;
                }
                return _Order_SequenceNo;
            }
            // Not tied to Order_No; the two are assigned separately and nothing here checks that
            // they belong together.
            set { _Order_SequenceNo = value; }
        }

        /// <summary>
        /// 所在门店编码
        /// </summary>
        public string Shop_Code
        {
            get
            {
                if (_Shop_Code == null)
                {
                    return string.Empty;
                }
                return _Shop_Code;
            }
            // Shop_Code and Shop_Name are stored separately, so changing the code leaves the old
            // name in place until a caller sets it too.
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// 所在门店名称
        /// </summary>
        public string Shop_Name
        {
            get
            {
                if (_Shop_Name == null)
                {
                    return string.Empty;
                }
                return _Shop_Name;
            }
            set { _Shop_Name = value; }
        }
        /// <summary>
        /// 订单类型
        /// </summary>
        public string Order_Type
        {
            get
            {
                if (_Order_Type == null)
                {
                    return string.Empty;
                }
                return _Order_Type;
            }
            // Free string: any value is accepted, and a type that was never set reads as
            // string.Empty.
            set { _Order_Type = value; }
        }
        /// <summary>
        /// 桌位编号-选择什么就保存什么
        /// </summary>
        public string Table_No
        {
            get
            {
                if (_Table_No == null)
                {
                    return string.Empty;
                }
                return _Table_No;
            }
            // Stored exactly as chosen; no lookup of the table against a shop or a seating list is
            // made here.
            set { _Table_No = value; }
        }
        /// <summary>
        /// 附餐桌位号，以逗号隔开
        /// </summary>
        public string Sub_Table_Nos
        {
            get
            {
                if (_Sub_Table_Nos == null)
                {
                    // With no value set, the list of extra tables reads as string.Empty, which a
                    // caller splitting on commas must handle.
                    return string.Empty;
                }
                return _Sub_Table_Nos;
            }
            // Kept as one raw string; nothing here splits, trims or removes duplicates, so "A1,A2"
            // and "A1, A2" are stored and returned exactly as given.
            set { _Sub_Table_Nos = value; }
        }
        /// <summary>
        /// 会员卡卡号
        /// </summary>
        public string CardNo
        {
            get
            {
                if (_CardNo == null)
                {
                    return string.Empty;
                }
                return _CardNo;
            }
            // CardNo and MemberID are independent; setting one does not fill or check the other.
            set { _CardNo = value; }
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
        /// 就餐人姓名
        /// </summary>
        public string Customer_Name
        {
            get
            {
                if (_Customer_Name == null)
                {
                    return string.Empty;
                }
                return _Customer_Name;
            }
            // Customer name, sex, mobile number and address are free text with no format check; a
            // mobile number such as "12345" is stored as is.
            set { _Customer_Name = value; }
        }
        /// <summary>
        /// 就餐人性别
        /// </summary>
        public string Customer_Sex
        {
            get
            {
                if (_Customer_Sex == null)
                {
                    return string.Empty;
                }
                return _Customer_Sex;
            }
            set { _Customer_Sex = value; }
        }
        /// <summary>
        /// 就餐人手机号
        /// </summary>
        public string MobileNo
        {
            get
            {
                if (_MobileNo == null)
                {
                    return string.Empty;
                }
                return _MobileNo;
            }
            set { _MobileNo = value; }
        }
        /// <summary>
        /// 就餐人联系地址
        /// </summary>
        public string Address
        {
            get
            {
                if (_Address == null)
                {
                    return string.Empty;
                }
                return _Address;
            }
            set { _Address = value; }
        }
        /// <summary>
        /// 客户类型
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
            // The order-level customer type is free text; no list of allowed values is defined in
            // this class.
            set { _Customer_Type = value; }
        }
        /// <summary>
        /// 就餐人数
        /// </summary>
        public int Customer_Quantity
        {
            // Any int is accepted, including 0 and negative counts; a new order reads 0 until set.
            get { return _Customer_Quantity; }
            set { _Customer_Quantity = value; }
        }
        /// <summary>
        /// 订单里所有菜行的实际消费额合计
        /// </summary>
        public decimal Order_Costs
        {
            // Stored, not computed: adding or removing OrderItems leaves it unchanged. Two lines
            // with Amount 30 and 20 give 50 here only after a caller sets 50.
            get { return _Order_Costs; }
            set { _Order_Costs = value; }
        }
        /// <summary>
        /// 预约日期及时间
        /// </summary>
        public DateTime Appointment_DateTime
        {
            // An order with no appointment reads DateTime.MinValue here, since the type cannot be
            // null and the class has no separate flag for it.
            get { return _Appointment_DateTime; }
            set { _Appointment_DateTime = value; }
        }
        /// <summary>
        /// 下单日期
        /// </summary>
        public DateTime Order_Date
        {
            get { return _Order_Date; }
            set { _Order_Date = value; }
        }
        /// <summary>
        /// 下单人编码
        /// </summary>
        public string OrderMan_Code
        {
            get
            {
                if (_OrderMan_Code == null)
                {
                    return string.Empty;
                }
                return _OrderMan_Code;
            }
            // The person code, name and type are three separate fields; nothing checks that they
            // describe the same person.
            set { _OrderMan_Code = value; }
        }
        /// <summary>
        /// 下单人姓名
        /// </summary>
        public string OrderMan_Name
        {
            get
            {
                if (_OrderMan_Name == null)
                {
                    return string.Empty;
                }
                return _OrderMan_Name;
            }
            set { _OrderMan_Name = value; }
        }
        /// <summary>
        /// 所下单的类型：值如：classid=’JALREREN.ORDERMAN.TYPE’ （’TP.CUSTOMER’:点餐顾客/’TP.WAITER’:服务员/’TP.ADMIN’:管理员）
        /// </summary>
        public string OrderMan_Type
        {
            get
            {
                if (_OrderMan_Type == null)
                {
                    return string.Empty;
                }
                return _OrderMan_Type;
            }
            // The type is a free string; a code outside the listed ones is stored without
            // complaint, and an unset type reads as string.Empty, which matches none of them.
            set { _OrderMan_Type = value; }
        }
        /// <summary>
        /// 做法
        /// </summary>
        public string Zuofa
        {
            get
            {
                if (_Zuofa == null)
                {
                    return string.Empty;
                }
                return _Zuofa;
            }
            // The order-level Zuofa is separate from each OrderItemInfo.Zuofa; setting one does
            // not copy it to the other.
            set { _Zuofa = value; }
        }
        /// <summary>
        /// 服务人员(服务员)的编码
        /// </summary>
        public string Waiter_Code
        {
            get
            {
                if (_Waiter_Code == null)
                {
                    return string.Empty;
                }
                return _Waiter_Code;
            }
            // Waiter code and name are stored separately, and neither is copied onto the
            // OrderItemInfo lines, which carry their own waiter fields.
            set { _Waiter_Code = value; }
        }
        /// <summary>
        /// 服务人员(服务员)的名称
        /// </summary>
        public string Waiter_Name
        {
            get
            {
                if (_Waiter_Name == null)
                {
                    return string.Empty;
                }
                return _Waiter_Name;
            }
            set { _Waiter_Name = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                if (_Remark == null)
                {
                    return string.Empty;
                }
                return _Remark;
            }
            // Free text kept as given; only null is replaced, and only on read.
            set { _Remark = value; }
        }
        /// <summary>
        /// 订单状态
        /// 值如：classid=’JALREREN.ORDER.STATUS’ （’ST.SUBMITED’:提交/’ST.CHECKED’：后厨已确认/’ST. WORKING_OVER’:后厨已完工/’ST.CANCELED’:取消/’ST. ACCOUNTED’:已结账）
        /// </summary>
        public string Order_Status
        {
            get
            {
                if (_Order_Status == null)
                {
                    return string.Empty;
                }
                return _Order_Status;
            }
            // A change of status is a plain assignment; any required order of states, such as
            // checking before completion, must be kept by the caller.
            set { _Order_Status = value; }
        }
        /// <summary>
        /// 订单业务状态
        /// 值如：classid=’JALREREN.ORDER.BIZ_STATUS’ （’ST.NORMAL’:正常/’ST. BACKPROCESS’:反结帐/’ST. DONATE’:全单赠品）
        /// </summary>
        public string Order_Biz_Status
        {
            get
            {
                if (_Order_Biz_Status == null)
                {
                    return string.Empty;
                }
                return _Order_Biz_Status;
            }
            // Independent of Order_Status: setting one leaves the other as it was, and the lines'
            // Biz_Status values are not updated either.
            set { _Order_Biz_Status = value; }
        }
        /// <summary>
        /// 订单确认具体时间
        /// </summary>
        public DateTime Check_Date
        {
            get { return _Check_Date; }
            // Set separately from Check_Operator_Code and Check_Operator_Name; nothing stamps this
            // time when a checker is recorded.
            set { _Check_Date = value; }
        }
        /// <summary>
        /// 确认订单操作人的编码
        /// </summary>
        public string Check_Operator_Code
        {
            get
            {
                if (_Check_Operator_Code == null)
                {
                    return string.Empty;
                }
                return _Check_Operator_Code;
            }
            set { _Check_Operator_Code = value; }
        }
        /// <summary>
        /// 确认订单操作人的姓名
        /// </summary>
        public string Check_Operator_Name
        {
            get
            {
                if (_Check_Operator_Name == null)
                {
                    return string.Empty;
                }
                return _Check_Operator_Name;
            }
            set { _Check_Operator_Name = value; }
        }
        /// <summary>
        /// 撤销时间
        /// </summary>
        public DateTime Cx_Date
        {
            get { return _Cx_Date; }
            // Reads DateTime.MinValue until set; the Cx operator fields and Cx_Reason are neither
            // cleared nor filled along with it.
            set { _Cx_Date = value; }
        }
        /// <summary>
        /// 撤销操作人的编码 
        /// </summary>
        public string Cx_Operator_Code
        {
            get
            {
                if (_Cx_Operator_Code == null)
                {
                    return string.Empty;
                }
                return _Cx_Operator_Code;
            }
            set { _Cx_Operator_Code = value; }
        }
        /// <summary>
        /// 撤销操作人的姓名 
        /// </summary>
        public string Cx_Operator_Name
        {
            get
            {
                if (_Cx_Operator_Name == null)
                {
                    return string.Empty;
                }
                return _Cx_Operator_Name;
            }
            set { _Cx_Operator_Name = value; }
        }
        /// <summary>
        /// 撤销人类型
        /// 值如：[类]编码：ORG.PARTER;类名称：餐厅人员
        /// [类]编码：ORG.CUSTOMER;类名称：会员
        /// </summary>
        public string Cx_Operator_Type
        {
            get
            {
                if (_Cx_Operator_Type == null)
                {
                    return string.Empty;
                }
                return _Cx_Operator_Type;
            }
            // Holds a class code as a free string; no mapping to a readable name is done here.
            set { _Cx_Operator_Type = value; }
        }
        /// <summary>
        /// 撤销原因
        /// </summary>
        public string Cx_Reason
        {
            get
            {
                if (_Cx_Reason == null)
                {
                    return string.Empty;
                }
                return _Cx_Reason;
            }
            // Free text; an order whose reason was never set reads string.Empty.
            set { _Cx_Reason = value; }
        }
        /// <summary>
        /// 打印次数
        /// </summary>
        public int Print_Count
        {
            get { return _Print_Count; }
            // Never increments by itself: a caller that prints must read, add one and write back,
            // so a count of 2 becomes 3 only through that assignment.
            set { _Print_Count = value; }
        }

        /// <summary>
        /// 消费单据版本号
        /// </summary>
        public int Data_Version_Num
        {
            get { return _Data_Version_Num; }
            // A plain int with no automatic increment or comparison; any version check against
            // stored data happens outside this class.
            set { _Data_Version_Num = value; }
        }

        /// <summary>
        /// 标记此次的记录来自哪个设备：ANDROID和ios
        /// </summary>
        public string Device_Type
        {
            get
            {
                // Same null-to-empty rule as the other strings, so an unset device reads as
                // string.Empty rather than one of the two device names.
                if (_Device_Type == null) { return string.Empty; }
                return _Device_Type;
            }
            set { _Device_Type = value; }
        }

        /// <summary>
        /// 订单菜品列表
        /// </summary>
        public List<OrderItemInfo> OrderItems
        {
            get
            {
                // Lazy creation: the first read on a null list allocates an empty list and stores
                // it, so later reads return that same object and items added to it stay with the
                // order.
                if (_OrderItems == null)
                    _OrderItems = new List<OrderItemInfo>();
                return _OrderItems;
            }
            // Assigning null is allowed, and the next read replaces it with a new empty list;
            // assigning a list shares that list object with the caller rather than copying it.
            set { _OrderItems = value; }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public OrderInfo Clone()
        {
            // The copy is filled through the public properties, so each string passes through its
            // getter: a null field in the source becomes string.Empty in the copy.
            OrderInfo orderinfo = new OrderInfo();
            orderinfo.Order_No = this.Order_No;
            orderinfo.Order_SequenceNo = this.Order_SequenceNo;
            orderinfo.Shop_Code = this.Shop_Code;
            orderinfo.Shop_Name = this.Shop_Name;
            orderinfo.Order_Type = this.Order_Type;
            orderinfo.Table_No = this.Table_No;
            orderinfo.Sub_Table_Nos = this.Sub_Table_Nos;
            orderinfo.CardNo = this.CardNo;
            orderinfo.MemberID = this.MemberID;
            orderinfo.Customer_Name = this.Customer_Name;
            orderinfo.Customer_Sex = this.Customer_Sex;
            orderinfo.MobileNo = this.MobileNo;
            orderinfo.Address = this.Address;
            orderinfo.Customer_Type = this.Customer_Type;
            // Ints, decimals and DateTimes are values, so these copies are independent of the
            // source.
            orderinfo.Customer_Quantity = this.Customer_Quantity;
            orderinfo.Order_Costs = this.Order_Costs;
            orderinfo.Appointment_DateTime = this.Appointment_DateTime;
            orderinfo.Order_Date = this.Order_Date;
            orderinfo.OrderMan_Code = this.OrderMan_Code;
            orderinfo.OrderMan_Name = this.OrderMan_Name;
            orderinfo.OrderMan_Type = this.OrderMan_Type;
            orderinfo.Zuofa = this.Zuofa;
            orderinfo.Waiter_Code = this.Waiter_Code;
            orderinfo.Waiter_Name = this.Waiter_Name;
            orderinfo.Remark = this.Remark;
            orderinfo.Order_Status = this.Order_Status;
            orderinfo.Order_Biz_Status = this.Order_Biz_Status;
            orderinfo.Check_Date = this.Check_Date;
            orderinfo.Check_Operator_Code = this.Check_Operator_Code;
            orderinfo.Check_Operator_Name = this.Check_Operator_Name;
            orderinfo.Cx_Date = this.Cx_Date;
            orderinfo.Cx_Operator_Code = this.Cx_Operator_Code;
            orderinfo.Cx_Operator_Name = this.Cx_Operator_Name;
            orderinfo.Cx_Operator_Type = this.Cx_Operator_Type;
            orderinfo.Cx_Reason = this.Cx_Reason;
            orderinfo.Print_Count = this.Print_Count;
            orderinfo.Data_Version_Num = this.Data_Version_Num;
            orderinfo.Device_Type = this.Device_Type;    

            // A new list is built instead of reusing the source's, so adding or removing lines on
            // the copy leaves the source's lines alone.
            List<OrderItemInfo> orderItemInfos = new List<OrderItemInfo>();
            // Reading this.OrderItems here creates an empty list on the source if it had none. A
            // null entry inside the list makes the Clone call on it throw NullReferenceException.
            foreach (var orderItemInfo in this.OrderItems)
            {
                // The copied line keeps its own Order_No; it is not rewritten to the new header's
                // Order_No.
                orderItemInfos.Add(orderItemInfo.Clone());
            }
            orderinfo.OrderItems = orderItemInfos;

            // No Equals override is defined, so the returned copy compares unequal to the source
            // even when every property matches.
            return orderinfo;
        }
    }

    /// <summary>
    /// 已结帐的单
    /// </summary>
    [Serializable]
    public class CheckedOutOrderInfo
    {
        /// <summary>
        /// 结帐单ID
        /// </summary>
        public int Charge_ID { get; set; }
        /// <summary>
        /// 结帐时间
        /// </summary>
        public DateTime Charge_Date { get; set; }
        /// <summary>
        /// 订单信息
        /// </summary>
        public OrderInfo OrderInfo { get; set; }
    }

    /// <summary>
    /// 订单菜品项
    /// </summary>
    [Serializable]
    public class OrderItemInfo
    {
        /// <summary>
        /// Backing fields for one order line; the strings start as null, and RID and the decimals
        /// start as 0.
        /// </summary>
        private int _RID;
        private string _Order_No;
        private string _Item_Type;
        private string _Item_Category;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        /// <summary>
        /// Price, Quantity and Amount are three independent decimals; because Quantity is decimal,
        /// fractional amounts such as 0.5 can be stored.
        /// </summary>
        private decimal _Price;
        private decimal _Quantity;
        private decimal _Amount;
        private string _Remark;
        private string _Waiter_Code;
        private string _Waiter_Name;
        private string _Zuofa;
        private string _Donate_Flag;
        private string _Is_BackProcess;
        private string _Biz_Status;
        private DateTime _Post_Date;

        /// <summary>
        /// 外部编码
        /// </summary>
        public int RID
        {
            // Reads 0 until assigned; the class does not generate it.
            get { return _RID; }
            set { _RID = value; }
        }
        /// <summary>
        /// 订单ID
        /// </summary>
        public string Order_No
        {
            get
            {
                if (_Order_No == null)
                {
                    return string.Empty;
                }
                return _Order_No;
            }
            // Not checked against any OrderInfo.Order_No; a line can hold a number that matches no
            // header, and OrderInfo.Clone copies it unchanged.
            set { _Order_No = value; }
        }
        /// <summary>
        /// 项目类型
        /// 值如：classid=’JALREREN.ITEM.TYPE’ （’TP.DISH’:菜品/’TP.PACKAGE’:套餐）
        /// </summary>
        public string Item_Type
        {
            get
            {
                if (_Item_Type == null)
                {
                    return string.Empty;
                }
                return _Item_Type;
            }
            // Any string is accepted; an unset type reads string.Empty and matches neither listed
            // code.
            set { _Item_Type = value; }
        }
        /// <summary>
        /// 项目类别
        /// 值如：classid=’JALREREN.ITEM.CATEGORY’ （’TP.BAR’:吧台类/’TP.NORMAL’:常规类/’TP. PRICE_CHANGE’:变价类）
        /// key=item_code;value=IN_VALUE1
        /// </summary>
        public string Item_Category
        {
            get
            {
                if (_Item_Category == null)
                {
                    return string.Empty;
                }
                return _Item_Category;
            }
            // Stored as given; the key/value note above is not acted on by any code in this class.
            set { _Item_Category = value; }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string Item_Code
        {
            get
            {
                if (_Item_Code == null)
                {
                    return string.Empty;
                }
                return _Item_Code;
            }
            set { _Item_Code = value; }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string Item_Name
        {
            get
            {
                if (_Item_Name == null)
                {
                    return string.Empty;
                }
                return _Item_Name;
            }
            set { _Item_Name = value; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get
            {
                if (_Unit == null)
                {
                    return string.Empty;
                }
                return _Unit;
            }
            set { _Unit = value; }
        }
        /// <summary>
        /// 售价
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            // No sign or range check: zero and negative prices are stored as given.
            set { _Price = value; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount
        {
            get { return _Amount; }
            // Not derived from Price and Quantity: with Price 12.5 and Quantity 2, a new line
            // still reads 0 here rather than 25 until a caller sets it.
            set { _Amount = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                if (_Remark == null)
                {
                    return string.Empty;
                }
                return _Remark;
            }
            set { _Remark = value; }
        }
        /// <summary>
        /// 值餐人编码
        /// </summary>
        public string Waiter_Code
        {
            get
            {
                if (_Waiter_Code == null)
                {
                    return string.Empty;
                }
                return _Waiter_Code;
            }
            set { _Waiter_Code = value; }
        }
        /// <summary>
        /// 值餐人姓名
        /// </summary>
        public string Waiter_Name
        {
            get
            {
                if (_Waiter_Name == null)
                {
                    return string.Empty;
                }
                return _Waiter_Name;
            }
            // The line-level waiter fields are separate from the header's Waiter_Code and
            // Waiter_Name and are not filled from them.
            set { _Waiter_Name = value; }
        }
        /// <summary>
        /// 做法
        /// </summary>
        public string Zuofa
        {
            get
            {
                if (_Zuofa == null)
                {
                    return string.Empty;
                }
                return _Zuofa;
            }
            set { _Zuofa = value; }
        }
        /// <summary>
        /// 赠品标志 适用于项目类型为菜品时;null或空字符串-->不赠送;其它-->赠送;
        /// </summary>
        public string Donate_Flag
        {
            get
            {
                // Because null reads as string.Empty, a line that is not a gift shows only the
                // empty string through this property; any non-empty value, even a single space,
                // counts as a gift under the rule above.
                if (_Donate_Flag == null)
                {
                    return string.Empty;
                }
                return _Donate_Flag;
            }
            set { _Donate_Flag = value; }
        }
        /// <summary>
        /// 是否反结帐 null或空字符串-->否;其它-->是;
        /// </summary>
        public string Is_BackProcess
        {
            get
            {
                // Same test as Donate_Flag: empty means no and any non-empty string means yes, so
                // a stored "N" would count as yes.
                if (_Is_BackProcess == null)
                {
                    return string.Empty;
                }
                return _Is_BackProcess;
            }
            set { _Is_BackProcess = value; }
        }
        /// <summary>
        /// 业务状态
        /// 值如：classid=’JALREREN.ORDER.BIZ_STATUS’ （’ST.NORMAL’:正常/’ST. BACKPROCESS’:反结帐/’ST. DONATE’:赠送）
        /// </summary>
        public string Biz_Status
        {
            get
            {
                if (_Biz_Status == null)
                {
                    return string.Empty;
                }
                return _Biz_Status;
            }
            // Not kept in step with Donate_Flag or Is_BackProcess; all three are set
            // independently.
            set { _Biz_Status = value; }
        }
        /// <summary>
        /// 发送时间
        /// </summary>
        public DateTime Post_Date { get; set; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public OrderItemInfo Clone()
        {
            // Every member is a string, number or DateTime, so this member-by-member copy gives an
            // independent object; null strings arrive as string.Empty, as in OrderInfo.Clone.
            return new OrderItemInfo()
            {
                RID = this.RID,
                Order_No = this.Order_No,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Price = this.Price,
                Quantity = this.Quantity,
                Amount = this.Amount,
                Remark = this.Remark,
                Waiter_Code = this.Waiter_Code,
                Waiter_Name = this.Waiter_Name,
                Zuofa = this.Zuofa,
                Donate_Flag = this.Donate_Flag,
                Is_BackProcess = this.Is_BackProcess,
                Biz_Status = this.Biz_Status,
                Post_Date = this.Post_Date

            };
        }
    }
}
