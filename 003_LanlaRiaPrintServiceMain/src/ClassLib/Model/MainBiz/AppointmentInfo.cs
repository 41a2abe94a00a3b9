/*
 * Holds one table reservation: shop, table, customer name, phone and party size, the reserved date
 * and time slot, when and by whom it was entered, a remark and a status. Each string property
 * returns string.Empty for a null field, and Clone produces a new instance by copying every
 * property through its getter, so nulls in the source arrive as empty strings in the copy. The
 * class enforces no rule between fields, such as a slot fitting the date or a status being one of
 * those listed.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.MainBiz
{
    /// <summary>
    /// The serializer writes the private fields, so a serialized reservation keeps null strings
    /// that the getters would report as empty.
    /// </summary>
    [Serializable]
    public class AppointmentInfo
    {
		#region 字段和属性
        /// <summary>
        /// 累加流水号
        /// </summary>
        private int _RID;
        public int RID
        {
            set { this._RID = value; }
            get { return this._RID; }
		}

        /// <summary>
        /// 门店号
        /// </summary>
        private string _Shop_Code;
        public string Shop_Code
        {
            set { _Shop_Code = value; }
            get 
            {
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code; 
            }
		}

        /// <summary>
        /// 门店名称
        /// </summary>
        private string _Shop_Name;
        public string Shop_Name
        {
            set { _Shop_Name = value; }
            get 
            {
                if (this._Shop_Name == null)
                {
                    return string.Empty;
                }
                return this._Shop_Name;
            }
		}

        /// <summary>
        /// 预约餐台
        /// </summary>
        private string _Table_No;
        public string Table_No
        {
            set { _Table_No = value; }
            get 
            {
                if (this._Table_No == null)
                {
                    return string.Empty;
                }
                return this._Table_No; 
            }
		}

        /// <summary>
        /// 客户姓名
        /// </summary>
        private string _Customer_Name;
        public string Customer_Name
        {
            set { _Customer_Name = value; }
            get 
            {
                if (this._Customer_Name == null)
                {
                    return string.Empty;
                }
                return this._Customer_Name; 
            }
		}

        /// <summary>
        /// 手机号码
        /// </summary>
        private string _MobileNo;
        public string MobileNo
        {
            set { _MobileNo = value; }
            get 
            {
                if (this._MobileNo == null)
                {
                    return string.Empty;
                }
                return this._MobileNo; 
            }
		}

        /// <summary>
        /// 人数
        /// </summary>
        private int _Customer_Quantity;
        /// <summary>
        /// Accepts any int, including 0 or a negative count; 0 is also what an unset party size
        /// reads as.
        /// </summary>
        public int Customer_Quantity
        {
            set { this._Customer_Quantity = value; }
            get { return this._Customer_Quantity; }
		}

        /// <summary>
        /// 预约日期
        /// </summary>
        private DateTime _Appointment_Date;
        /// <summary>
        /// The time part of this value is not tied to Appointment_Timespan, which holds the slot
        /// separately as text; an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime Appointment_Date
        {
            set { this._Appointment_Date = value; }
            get { return this._Appointment_Date; }
		}

        /// <summary>
        /// 预约时段:8:00-9:00,9:00-10:00,全天
        /// </summary>
        private string _Appointment_Timespan;
        /// <summary>
        /// Plain text such as the slot labels above; it is not parsed into times, so comparing,
        /// sorting or overlap checks on slots must be done by callers.
        /// </summary>
        public string Appointment_Timespan
        {
            set { _Appointment_Timespan = value; }
            get 
            {
                if (this._Appointment_Timespan == null)
                {
                    return string.Empty;
                }
                return this._Appointment_Timespan; 
            }
		}

        /// <summary>
        /// 预约人操作时间
        /// </summary>
        private DateTime _Order_Date;
        /// <summary>
        /// Entry time is stored as given and is not set automatically when the object is created.
        /// </summary>
        public DateTime Order_Date
        {
            set { this._Order_Date = value; }
            get { return this._Order_Date; }
		}

        /// <summary>
        /// 预约人编码
        /// </summary>
        private string _OrderMan_Code;
        public string OrderMan_Code
        {
            set { _OrderMan_Code = value; }
            get 
            {
                if (this._OrderMan_Code == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Code; 
            }
		}

        /// <summary>
        /// 预约人姓名
        /// </summary>
        private string _OrderMan_Name;
        public string OrderMan_Name
        {
            set { _OrderMan_Name = value; }
            get 
            {
                if (this._OrderMan_Name == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Name; 
            }
		}

        /// <summary>
        /// 预约人类型CJB,、LML,
        /// </summary>
        private string _OrderMan_Type;
        /// <summary>
        /// Free text; the values listed above are not enforced.
        /// </summary>
        public string OrderMan_Type
        {
            set { _OrderMan_Type = value; }
            get 
            {
                if (this._OrderMan_Type == null)
                {
                    return string.Empty;
                }
                return this._OrderMan_Type;
            }
		}

        /// <summary>
        /// 备注
        /// </summary>
        private string _Remark;
        public string Remark
        {
            set { _Remark = value; }
            get 
            {
                if (this._Remark == null)
                {
                    return string.Empty;
                }
                return this._Remark;
            }
		}

        /// <summary>
        /// 状态Arrived, Completed, Deleted
        /// </summary>
        private string _Status;
        /// <summary>
        /// Any string is stored; an unset status reads as empty rather than one of the listed
        /// states, so code that switches on Status needs a case for string.Empty.
        /// </summary>
        public string Status
        {
            set { _Status = value; }
            get 
            {
                if (this._Status == null)
                {
                    return string.Empty;
                }
                return this._Status;
            }
		}
		#endregion

        #region 克隆方法
        /// <summary>
        /// Returns a new reservation with every property copied in turn; all members are strings or
        /// value types, so later changes on one object do not affect the other.
        /// </summary>
        public AppointmentInfo Clone()
        {
            AppointmentInfo appointmentInfo = new AppointmentInfo();

            // Every property is copied by its own line; a property added to the class and left out
            // here keeps its default in the clone.
            appointmentInfo.RID = this.RID;
            appointmentInfo.Shop_Code = this.Shop_Code;
            appointmentInfo.Shop_Name = this.Shop_Name;
            appointmentInfo.Table_No = this.Table_No;
            appointmentInfo.Customer_Name = this.Customer_Name;
            appointmentInfo.MobileNo = this.MobileNo;
            appointmentInfo.Customer_Quantity = this.Customer_Quantity;
            appointmentInfo.Appointment_Date = this.Appointment_Date;
            appointmentInfo.Appointment_Timespan = this.Appointment_Timespan;
            appointmentInfo.Order_Date = this.Order_Date;
            appointmentInfo.OrderMan_Code = this.OrderMan_Code;
            appointmentInfo.OrderMan_Name = this.OrderMan_Name;
            appointmentInfo.OrderMan_Type = this.OrderMan_Type;
            appointmentInfo.Remark = this.Remark;
            appointmentInfo.Status = this.Status;
            return appointmentInfo;
        }
        #endregion

    }
}
