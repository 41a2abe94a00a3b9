/*
 * Keeps one appointment row in memory as a serializable object, with each column in a private
 * field behind a public property of the same name. String getters turn a stored null into
 * string.Empty, so reading a row never yields null text. Int32 and DateTime members return
 * whatever was last set, or 0 and DateTime.MinValue if nothing was. Setters store values as given,
 * with no checks, trimming or range limits. Clone builds a new instance by reading each getter and
 * assigning through each setter, so the copy holds normalized values rather than the raw fields.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.Appointment的一行记录对象。
    /// </summary>
    [Serializable]
    public class AppointmentInfo
    {
        /// <summary>
        /// 列NCYT.Appointment.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.Appointment.Shop_Code的当前值；店面代码（店组织BD）。
        /// </summary>
        private String _Shop_Code;

        /// <summary>
        /// 列NCYT.Appointment.Shop_Name的当前值；店面名称。
        /// </summary>
        private String _Shop_Name;

        /// <summary>
        /// 列NCYT.Appointment.Table_No的当前值；台号。
        /// </summary>
        private String _Table_No;

        /// <summary>
        /// 列NCYT.Appointment.Customer_Name的当前值；客户姓名。
        /// </summary>
        private String _Customer_Name;

        /// <summary>
        /// 列NCYT.Appointment.MobileNo的当前值；手机号。
        /// </summary>
        private String _MobileNo;

        /// <summary>
        /// 列NCYT.Appointment.Customer_Quantity的当前值；客户数量。
        /// </summary>
        private Int32 _Customer_Quantity;

        /// <summary>
        /// 列NCYT.Appointment.Appointment_Date的当前值；预约日期。
        /// </summary>
        private DateTime _Appointment_Date;

        /// <summary>
        /// 列NCYT.Appointment.Appointment_Timespan的当前值；预约时段。
        /// </summary>
        private String _Appointment_Timespan;

        /// <summary>
        /// 列NCYT.Appointment.Order_Date的当前值；点菜日期。
        /// </summary>
        private DateTime _Order_Date;

        /// <summary>
        /// 列NCYT.Appointment.OrderMan_Code的当前值；点菜人编码。
        /// </summary>
        private String _OrderMan_Code;

        /// <summary>
        /// 列NCYT.Appointment.OrderMan_Name的当前值；点菜人姓名。
        /// </summary>
        private String _OrderMan_Name;

        /// <summary>
        /// 列NCYT.Appointment.OrderMan_Type的当前值；点菜人类型（客户TZ、导购daogoubus、员工SZ、商铺代码（店组织）B）。
        /// </summary>
        private String _OrderMan_Type;

        /// <summary>
        /// 列NCYT.Appointment.Remark的当前值；备注。
        /// </summary>
        private String _Remark;

        /// <summary>
        /// 列NCYT.Appointment.Status的当前值；预约状态（OPEN-开放，RESERVERD-已预约，CHECKED-已签到）。
        /// </summary>
        private String _Status;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // RID is returned exactly as stored. An instance that was never loaded or assigned
            // reports 0, and this class alone cannot tell that apart from a key that really is 0.
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// 店面代码（店组织BD）。
        /// </summary>
        public String Shop_Code
        {
            get
            {
                // The null check happens only on reads. Assigning null is accepted and kept in the
                // field, and this branch hides it: after Shop_Code = null, a read returns
                // string.Empty.
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code; 
            }
            // There is no validation on write. Null and empty read the same through the getter,
            // but [Serializable] formatters work on the private fields, so a serialized instance
            // still carries null wherever null was assigned.
            set { this._Shop_Code = value; }
        }

        /// <summary>
        /// 店面名称。
        /// </summary>
        public String Shop_Name
        {
            get
            {
                if (this._Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Shop_Name; 
            }
            set { this._Shop_Name = value; }
        }

        /// <summary>
        /// 台号。
        /// </summary>
        public String Table_No
        {
            get
            {
                // The table number is free text that is never parsed, so "07" and "7" stay
                // distinct values.
                if (this._Table_No == null)
                {
                    return string.Empty;
                }
                return this._Table_No; 
            }
            set { this._Table_No = value; }
        }

        /// <summary>
        /// 客户姓名。
        /// </summary>
        public String Customer_Name
        {
            get
            {
                if (this._Customer_Name == null)
                {
                    return string.Empty;
                }
                return this._Customer_Name; 
            }
            set { this._Customer_Name = value; }
        }

        /// <summary>
        /// 手机号。
        /// </summary>
        public String MobileNo
        {
            get
            {
                // The phone number is kept exactly as set, including spaces or a leading plus
                // sign. No format is checked.
                if (this._MobileNo == null)
                {
                    return string.Empty;
                }
                return this._MobileNo; 
            }
            set { this._MobileNo = value; }
        }

        /// <summary>
        /// 客户数量。
        /// </summary>
        public Int32 Customer_Quantity
        {
            // Any Int32 is accepted, including 0 and negative counts. An unset value reads as 0.
            get { return this._Customer_Quantity; }
            set { this._Customer_Quantity = value; }
        }

        /// <summary>
        /// 预约日期。
        /// </summary>
        public DateTime Appointment_Date
        {
            // An unset date reads as DateTime.MinValue, the field's default. Any time-of-day part
            // and the DateTimeKind are kept as assigned.
            get { return this._Appointment_Date; }
            set { this._Appointment_Date = value; }
        }

        /// <summary>
        /// 预约时段。
        /// </summary>
        public String Appointment_Timespan
        {
            get
            {
                // The time slot is held as a string rather than a TimeSpan. Its format is whatever
                // the writer chose, because this class never parses it.
                if (this._Appointment_Timespan == null)
                {
                    return string.Empty;
                }
                return this._Appointment_Timespan; 
            }
            set { this._Appointment_Timespan = value; }
        }

        /// <summary>
        /// 点菜日期。
        /// </summary>
        public DateTime Order_Date
        {
            // Order_Date is independent of Appointment_Date. No ordering between the two is
            // enforced, and either may stay at DateTime.MinValue while the other is set.
            get { return this._Order_Date; }
            set { this._Order_Date = value; }
        }

        /// <summary>
        /// 点菜人编码。
        /// </summary>
        public String OrderMan_Code
        {
            get
            {
                if (this._OrderMan_Code == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Code; 
            }
            set { this._OrderMan_Code = value; }
        }

        /// <summary>
        /// 点菜人姓名。
        /// </summary>
        public String OrderMan_Name
        {
            get
            {
                if (this._OrderMan_Name == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Name; 
            }
            set { this._OrderMan_Name = value; }
        }

        /// <summary>
        /// 点菜人类型（客户TZ、导购daogoubus、员工SZ、商铺代码（店组织）B）。
        /// </summary>
        public String OrderMan_Type
        {
            get
            {
                if (this._OrderMan_Type == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Type; 
            }
            set { this._OrderMan_Type = value; }
        }

        /// <summary>
        /// 备注。
        /// </summary>
        public String Remark
        {
            get
            {
                if (this._Remark == null)
                {
                    return string.Empty;
                }
                return this._Remark; 
            }
            set { this._Remark = value; }
        }

        /// <summary>
        /// 预约状态（OPEN-开放，RESERVERD-已预约，CHECKED-已签到）。
        /// </summary>
        public String Status
        {
            get
            {
                // No case folding and no membership check against the listed states happen here.
                // Any string, including one outside that list, is stored and returned, so callers
                // comparing Status must match the exact text.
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
        public AppointmentInfo Clone()
        {
            // Each initializer reads a getter, so a null string field becomes string.Empty in the
            // copy: a source whose _Remark is null gives a clone whose _Remark holds an empty
            // string. Strings are immutable and the other members are value types, so the copy
            // shares no mutable state with the source. Later edits to either one leave the other
            // unchanged.
            return new AppointmentInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                Table_No = this.Table_No,
                Customer_Name = this.Customer_Name,
                MobileNo = this.MobileNo,
                Customer_Quantity = this.Customer_Quantity,
                Appointment_Date = this.Appointment_Date,
                Appointment_Timespan = this.Appointment_Timespan,
                Order_Date = this.Order_Date,
                OrderMan_Code = this.OrderMan_Code,
                OrderMan_Name = this.OrderMan_Name,
                OrderMan_Type = this.OrderMan_Type,
                Remark = this.Remark,
                Status = this.Status,
            };
        }
    }
}
