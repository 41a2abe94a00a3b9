/*
 * Holds one changed-item row of an order change: the product, its price, quantity and amount, who
 * carried the change out, and several text flags, with MasterID linking it to a parent change
 * header. Each column is a private field behind a property. String reads return string.Empty in
 * place of null, and Int32 and Decimal reads return 0 when unset. No member derives one value from
 * another, so price, quantity and amount are each written separately. OrderChangeInfo.Clone calls
 * this type's Clone for every entry in its list.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.OrderChangeItem的一行记录对象。
    /// </summary>
    [Serializable]
    public class OrderChangeItemInfo
    {
        /// <summary>
        /// 列NCYT.OrderChangeItem.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.OrderChangeItem.MasterID的当前值；父表NCYT.OrderChange的关联列。
        /// </summary>
        private Int32 _MasterID;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Order_No的当前值；点菜单号。
        /// </summary>
        private String _Order_No;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Change_Desc的当前值；变更描述（点菜、加菜-（增加）、退菜-（退菜））。
        /// </summary>
        private String _Change_Desc;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Item_Type的当前值；商品类型（MENC-菜，TUAN-团购）。
        /// </summary>
        private String _Item_Type;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Item_Category的当前值；菜品类型（DISH-菜，COOKING-做法）。
        /// </summary>
        private String _Item_Category;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Item_Code的当前值；商品编码。
        /// </summary>
        private String _Item_Code;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Item_Name的当前值；商品名称。
        /// </summary>
        private String _Item_Name;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Unit的当前值；单位。
        /// </summary>
        private String _Unit;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Price的当前值；价格。
        /// </summary>
        private Decimal _Price;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Quantity的当前值；数量。
        /// </summary>
        private Decimal _Quantity;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Amount的当前值；金额。
        /// </summary>
        private Decimal _Amount;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Remark的当前值；备注。
        /// </summary>
        private String _Remark;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Waiter_Code的当前值；执行人-服务员代码。
        /// </summary>
        private String _Waiter_Code;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Waiter_Name的当前值；执行人（服务员）。
        /// </summary>
        private String _Waiter_Name;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Zuofa的当前值；菜品做法。
        /// </summary>
        private String _Zuofa;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Donate_Flag的当前值；是否赠送。
        /// </summary>
        private String _Donate_Flag;

        /// <summary>
        /// 列NCYT.OrderChangeItem.Is_BackProcess的当前值；是否退菜处理。
        /// </summary>
        private String _Is_BackProcess;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // RID reads as 0 until assigned. Nothing here generates or checks it.
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// 父表NCYT.OrderChange的关联列。
        /// </summary>
        public Int32 MasterID
        {
            // MasterID is a plain number that this class never checks against a parent RID. Clones
            // keep it unchanged.
            get { return this._MasterID; }
            set { this._MasterID = value; }
        }

        /// <summary>
        /// 点菜单号。
        /// </summary>
        public String Order_No
        {
            // The order number is stored per item as well as on the header. This class does not
            // compare the two, so they can differ.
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
        /// 变更描述（点菜、加菜-（增加）、退菜-（退菜））。
        /// </summary>
        public String Change_Desc
        {
            // The change description is kept as text, with no check against the listed kinds. The
            // sign or direction of a change is not derived from it, and Quantity is not altered
            // when this text changes.
            get
            {
                if (this._Change_Desc == null)
                {
                    return string.Empty;
                }
                return this._Change_Desc; 
            }
            set { this._Change_Desc = value; }
        }

        /// <summary>
        /// 商品类型（MENC-菜，TUAN-团购）。
        /// </summary>
        public String Item_Type
        {
            // Item_Type and Item_Category are independent strings. No combination is rejected, and
            // values are stored with their case unchanged.
            get
            {
                if (this._Item_Type == null)
                {
                    return string.Empty;
                }
                return this._Item_Type; 
            }
            set { this._Item_Type = value; }
        }

        /// <summary>
        /// 菜品类型（DISH-菜，COOKING-做法）。
        /// </summary>
        public String Item_Category
        {
            get
            {
                if (this._Item_Category == null)
                {
                    return string.Empty;
                }
                return this._Item_Category; 
            }
            set { this._Item_Category = value; }
        }

        /// <summary>
        /// 商品编码。
        /// </summary>
        public String Item_Code
        {
            get
            {
                if (this._Item_Code == null)
                {
                    return string.Empty;
                }
                return this._Item_Code; 
            }
            set { this._Item_Code = value; }
        }

        /// <summary>
        /// 商品名称。
        /// </summary>
        public String Item_Name
        {
            get
            {
                if (this._Item_Name == null)
                {
                    return string.Empty;
                }
                return this._Item_Name; 
            }
            set { this._Item_Name = value; }
        }

        /// <summary>
        /// 单位。
        /// </summary>
        public String Unit
        {
            get
            {
                if (this._Unit == null)
                {
                    return string.Empty;
                }
                return this._Unit; 
            }
            set { this._Unit = value; }
        }

        /// <summary>
        /// 价格。
        /// </summary>
        public Decimal Price
        {
            // Price, Quantity and Amount are independent fields. Setting Price = 18.50 and
            // Quantity = 2 leaves Amount at 0 until a caller assigns 37.00, because no getter
            // recomputes it.
            get { return this._Price; }
            set { this._Price = value; }
        }

        /// <summary>
        /// 数量。
        /// </summary>
        public Decimal Quantity
        {
            // Decimal allows fractional quantities such as 0.5. Negative values are accepted as
            // well, since the setter performs no range check.
            get { return this._Quantity; }
            set { this._Quantity = value; }
        }

        /// <summary>
        /// 金额。
        /// </summary>
        public Decimal Amount
        {
            // Amount is returned as last assigned and is never rounded or checked against Price
            // times Quantity here.
            get { return this._Amount; }
            set { this._Amount = value; }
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
        /// 执行人-服务员代码。
        /// </summary>
        public String Waiter_Code
        {
            // The waiter code and name are separate strings. They are not kept consistent, and
            // either may be empty while the other is set.
            get
            {
                if (this._Waiter_Code == null)
                {
                    return string.Empty;
                }
                return this._Waiter_Code; 
            }
            set { this._Waiter_Code = value; }
        }

        /// <summary>
        /// 执行人（服务员）。
        /// </summary>
        public String Waiter_Name
        {
            get
            {
                if (this._Waiter_Name == null)
                {
                    return string.Empty;
                }
                return this._Waiter_Name; 
            }
            set { this._Waiter_Name = value; }
        }

        /// <summary>
        /// 菜品做法。
        /// </summary>
        public String Zuofa
        {
            // The cooking-method note is stored as free text, so any text is accepted and an unset
            // note reads as string.Empty.
            get
            {
                if (this._Zuofa == null)
                {
                    return string.Empty;
                }
                return this._Zuofa; 
            }
            set { this._Zuofa = value; }
        }

        /// <summary>
        /// 是否赠送。
        /// </summary>
        public String Donate_Flag
        {
            // The flag is held as a string, not a bool. Unset reads as string.Empty, and this
            // class assigns no meaning to any particular value.
            get
            {
                if (this._Donate_Flag == null)
                {
                    return string.Empty;
                }
                return this._Donate_Flag; 
            }
            set { this._Donate_Flag = value; }
        }

        /// <summary>
        /// 是否退菜处理。
        /// </summary>
        public String Is_BackProcess
        {
            // Like Donate_Flag, this is free text with no interpretation here. Callers must agree
            // on the exact strings they compare against.
            get
            {
                if (this._Is_BackProcess == null)
                {
                    return string.Empty;
                }
                return this._Is_BackProcess; 
            }
            set { this._Is_BackProcess = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public OrderChangeItemInfo Clone()
        {
            // The initializer reads each getter, so a null string field becomes string.Empty in
            // the copy. The other members are value types and strings are immutable, so the clone
            // can be edited without affecting the source.
            return new OrderChangeItemInfo
            {
                RID = this.RID,
                MasterID = this.MasterID,
                Order_No = this.Order_No,
                Change_Desc = this.Change_Desc,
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
            };
        }
    }
}
