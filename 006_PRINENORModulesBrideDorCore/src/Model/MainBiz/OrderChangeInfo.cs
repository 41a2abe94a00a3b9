/*
 * Represents one order-change header row with the list of its changed item rows, so a change for a
 * table can be carried and copied as a unit. Scalar columns live in private fields behind
 * properties. String getters return string.Empty for null, and Int32 and DateTime getters return 0
 * or DateTime.MinValue when unset. ChangeItems is created on first read and never reads as null.
 * Clone copies the header through its getters and rebuilds the item list from
 * OrderChangeItemInfo.Clone, so the copy and the source share no list or item instances.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.OrderChange的一行记录对象。
    /// </summary>
    [Serializable]
    public class OrderChangeInfo
    {
        /// <summary>
        /// 列NCYT.OrderChange.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.OrderChange.Order_No的当前值；点菜单号。
        /// </summary>
        private String _Order_No;

        /// <summary>
        /// 列NCYT.OrderChange.Order_SequenceNo的当前值；点菜次序号。
        /// </summary>
        private String _Order_SequenceNo;

        /// <summary>
        /// 列NCYT.OrderChange.Table_No的当前值；台号。
        /// </summary>
        private String _Table_No;

        /// <summary>
        /// 列NCYT.OrderChange.Shop_Code的当前值；店面代码（店组织BD）。
        /// </summary>
        private String _Shop_Code;

        /// <summary>
        /// 列NCYT.OrderChange.Shop_Name的当前值；店面名称。
        /// </summary>
        private String _Shop_Name;

        /// <summary>
        /// 列NCYT.OrderChange.Change_Date的当前值；加退菜日期。
        /// </summary>
        private DateTime _Change_Date;

        /// <summary>
        /// 列NCYT.OrderChange.Print_Count的当前值；打印次数（客户点菜次数）。
        /// </summary>
        private Int32 _Print_Count;

        /// <summary>
        /// 列NCYT.OrderChange.Biz_Status的当前值；业务状态（NEW-新下单，CHECKED-总台已审核，PRINT-已打印，MODIFIED-已修改，CANCELED-已反审，CLOSED-已收款结算）。
        /// </summary>
        private String _Biz_Status;

        /// <summary>
        /// 列NCYT.OrderChange.Check_Date的当前值；总台审核时间。
        /// </summary>
        private DateTime _Check_Date;

        /// <summary>
        /// 列NCYT.OrderChange.Check_Operator_Code的当前值；总台审核人代码。
        /// </summary>
        private String _Check_Operator_Code;

        /// <summary>
        /// 列NCYT.OrderChange.Check_Operator_Name的当前值；总台审核人名称。
        /// </summary>
        private String _Check_Operator_Name;

        /// <summary>
        /// 列NCYT.OrderChange.Device_Type的当前值；设备类型（如：ZYJ-自助机，ZYG-自主柜，App-微信点菜）。
        /// </summary>
        private String _Device_Type;

        /// <summary>
        /// 关联的点菜单项集合。
        /// </summary>
        private List<OrderChangeItemInfo> _ChangeItems;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // RID is copied into items only if a caller does so. This class does not push it into
            // the MasterID of entries in ChangeItems.
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// 点菜单号。
        /// </summary>
        public String Order_No
        {
            // The order number appears here and again on every item row. The two are not kept in
            // step, so changing Order_No here leaves each item's Order_No as it was.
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
        /// 台号。
        /// </summary>
        public String Table_No
        {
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
        /// 店面代码（店组织BD）。
        /// </summary>
        public String Shop_Code
        {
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
        /// 加退菜日期。
        /// </summary>
        public DateTime Change_Date
        {
            // Change_Date reads as DateTime.MinValue until assigned. Nothing fills it in when the
            // object is built.
            get { return this._Change_Date; }
            set { this._Change_Date = value; }
        }

        /// <summary>
        /// 打印次数（客户点菜次数）。
        /// </summary>
        public Int32 Print_Count
        {
            // Print_Count is never incremented by this class. Code that prints must write the new
            // count itself, for example reading 2 and assigning 3.
            get { return this._Print_Count; }
            set { this._Print_Count = value; }
        }

        /// <summary>
        /// 业务状态（NEW-新下单，CHECKED-总台已审核，PRINT-已打印，MODIFIED-已修改，CANCELED-已反审，CLOSED-已收款结算）。
        /// </summary>
        public String Biz_Status
        {
            // Status transitions are not checked: moving from CLOSED back to NEW is just another
            // assignment, and unknown strings are stored as given.
            get
            {
                if (this._Biz_Status == null)
                {
                    return string.Empty;
                }
                return this._Biz_Status; 
            }
            set { this._Biz_Status = value; }
        }

        /// <summary>
        /// 总台审核时间。
        /// </summary>
        public DateTime Check_Date
        {
            // Check_Date is independent of Biz_Status. Setting Biz_Status to CHECKED does not fill
            // it in, and it reads as DateTime.MinValue unless assigned.
            get { return this._Check_Date; }
            set { this._Check_Date = value; }
        }

        /// <summary>
        /// 总台审核人代码。
        /// </summary>
        public String Check_Operator_Code
        {
            get
            {
                if (this._Check_Operator_Code == null)
                {
                    return string.Empty;
                }
                return this._Check_Operator_Code; 
            }
            set { this._Check_Operator_Code = value; }
        }

        /// <summary>
        /// 总台审核人名称。
        /// </summary>
        public String Check_Operator_Name
        {
            get
            {
                if (this._Check_Operator_Name == null)
                {
                    return string.Empty;
                }
                return this._Check_Operator_Name; 
            }
            set { this._Check_Operator_Name = value; }
        }

        /// <summary>
        /// 设备类型（如：ZYJ-自助机，ZYG-自主柜，App-微信点菜）。
        /// </summary>
        public String Device_Type
        {
            // The value is free text with no check against the listed device codes. An unset value
            // reads as string.Empty.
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
        /// 关联的点菜单项集合。
        /// </summary>
        public List<OrderChangeItemInfo> ChangeItems
        {
            get
            {
                // The list is created once and stored. Later reads return that same instance, so
                // callers adding items through the getter modify this header's items in place.
                if (this._ChangeItems == null)
                {
                    this._ChangeItems = new List<OrderChangeItemInfo>();
                }
                return this._ChangeItems;
            }
            // Null is accepted and turns into a new empty list on the next read. A non-null list
            // is stored by reference, so the assigner keeps a shared handle to it.
            set { this._ChangeItems = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public OrderChangeInfo Clone()
        {
            OrderChangeInfo objResult = new OrderChangeInfo();
            objResult.RID = this.RID;
            objResult.Order_No = this.Order_No;
            objResult.Order_SequenceNo = this.Order_SequenceNo;
            objResult.Table_No = this.Table_No;
            objResult.Shop_Code = this.Shop_Code;
            objResult.Shop_Name = this.Shop_Name;
            objResult.Change_Date = this.Change_Date;
            objResult.Print_Count = this.Print_Count;
            objResult.Biz_Status = this.Biz_Status;
            objResult.Check_Date = this.Check_Date;
            objResult.Check_Operator_Code = this.Check_Operator_Code;
            objResult.Check_Operator_Name = this.Check_Operator_Name;
            objResult.Device_Type = this.Device_Type;
            // A fresh list is used so that changes to the clone's items never reach the source's
            // list.
            List<OrderChangeItemInfo> objChangeItems = new List<OrderChangeItemInfo>();
            // Going through the ChangeItems getter creates an empty list on the source if none
            // existed, and in that case the clone gets zero items. Entries must be non-null,
            // because Clone is called on each one.
            foreach (OrderChangeItemInfo item in this.ChangeItems)
            {
                // Item clones are added in source order. Each keeps its original MasterID rather
                // than taking objResult.RID.
                objChangeItems.Add(item.Clone());
            }
            objResult.ChangeItems = objChangeItems;
            return objResult;
        }
    }
}
