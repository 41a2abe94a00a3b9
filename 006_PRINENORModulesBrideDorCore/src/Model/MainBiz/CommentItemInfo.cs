/*
 * Holds one item-level comment row: the product being rated, its unit and price, and the text
 * ratings given to it, plus MasterID pointing at a parent comment. Each column is a private field
 * behind a property. String reads return string.Empty when nothing or null was set, and Int32 and
 * Decimal reads return 0 when unset. CommentInfo.Clone calls this type's Clone for every entry in
 * its list, so this Clone decides what a copied item contains.
 */
using System;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.CommentItem的一行记录对象。
    /// </summary>
    [Serializable]
    public class CommentItemInfo
    {
        /// <summary>
        /// 列NCYT.CommentItem.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.CommentItem.MasterID的当前值；父表NCYT.Comment的关联列。
        /// </summary>
        private Int32 _MasterID;

        /// <summary>
        /// 列NCYT.CommentItem.Item_Type的当前值；商品类型（MENC-菜，TUAN-团购，YOUHUI-优惠）。
        /// </summary>
        private String _Item_Type;

        /// <summary>
        /// 列NCYT.CommentItem.Item_Category的当前值；菜品类型（DISH-菜，COOKING-做法）。
        /// </summary>
        private String _Item_Category;

        /// <summary>
        /// 列NCYT.CommentItem.Item_Code的当前值；商品编码。
        /// </summary>
        private String _Item_Code;

        /// <summary>
        /// 列NCYT.CommentItem.Item_Name的当前值；商品名称。
        /// </summary>
        private String _Item_Name;

        /// <summary>
        /// 列NCYT.CommentItem.Unit的当前值；单位。
        /// </summary>
        private String _Unit;

        /// <summary>
        /// 列NCYT.CommentItem.Price的当前值；价格。
        /// </summary>
        private Decimal _Price;

        /// <summary>
        /// 列NCYT.CommentItem.Comment_Quality的当前值；菜品质量。
        /// </summary>
        private String _Comment_Quality;

        /// <summary>
        /// 列NCYT.CommentItem.Comment_Price的当前值；价格贵贱。
        /// </summary>
        private String _Comment_Price;

        /// <summary>
        /// 列NCYT.CommentItem.Comment_Fenliang的当前值；菜品分量。
        /// </summary>
        private String _Comment_Fenliang;

        /// <summary>
        /// 列NCYT.CommentItem.Comment_Content的当前值；点评内容。
        /// </summary>
        private String _Comment_Content;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // RID reads as 0 until assigned. It is not related to MasterID in any way this class
            // enforces.
            get { return this._RID; }
            set { this._RID = value; }
        }

        /// <summary>
        /// 父表NCYT.Comment的关联列。
        /// </summary>
        public Int32 MasterID
        {
            // MasterID is a plain number. Nothing here checks that a parent with that RID exists,
            // and an unassigned value reads as 0.
            get { return this._MasterID; }
            set { this._MasterID = value; }
        }

        /// <summary>
        /// 商品类型（MENC-菜，TUAN-团购，YOUHUI-优惠）。
        /// </summary>
        public String Item_Type
        {
            // Any string is accepted. Codes outside the listed set are stored unchanged, and no
            // case normalization is done, so "menc" and "MENC" stay different values.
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
            // Item_Code and Item_Name are set separately. Nothing keeps them consistent with each
            // other, and either can be empty while the other is filled.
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
            // Decimal keeps fractional values such as 12.50 exactly, without binary rounding.
            // Negative values are not rejected.
            get { return this._Price; }
            set { this._Price = value; }
        }

        /// <summary>
        /// 菜品质量。
        /// </summary>
        public String Comment_Quality
        {
            // The quality, price and portion ratings are separate free-text values with no fixed
            // scale. An unrated aspect reads as string.Empty, not null.
            get
            {
                if (this._Comment_Quality == null)
                {
                    return string.Empty;
                }
                return this._Comment_Quality; 
            }
            set { this._Comment_Quality = value; }
        }

        /// <summary>
        /// 价格贵贱。
        /// </summary>
        public String Comment_Price
        {
            get
            {
                if (this._Comment_Price == null)
                {
                    return string.Empty;
                }
                return this._Comment_Price; 
            }
            set { this._Comment_Price = value; }
        }

        /// <summary>
        /// 菜品分量。
        /// </summary>
        public String Comment_Fenliang
        {
            get
            {
                if (this._Comment_Fenliang == null)
                {
                    return string.Empty;
                }
                return this._Comment_Fenliang; 
            }
            set { this._Comment_Fenliang = value; }
        }

        /// <summary>
        /// 点评内容。
        /// </summary>
        public String Comment_Content
        {
            get
            {
                if (this._Comment_Content == null)
                {
                    return string.Empty;
                }
                return this._Comment_Content; 
            }
            set { this._Comment_Content = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public CommentItemInfo Clone()
        {
            // Every member is copied through its getter, so a null string becomes string.Empty in
            // the copy. MasterID is copied too, so a cloned item still names the same parent until
            // a caller changes it.
            return new CommentItemInfo
            {
                RID = this.RID,
                MasterID = this.MasterID,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Price = this.Price,
                Comment_Quality = this.Comment_Quality,
                Comment_Price = this.Comment_Price,
                Comment_Fenliang = this.Comment_Fenliang,
                Comment_Content = this.Comment_Content,
            };
        }
    }
}
