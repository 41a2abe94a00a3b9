/*
 * Holds one sell-out item row: the shop, the product's type, code, name, unit and price, and who
 * recorded it and when. Each column is a private field behind a property. String getters return
 * string.Empty in place of null, Decimal reads 0 and DateTime reads DateTime.MinValue until
 * assigned. Setters store values without checks. Clone makes an independent copy by reading every
 * getter.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// UJDing.SellOutItem的一行记录对象。
    /// </summary>
    [Serializable]
    public class SellOutItemInfo
    {
        /// <summary>
        /// UJDing.SellOutItem.RID的当前值；
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// UJDing.SellOutItem.Shop_Code的当前值；
        /// </summary>
        private String _Shop_Code;

        /// <summary>
        /// UJDing.SellOutItem.Item_Type的当前值；
        /// </summary>
        private String _Item_Type;

        /// <summary>
        /// UJDing.SellOutItem.Item_Category的当前值；
        /// </summary>
        private String _Item_Category;

        /// <summary>
        /// UJDing.SellOutItem.Item_Code的当前值；
        /// </summary>
        private String _Item_Code;

        /// <summary>
        /// UJDing.SellOutItem.Item_Name的当前值；
        /// </summary>
        private String _Item_Name;

        /// <summary>
        /// UJDing.SellOutItem.Unit的当前值；
        /// </summary>
        private String _Unit;

        /// <summary>
        /// UJDing.SellOutItem.Price的当前值；
        /// </summary>
        private Decimal _Price;

        /// <summary>
        /// UJDing.SellOutItem.Operate_Date的当前值；
        /// </summary>
        private DateTime _Operate_Date;

        /// <summary>
        /// UJDing.SellOutItem.Operator_Code的当前值；
        /// </summary>
        private String _Operator_Code;

        /// <summary>
        /// UJDing.SellOutItem.Operator_Name的当前值；
        /// </summary>
        private String _Operator_Name;

        /// <summary>
        /// RID reads as 0 until assigned and is not validated.
        /// </summary>
        public Int32 RID
        {
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// Returns string.Empty rather than null when the shop code was never set or was set to
        /// null. Callers can therefore call string methods on the result without a null check.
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
        /// The type and category are free strings with no check against any fixed set. Their case
        /// is preserved.
        /// </summary>
        public String Item_Type
        {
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
        /// The product code is compared by callers as exact text; it is not trimmed or upper-cased
        /// here.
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
        /// Decimal keeps exact fractional prices such as 9.90. Zero or negative values are
        /// accepted.
        /// </summary>
        public Decimal Price
        {
            get { return this._Price; }
            set { this._Price = value; }
        }

        /// <summary>
        /// Operate_Date reads as DateTime.MinValue until a caller sets it. It is not stamped
        /// automatically.
        /// </summary>
        public DateTime Operate_Date
        {
            get { return this._Operate_Date; }
            set { this._Operate_Date = value; }
        }

        /// <summary>
        /// The operator code and name are stored independently and not cross-checked.
        /// </summary>
        public String Operator_Code
        {
            get
            {
                if (this._Operator_Code == null)
                {
                    return string.Empty;
                }
                return this._Operator_Code; 
            }
            set { this._Operator_Code = value; }
        }

        public String Operator_Name
        {
            get
            {
                if (this._Operator_Name == null)
                {
                    return string.Empty;
                }
                return this._Operator_Name; 
            }
            set { this._Operator_Name = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public SellOutItemInfo Clone()
        {
            // Getters feed the initializer, so null strings arrive in the copy as string.Empty.
            // All members are immutable strings or value types, so the two objects share nothing
            // mutable.
            return new SellOutItemInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Price = this.Price,
                Operate_Date = this.Operate_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
            };
        }
    }
}
