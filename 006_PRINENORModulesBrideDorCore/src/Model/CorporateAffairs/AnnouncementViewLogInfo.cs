/*
 * Records a single view of an announcement: the announcement id, the time of viewing, and the
 * viewing operator and shop. Strings never read as null because their getters substitute
 * string.Empty. Clone copies all seven properties into a new instance through those getters.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.CorporateAffairs
{
    /// <summary>
    /// 通知公告(总部公告)查看日志
    /// </summary>
    [Serializable]
    public class AnnouncementViewLogInfo
    {
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        /// <summary>
        /// A bare int. Nothing here checks that an announcement with this id exists, and 0 is the
        /// unset value.
        /// </summary>
        private int _Announcement_ID;

        public int Announcement_ID
        {
            get { return _Announcement_ID; }
            set { _Announcement_ID = value; }
        }
        /// <summary>
        /// Reads as DateTime.MinValue until assigned; the viewing time is not filled in
        /// automatically.
        /// </summary>
        private DateTime _View_Date;

        public DateTime View_Date
        {
            get { return _View_Date; }
            set { _View_Date = value; }
        }
        private string _Operator_Code;

        public string Operator_Code
        {
            get { if (this._Operator_Code == null)return string.Empty; return _Operator_Code; }
            set { _Operator_Code = value; }
        }
        private string _Operator_Name;

        public string Operator_Name
        {
            get { if (this._Operator_Name == null)return string.Empty; return _Operator_Name; }
            set { _Operator_Name = value; }
        }
        private string _Operator_Shop_Code;

        public string Operator_Shop_Code
        {
            get { if (this._Operator_Shop_Code == null)return string.Empty; return _Operator_Shop_Code; }
            set { _Operator_Shop_Code = value; }
        }
        private string _Operator_Shop_Name;

        public string Operator_Shop_Name
        {
            get { if (this._Operator_Shop_Name == null)return string.Empty; return _Operator_Shop_Name; }
            set { _Operator_Shop_Name = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// Null strings in this object come back as "" in the copy; the id and the date are copied
        /// by value.
        /// </summary>
        public AnnouncementViewLogInfo Clone()
        {
            return new AnnouncementViewLogInfo
            {
                RID = this.RID,
                Announcement_ID = this.Announcement_ID,
                View_Date = this.View_Date,
                Operator_Code = this.Operator_Code,
                Operator_Name = this.Operator_Name,
                Operator_Shop_Code = this.Operator_Shop_Code,
                Operator_Shop_Name = this.Operator_Shop_Name
            };
        }
        #endregion

    }
}
