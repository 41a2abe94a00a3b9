/*
 * Holds one change made to a table order: order and sequence numbers, table, shop, the time of
 * change, a print count and the list of changed item lines. String properties return string.Empty
 * for null fields, and ChangeItems creates and stores an empty list the first time it is read
 * while null. Clone copies the scalar values and builds a new list from each item's Clone, so the
 * copy and the original share no list or item objects.
 */
using System;
using System.Collections.Generic;

namespace LanlaRia.PrintService.Main.ClassLib.Model.MainBiz
{
    /// <summary>
    /// 订单变更信息
    /// </summary>
    [Serializable]
    public class OrderChangeInfo
    {
        #region 属性字段
        /// <summary>
        /// 流水号
        /// </summary>
        private int _RID;
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }


        /// <summary>
        /// 订单编号
        /// </summary>
        private string _Order_No;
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
        /// 订单流水号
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
        /// 门店编码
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
        /// 变更时间
        /// </summary>
        private DateTime _Change_Date;
        public DateTime Change_Date
        {
            get { return _Change_Date; }
            set { _Change_Date = value; }
        }


        /// <summary>
        /// 最近一次打印次数
        /// </summary>
        private int _Print_Count;
        /// <summary>
        /// Stored only; nothing in this class increments it when a change is printed.
        /// </summary>
        public int Print_Count
        {
            get { return _Print_Count; }
            set { _Print_Count = value; }
        }

        /// <summary>
        /// Null until the property is either assigned or first read.
        /// </summary>
        private List<OrderChangeItemInfo> _ChangeItems;
        public List<OrderChangeItemInfo> ChangeItems
        {
            get
            {
                // Because of this lazy creation the getter never returns null: even after
                // ChangeItems = null, the next read allocates and keeps a new empty list, and the
                // earlier items are not restored.
                if (_ChangeItems == null)
                {
                    _ChangeItems = new List<OrderChangeItemInfo>();
                }

                return _ChangeItems;
            }
            set { _ChangeItems = value; }
        }


        #endregion

        #region 克隆方法
        /// <summary>
        /// Returns a new change record with the same scalar values and a list of cloned item lines
        /// in the original order; null strings in the source become string.Empty in the copy.
        /// </summary>
        public OrderChangeInfo Clone()
        {
            OrderChangeInfo obj = new OrderChangeInfo();
            obj.RID = this.RID;
            obj.Order_No = this.Order_No;
            obj.Order_SequenceNo = this.Order_SequenceNo;
            obj.Table_No = this.Table_No;
            obj.Shop_Code = this.Shop_Code;
            obj.Shop_Name = this.Shop_Name;
            obj.Change_Date = this.Change_Date;
            obj.Print_Count = this.Print_Count;

            //菜品列表
            List<OrderChangeItemInfo> listItem = new List<OrderChangeItemInfo>();
            // Reading ChangeItems here creates an empty list on the source if its field was null;
            // a null element in the list throws NullReferenceException.
            foreach (OrderChangeItemInfo info in this.ChangeItems)
            {
                listItem.Add(info.Clone());
            }
            obj.ChangeItems = listItem;

            return obj;
        }

        #endregion
    }
}
