/*
 * Holds one SMS send bill: shop, reason, planned send date, message text, operator data and a list
 * of SMSSendItemInfo recipients. String properties read null fields as string.Empty. The recipient
 * list and Send_Count are stored independently, so a caller that changes one has to update the
 * other.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.SMS
{
    /// <summary>
    /// 短信发送单
    /// </summary>
    [Serializable]
    public class SMSSendInfo
    {
        private int _RID;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _Send_Reason;
        /// <summary>
        /// Not tied to SendItems: a bill with three recipients still reads 0 here until a caller
        /// sets it to 3.
        /// </summary>
        private int _Send_Count;
        /// <summary>
        /// Reads as DateTime.MinValue when never assigned, as Operate_Date does too.
        /// </summary>
        private DateTime _Planning_Send_Date;
        private string _SMS_Content;
        private string _Operator_Code;
        private string _Operator_Name;
        private DateTime _Operate_Date;
        /// <summary>
        /// Starts as an empty list, so recipients can be added to a new bill without a null check.
        /// </summary>
        private List<SMSSendItemInfo> _SendItems = new List<SMSSendItemInfo>();

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }
        public string Send_Reason
        {
            get { return (_Send_Reason == null) ? string.Empty : _Send_Reason; }
            set { _Send_Reason = value; }
        }
        public int Send_Count
        {
            get { return _Send_Count; }
            set { _Send_Count = value; }
        }
        public DateTime Planning_Send_Date
        {
            get { return _Planning_Send_Date; }
            set { _Planning_Send_Date = value; }
        }
        public string SMS_Content
        {
            get { return (_SMS_Content == null) ? string.Empty : _SMS_Content; }
            set { _SMS_Content = value; }
        }
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value; }
        }
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value; }
        }
        public DateTime Operate_Date
        {
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
        }
        public List<SMSSendItemInfo> SendItems
        {
            get { return _SendItems; }
            // Keeps the caller's list reference, so the bill and the caller share one list after
            // assignment.
            set { _SendItems = value; }
        }
    }
}
