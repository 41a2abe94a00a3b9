/*
 * Holds one order reminder row: which order and table it concerns, who raised it, how, when, from
 * which device, and how many times it was printed. It has no child collection; every member is a
 * private field behind a property. String reads return string.Empty for null, Int32 reads return 0
 * when unset, and DateTime reads return DateTime.MinValue when unset. Clone produces a separate
 * copy through the getters, which turns null strings into empty ones.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.OrderRemindMsg的一行记录对象。
    /// </summary>
    [Serializable]
    public class OrderRemindMsgInfo
    {
        /// <summary>
        /// 列NCYT.OrderRemindMsg.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Order_No的当前值；点菜单号。
        /// </summary>
        private String _Order_No;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Order_SequenceNo的当前值；点菜次序号。
        /// </summary>
        private String _Order_SequenceNo;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Shop_Code的当前值；店面代码（店组织BD）。
        /// </summary>
        private String _Shop_Code;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Shop_Name的当前值；店面名称。
        /// </summary>
        private String _Shop_Name;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Table_No的当前值；台号。
        /// </summary>
        private String _Table_No;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Order_Date的当前值；点菜日期。
        /// </summary>
        private DateTime _Order_Date;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Reminder_Code的当前值；提醒人代码。
        /// </summary>
        private String _Reminder_Code;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Reminder_Name的当前值；提醒人。
        /// </summary>
        private String _Reminder_Name;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Reminder_Type的当前值；提醒方式（算菜、催菜）。
        /// </summary>
        private String _Reminder_Type;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Remind_Date的当前值；提醒时间。
        /// </summary>
        private DateTime _Remind_Date;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Print_Count的当前值；打印次数。
        /// </summary>
        private Int32 _Print_Count;

        /// <summary>
        /// 列NCYT.OrderRemindMsg.Device_Type的当前值；设备类型（如：SoftDING-传统点菜软件，ZYJ-自助机，ZYG-自主柜，App-微信点菜）。
        /// </summary>
        private String _Device_Type;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // RID reads as 0 until assigned. This class does not generate it.
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// 点菜单号。
        /// </summary>
        public String Order_No
        {
            get
            {
                if (this._Order_No == null)
                {
                    return string.Empty;
                }
                return this._Order_No; 
            }
            set { this._Order_No = value; }
        }

        /// <summary>
        /// 点菜次序号。
        /// </summary>
        public String Order_SequenceNo
        {
            // The sequence number is a string, so ordering by it is textual: "10" sorts before "9"
            // unless callers pad or parse it.
            get
            {
                if (this._Order_SequenceNo == null)
                {
                    return string.Empty;
                }
                return this._Order_SequenceNo; 
            }
            set { this._Order_SequenceNo = value; }
        }

        /// <summary>
        /// 店面代码（店组织BD）。
        /// </summary>
        public String Shop_Code
        {
            // The shop code and name are stored separately and never checked against each other.
            get
            {
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code; 
            }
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
            // The table number is free text, kept exactly as assigned without trimming.
            get
            {
                if (this._Table_No == null)
                {
                    return string.Empty;
                }
                return this._Table_No; 
            }
            set { this._Table_No = value; }
        }

        /// <summary>
        /// 点菜日期。
        /// </summary>
        public DateTime Order_Date
        {
            // Order_Date and Remind_Date are independent. Nothing requires the reminder to come
            // after the order, and either may still read DateTime.MinValue while the other is set.
            get { return this._Order_Date; }
            set { this._Order_Date = value; }
        }

        /// <summary>
        /// 提醒人代码。
        /// </summary>
        public String Reminder_Code
        {
            get
            {
                if (this._Reminder_Code == null)
                {
                    return string.Empty;
                }
                return this._Reminder_Code; 
            }
            set { this._Reminder_Code = value; }
        }

        /// <summary>
        /// 提醒人。
        /// </summary>
        public String Reminder_Name
        {
            get
            {
                if (this._Reminder_Name == null)
                {
                    return string.Empty;
                }
                return this._Reminder_Name; 
            }
            set { this._Reminder_Name = value; }
        }

        /// <summary>
        /// 提醒方式（算菜、催菜）。
        /// </summary>
        public String Reminder_Type
        {
            // The reminder method is stored as text with no check against the listed kinds.
            // Unexpected values are kept unchanged.
            get
            {
                if (this._Reminder_Type == null)
                {
                    return string.Empty;
                }
                return this._Reminder_Type; 
            }
            set { this._Reminder_Type = value; }
        }

        /// <summary>
        /// 提醒时间。
        /// </summary>
        public DateTime Remind_Date
        {
            // Remind_Date is not set automatically when a reminder object is created, so callers
            // must assign it.
            get { return this._Remind_Date; }
            set { this._Remind_Date = value; }
        }

        /// <summary>
        /// 打印次数。
        /// </summary>
        public Int32 Print_Count
        {
            // The print count is never incremented here. Printing code must read the value and
            // write back the new count.
            get { return this._Print_Count; }
            set { this._Print_Count = value; }
        }

        /// <summary>
        /// 设备类型（如：SoftDING-传统点菜软件，ZYJ-自助机，ZYG-自主柜，App-微信点菜）。
        /// </summary>
        public String Device_Type
        {
            // The device type is stored without validation against the listed codes. An unset
            // value reads as string.Empty.
            get
            {
                if (this._Device_Type == null)
                {
                    return string.Empty;
                }
                return this._Device_Type; 
            }
            set { this._Device_Type = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public OrderRemindMsgInfo Clone()
        {
            // All members are copied through their getters, so a null string field becomes
            // string.Empty in the copy. Later changes to the clone do not reach the source.
            return new OrderRemindMsgInfo
            {
                RID = this.RID,
                Order_No = this.Order_No,
                Order_SequenceNo = this.Order_SequenceNo,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                Table_No = this.Table_No,
                Order_Date = this.Order_Date,
                Reminder_Code = this.Reminder_Code,
                Reminder_Name = this.Reminder_Name,
                Reminder_Type = this.Reminder_Type,
                Remind_Date = this.Remind_Date,
                Print_Count = this.Print_Count,
                Device_Type = this.Device_Type,
            };
        }
    }
}
