/*
 * Holds one recipient line of an SMS send bill: a MasterID link, card and member identity, name,
 * mobile number, a send status string and a send date. String properties read null fields as
 * string.Empty.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.SMS
{
    /// <summary>
    /// 短信发送单明细（接收人）
    /// </summary>
    [Serializable]
    public class SMSSendItemInfo
    {
        private int _RID;
        /// <summary>
        /// An int defaulting to 0; nothing here sets it from a parent SMSSendInfo.
        /// </summary>
        private int _MasterID;
        private string _CardNo;
        private string _MemberID;
        private string _Name;
        private string _MobileNo;
        /// <summary>
        /// A free string that reads as "" before any status is stored; no allowed value is
        /// enforced.
        /// </summary>
        private string _Send_Status;
        /// <summary>
        /// Reads as DateTime.MinValue until a send date is assigned.
        /// </summary>
        private DateTime _Send_Date;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public int MasterID
        {
            get { return _MasterID; }
            set { _MasterID = value; }
        }
        public string CardNo
        {
            get { return (_CardNo == null) ? string.Empty : _CardNo; }
            set { _CardNo = value; }
        }
        public string MemberID
        {
            get { return (_MemberID == null) ? string.Empty : _MemberID; }
            set { _MemberID = value; }
        }
        public string Name
        {
            get { return (_Name == null) ? string.Empty : _Name; }
            set { _Name = value; }
        }
        public string MobileNo
        {
            get { return (_MobileNo == null) ? string.Empty : _MobileNo; }
            set { _MobileNo = value; }
        }
        public string Send_Status
        {
            get { return (_Send_Status == null) ? string.Empty : _Send_Status; }
            set { _Send_Status = value; }
        }
        public DateTime Send_Date
        {
            get { return _Send_Date; }
            set { _Send_Date = value; }
        }
    }
}
