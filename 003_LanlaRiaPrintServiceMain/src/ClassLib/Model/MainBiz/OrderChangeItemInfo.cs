/*
 * Holds one line of an order change: parent identifier, order number, change description, item
 * type, category, code, name and unit, price, changed quantity and amount, remark, waiter, cooking
 * method, a gift flag and a returned-item flag. Every string property reads back string.Empty when
 * its field is null, while the setters store null unchanged. Clone makes a new instance by copying
 * each property in turn, so null strings become empty ones in the copy. No value is computed from
 * another.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.MainBiz
{
    /// <summary>
    /// 订单变更明细
    /// </summary>
    [Serializable]
    public class OrderChangeItemInfo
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
        /// 父ID
        /// </summary>
        private int _MasterID;
        /// <summary>
        /// Plain int, 0 when unset; nothing checks it against the parent OrderChangeInfo's RID, and
        /// adding an item to a ChangeItems list does not set it.
        /// </summary>
        public int MasterID
        {
            get { return _MasterID; }
            set { _MasterID = value; }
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
                _Order_No = value;
            }
        }

        /// <summary>
        /// 变更说明
        /// </summary>
        private string _Change_Desc;
        public string Change_Desc
        {
            get 
            {
                if (this._Change_Desc == null)
                {
                    return string.Empty;
                }
                return this._Change_Desc; 
            }
            set 
            { 
                this._Change_Desc = value; 
            }
        }

        /// <summary>
        /// 菜品类型
        /// </summary>
        private string _Item_Type;
        public string Item_Type
        {
            get 
            {
                if (this._Item_Type == null)
                {
                    return string.Empty;
                }
                return this._Item_Type; 
            }
            set 
            { 
                this._Item_Type = value; 
            }
        }

        /// <summary>
        /// 菜品分类
        /// </summary>
        private string _Item_Category;
        public string Item_Category
        {
            get 
            {
                if (this._Item_Category == null)
                {
                    return string.Empty;
                }
                return this._Item_Category;
            }
            set 
            {
                this._Item_Category = value; 
            }
        }

        /// <summary>
        /// 菜品编码
        /// </summary>
        private string _Item_Code;
        public string Item_Code
        {
            get 
            {
                if (this._Item_Code == null)
                {
                    return string.Empty;
                }
                return this._Item_Code; 
            }
            set
            {
                this._Item_Code = value; 
            }
        }

        /// <summary>
        /// 菜品名称
        /// </summary>
        private string _Item_Name;
        public string Item_Name
        {
            get 
            {
                if (this._Item_Name == null)
                {
                    return string.Empty;
                }
                return this._Item_Name; 
            }
            set 
            { 
                this._Item_Name = value; 
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        private string _Unit;
        public string Unit
        {
            get
            {
                if (this._Unit == null)
                {
                    return string.Empty;
                }
                return this._Unit; 
            }
            set
            {
                this._Unit = value; 
            }
        }

        /// <summary>
        /// 菜品单价
        /// </summary>
        private decimal _Price;
        /// <summary>
        /// Any decimal is stored, including 0 or negative prices.
        /// </summary>
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }

        /// <summary>
        /// 变动数量
        /// </summary>
        private decimal _Quantity;
        /// <summary>
        /// Decimal, so fractional quantities can be stored; the class does not restrict the sign or
        /// range of a change.
        /// </summary>
        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }

        /// <summary>
        /// 菜品金额
        /// </summary>
        private decimal _Amount;
        /// <summary>
        /// Stored on its own and not derived from Price and Quantity: Price 12.5 with Quantity 2
        /// leaves Amount at 0 until a caller sets it, for example to 25.
        /// </summary>
        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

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

        /// <summary>
        /// 服务员编码
        /// </summary>
        private string _Waiter_Code;
        public string Waiter_Code
        {
            get 
            {
                if (this._Waiter_Code == null)
                {
                    return string.Empty;
                }
                return this._Waiter_Code; 
            }
            set 
            { 
                this._Waiter_Code = value; 
            }
        }

        /// <summary>
        /// 服务员名称
        /// </summary>
        private string _Waiter_Name;
        public string Waiter_Name
        {
            get 
            {
                if (this._Waiter_Name == null)
                {
                    return string.Empty;
                }
                return this._Waiter_Name; 
            }
            set
            { 
                this._Waiter_Name = value; 
            }
        }

        /// <summary>
        /// 做法
        /// </summary>
        private string _Zuofa;
        /// <summary>
        /// Free text; an unset value reads as empty.
        /// </summary>
        public string Zuofa
        {
            get
            {
                if (this._Zuofa == null)
                {
                    return string.Empty;
                }
                return this._Zuofa; 
            }
            set
            {
                this._Zuofa = value;
            }
		}

        /// <summary>
        /// 赠送菜品标志
        /// </summary>
        private string _Donate_Flag;
        /// <summary>
        /// Any string is accepted; no fixed set of flag values is enforced here.
        /// </summary>
        public string Donate_Flag
        {
            get 
            {
                if (this._Donate_Flag == null)
                {
                    return string.Empty;
                }
                return this._Donate_Flag; 
            }
            set 
            { 
                this._Donate_Flag = value; 
            }
        }

        /// <summary>
        /// 是否退菜Y/N
        /// </summary>
        private string _Is_BackProcess;
        /// <summary>
        /// Meant to hold Y or N per the note above, but the setter takes any string and an unset
        /// flag reads as empty, so a test such as Is_BackProcess == "Y" treats an unset flag the
        /// same as N.
        /// </summary>
        public string Is_BackProcess
        {
            get
            {
                if (this._Is_BackProcess == null)
                {
                    return string.Empty;
                }
                return this._Is_BackProcess;
            }
            set
            {
                this._Is_BackProcess = value;
            }
        }


        #endregion

        #region 克隆方法
        /// <summary>
        /// Returns a new item line with every property copied through its getter; all members are
        /// strings or value types, so the copy and the source change independently afterward.
        /// </summary>
        public OrderChangeItemInfo Clone()
        {
            OrderChangeItemInfo obj = new OrderChangeItemInfo();
            // MasterID is copied too, so the clone still refers to the same parent record until a
            // caller changes it.
            obj.RID = this.RID;
            obj.MasterID = this.MasterID;
            obj.Order_No = this.Order_No;
            obj.Change_Desc = this.Change_Desc;
            obj.Item_Type = this.Item_Type;
            obj.Item_Category = this.Item_Category;
            obj.Item_Code = this.Item_Code;
            obj.Item_Name = this.Item_Name;
            obj.Unit = this.Unit;
            obj.Price = this.Price;
            obj.Quantity = this.Quantity;
            obj.Amount = this.Amount;
            obj.Remark = this.Remark;
            obj.Waiter_Code = this.Waiter_Code;
            obj.Waiter_Name = this.Waiter_Name;
            obj.Zuofa = this.Zuofa;
            obj.Donate_Flag = this.Donate_Flag;
            obj.Is_BackProcess = this.Is_BackProcess;

            return obj;
        }

        #endregion
    }
}
