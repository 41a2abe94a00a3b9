/*
 * Represents one comment row together with the list of its item rows, so a whole review can be
 * passed around and duplicated as one object. Scalar columns use private fields behind properties;
 * string getters substitute string.Empty for null, and value-typed members return their defaults
 * when unset. CommentItems is created on first read, so reading it never returns null, even for a
 * comment loaded without items. Clone copies the scalars through their getters and builds a fresh
 * list of cloned items. The copy's items can then be edited without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRINENOR.Modules.BrideDor.Core.Model.MainBiz
{
    /// <summary>
    /// 数据表NCYT.Comment的一行记录对象。
    /// </summary>
    [Serializable]
    public class CommentInfo
    {
        /// <summary>
        /// 列NCYT.Comment.RID的当前值；记录主键。
        /// </summary>
        private Int32 _RID;

        /// <summary>
        /// 列NCYT.Comment.Shop_Code的当前值；店面代码（店组织BD）。
        /// </summary>
        private String _Shop_Code;

        /// <summary>
        /// 列NCYT.Comment.Order_No的当前值；点菜单号。
        /// </summary>
        private String _Order_No;

        /// <summary>
        /// 列NCYT.Comment.Order_SequenceNo的当前值；点菜次序号。
        /// </summary>
        private String _Order_SequenceNo;

        /// <summary>
        /// 列NCYT.Comment.Table_No的当前值；台号。
        /// </summary>
        private String _Table_No;

        /// <summary>
        /// 列NCYT.Comment.Post_Date的当前值；发表时间。
        /// </summary>
        private DateTime _Post_Date;

        /// <summary>
        /// 列NCYT.Comment.Customer_Name的当前值；客户姓名。
        /// </summary>
        private String _Customer_Name;

        /// <summary>
        /// 列NCYT.Comment.MobileNo的当前值；手机号。
        /// </summary>
        private String _MobileNo;

        /// <summary>
        /// 列NCYT.Comment.Comment_Score的当前值；总体星级评分。
        /// </summary>
        private Int32 _Comment_Score;

        /// <summary>
        /// 列NCYT.Comment.Comment_Service的当前值；服务。
        /// </summary>
        private String _Comment_Service;

        /// <summary>
        /// 列NCYT.Comment.Comment_Waittime的当前值；等候时间。
        /// </summary>
        private String _Comment_Waittime;

        /// <summary>
        /// 列NCYT.Comment.Comment_Content的当前值；点评内容。
        /// </summary>
        private String _Comment_Content;

        /// <summary>
        /// 列NCYT.Comment.Comment_IP的当前值；发表点评IP地址（前台Or后台）。
        /// </summary>
        private String _Comment_IP;

        /// <summary>
        /// 关联的点评项集合。
        /// </summary>
        private List<CommentItemInfo> _CommentItems;

        /// <summary>
        /// 记录主键。
        /// </summary>
        public Int32 RID
        {
            // Item rows refer back to a comment only through their own MasterID. Changing RID here
            // does not update the MasterID of items already in CommentItems.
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
                if (this._Shop_Code == null)
                {
                    return string.Empty;
                }
                return this._Shop_Code; 
            }
            set { this._Shop_Code = value; }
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
        /// 发表时间。
        /// </summary>
        public DateTime Post_Date
        {
            // Post_Date reads as DateTime.MinValue until assigned. Nothing sets it automatically
            // when the object is created.
            get { return this._Post_Date; }
            set { this._Post_Date = value; }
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
                if (this._MobileNo == null)
                {
                    return string.Empty;
                }
                return this._MobileNo; 
            }
            set { this._MobileNo = value; }
        }

        /// <summary>
        /// 总体星级评分。
        /// </summary>
        public Int32 Comment_Score
        {
            // No range is enforced on the score: 0, -1 or 99 are stored and returned as given.
            get { return this._Comment_Score; }
            set { this._Comment_Score = value; }
        }

        /// <summary>
        /// 服务。
        /// </summary>
        public String Comment_Service
        {
            // The service and waiting-time ratings are free text, not numbers. Comparing or
            // averaging them is left to callers, and an unset rating reads as string.Empty.
            get
            {
                if (this._Comment_Service == null)
                {
                    return string.Empty;
                }
                return this._Comment_Service; 
            }
            set { this._Comment_Service = value; }
        }

        /// <summary>
        /// 等候时间。
        /// </summary>
        public String Comment_Waittime
        {
            get
            {
                if (this._Comment_Waittime == null)
                {
                    return string.Empty;
                }
                return this._Comment_Waittime; 
            }
            set { this._Comment_Waittime = value; }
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
        /// 发表点评IP地址（前台Or后台）。
        /// </summary>
        public String Comment_IP
        {
            // The value is stored as plain text, with no parsing or address-format validation.
            get
            {
                if (this._Comment_IP == null)
                {
                    return string.Empty;
                }
                return this._Comment_IP; 
            }
            set { this._Comment_IP = value; }
        }

        /// <summary>
        /// 关联的点评项集合。
        /// </summary>
        public List<CommentItemInfo> CommentItems
        {
            get
            {
                // The first read on an instance without items allocates and stores a new list.
                // Every later read hands back that same instance, so Add or Remove calls on the
                // returned list change this object's items directly.
                if (this._CommentItems == null)
                {
                    this._CommentItems = new List<CommentItemInfo>();
                }
                return this._CommentItems;
            }
            // Assigning null is allowed; the next read replaces it with a new empty list.
            // Assigning an existing list stores that reference, so the caller and this object then
            // share one list.
            set { this._CommentItems = value; }
        }

        /// <summary>
        /// 执行与本对象的克隆，并返回克隆出的新对象。
        /// </summary>
        public CommentInfo Clone()
        {
            CommentInfo objResult = new CommentInfo();
            objResult.RID = this.RID;
            objResult.Shop_Code = this.Shop_Code;
            objResult.Order_No = this.Order_No;
            objResult.Order_SequenceNo = this.Order_SequenceNo;
            objResult.Table_No = this.Table_No;
            objResult.Post_Date = this.Post_Date;
            objResult.Customer_Name = this.Customer_Name;
            objResult.MobileNo = this.MobileNo;
            objResult.Comment_Score = this.Comment_Score;
            objResult.Comment_Service = this.Comment_Service;
            objResult.Comment_Waittime = this.Comment_Waittime;
            objResult.Comment_Content = this.Comment_Content;
            objResult.Comment_IP = this.Comment_IP;
            // A new list is built rather than reusing the source's reference, so adding or
            // removing items on the clone leaves the source's list unchanged.
            List<CommentItemInfo> objCommentItems = new List<CommentItemInfo>();
            // Reading this.CommentItems here goes through the lazy getter. Cloning an instance
            // whose list was never touched therefore gives the source an empty list as a side
            // effect, and the clone gets zero items. Every entry must be non-null, because Clone
            // is called on each one.
            foreach (CommentItemInfo item in this.CommentItems)
            {
                // Items are cloned in list order, so the copy keeps the same sequence. Each cloned
                // item keeps its MasterID as it was; it is not reset to objResult.RID.
                objCommentItems.Add(item.Clone());
            }
            objResult.CommentItems = objCommentItems;
            return objResult;
        }
    }
}
