/*
 * Carries one announcement record: creator and publisher details, a hit counter and several string
 * flags. Each property wraps a backing field, and the string getters return string.Empty when the
 * field is null. Clone copies every property through those getters into a new instance. Nothing
 * here publishes, counts views or changes status; the object only stores the values that callers
 * assign.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.CorporateAffairs
{
    /// <summary>
    /// 通知公告(总部公告)
    /// </summary>
    [Serializable]
    public class AnnouncementInfo
    {
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Title;

        public string Title
        {
            get { if (this._Title == null)return string.Empty; return _Title; }
            set { _Title = value; }
        }
        /// <summary>
        /// No length limit is applied. Clone passes the same immutable string instance to the copy.
        /// </summary>
        private string _Content;

        public string Content
        {
            get { if (this._Content == null)return string.Empty; return _Content; }
            set { _Content = value; }
        }
        /// <summary>
        /// Create_Date and Release_Date are independent, and nothing enforces that release comes
        /// after creation. A record that was never released reads DateTime.MinValue for
        /// Release_Date.
        /// </summary>
        private DateTime _Create_Date;

        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }
        private string _Create_Operator_Code;

        public string Create_Operator_Code
        {
            get { if (this._Create_Operator_Code == null)return string.Empty; return _Create_Operator_Code; }
            set { _Create_Operator_Code = value; }
        }
        private string _Create_Operator_Name;

        public string Create_Operator_Name
        {
            get { if (this._Create_Operator_Name == null)return string.Empty; return _Create_Operator_Name; }
            set { _Create_Operator_Name = value; }
        }
        private DateTime _Release_Date;

        public DateTime Release_Date
        {
            get { return _Release_Date; }
            set { _Release_Date = value; }
        }
        private string _Release_Operator_Code;

        public string Release_Operator_Code
        {
            get { if (this._Release_Operator_Code == null)return string.Empty; return _Release_Operator_Code; }
            set { _Release_Operator_Code = value; }
        }
        private string _Release_Operator_Name;

        public string Release_Operator_Name
        {
            get { if (this._Release_Operator_Name == null)return string.Empty; return _Release_Operator_Name; }
            set { _Release_Operator_Name = value; }
        }
        private string _Release_Shop_Code;

        public string Release_Shop_Code
        {
            get { if (this._Release_Shop_Code == null)return string.Empty; return _Release_Shop_Code; }
            set { _Release_Shop_Code = value; }
        }
        private string _Release_Shop_Name;

        public string Release_Shop_Name
        {
            get { if (this._Release_Shop_Name == null)return string.Empty; return _Release_Shop_Name; }
            set { _Release_Shop_Name = value; }
        }
        /// <summary>
        /// A plain int with no increment helper. A caller that reads 5 and writes 6 replaces the
        /// stored value outright.
        /// </summary>
        private int _Hits;

        public int Hits
        {
            get { return _Hits; }
            set { _Hits = value; }
        }
        /// <summary>
        /// Is_Highlight, Is_SetTop, Status and Row_State are strings, not bools or enums, so any
        /// text is accepted. An unset flag reads as empty.
        /// </summary>
        private string _Is_Highlight;

        public string Is_Highlight
        {
            get { if (this._Is_Highlight == null)return string.Empty; return _Is_Highlight; }
            set { _Is_Highlight = value; }
        }
        private string _Is_SetTop;

        public string Is_SetTop
        {
            get { if (this._Is_SetTop == null)return string.Empty; return _Is_SetTop; }
            set { _Is_SetTop = value; }
        }
        private string _Status;

        public string Status
        {
            get { if (this._Status == null)return string.Empty; return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// Holds a single string. Each assignment replaces the previous text rather than appending
        /// to it.
        /// </summary>
        private string _Last_Edit_Log;

        public string Last_Edit_Log
        {
            get { if (this._Last_Edit_Log == null)return string.Empty; return _Last_Edit_Log; }
            set { _Last_Edit_Log = value; }
        }
        private string _Row_State;

        public string Row_State
        {
            get { if (this._Row_State == null)return string.Empty; return _Row_State; }
            set { _Row_State = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public AnnouncementInfo Clone()
        {
            // Copies all seventeen properties through their getters, so null strings arrive in the
            // copy as "". Hits and both dates are copied by value, so later changes to the copy's
            // counter do not reach the original.
            return new AnnouncementInfo
            {
                RID = this.RID,
                Title = this.Title,
                Content = this.Content,
                Create_Date = this.Create_Date,
                Create_Operator_Code = this.Create_Operator_Code,
                Create_Operator_Name = this.Create_Operator_Name,
                Release_Date = this.Release_Date,
                Release_Operator_Code = this.Release_Operator_Code,
                Release_Operator_Name = this.Release_Operator_Name,
                Release_Shop_Code = this.Release_Shop_Code,
                Release_Shop_Name = this.Release_Shop_Name,
                Hits = this.Hits,
                Is_Highlight = this.Is_Highlight,
                Is_SetTop = this.Is_SetTop,
                Status = this.Status,
                Last_Edit_Log = this.Last_Edit_Log,
                Row_State = this.Row_State
            };
        }
        #endregion

    }
}
