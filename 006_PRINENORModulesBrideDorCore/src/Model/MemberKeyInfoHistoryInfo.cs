/*
 * Records one change to a member's information: the value before and after, the kind of
 * information changed, when it happened, and the operator, shop and remark involved. It is a
 * serializable data holder with no logic beyond null-safe string reads and a field-by-field Clone.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    [Serializable]
    public class MemberKeyInfoHistoryInfo
    {
        /// <summary>
        /// RID defaults to 0 and is not assigned by this class.
        /// </summary>
        private int _RID;
        private string _MemberID;
        /// <summary>
        /// Old_Value and New_Value are kept as plain strings whatever kind of information changed,
        /// so any non-text value has to be turned into text by the caller before it is stored here.
        /// </summary>
        private string _Old_Value;
        private string _New_Value;
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Shop_Code;
        private string _Shop_Name;
        /// <summary>
        /// Info_Type is a free string; the class does not check it against any list of kinds, and
        /// nothing links it to how Old_Value and New_Value are formatted.
        /// </summary>
        private string _Info_Type;
        private string _Remark;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        public string MemberID
        {
            get
            {
                if (_MemberID == null)
                {
                    return String.Empty;
                }
                return _MemberID;
            }
            set { _MemberID = value; }
        }

        public string Old_Value
        {
            // A null Old_Value reads as String.Empty, so a change from null and a change from an
            // empty string look the same to anyone reading the record.
            get
            {
                if (_Old_Value == null)
                {
                    return String.Empty;
                }
                return _Old_Value;
            }
            set { _Old_Value = value; }
        }

        public string New_Value
        {
            get
            {
                if (_New_Value == null)
                {
                    return String.Empty;
                }
                return _New_Value;
            }
            set { _New_Value = value; }
        }

        public DateTime Operate_Date
        {
            // Returns DateTime.MinValue when the date was never set.
            get { return _Operate_Date; }
            set { _Operate_Date = value; }
        }

        public string Operator_Code
        {
            get
            {
                if (_Operator_Code == null)
                {
                    return String.Empty;
                }
                return _Operator_Code;
            }
            set { _Operator_Code = value; }
        }

        public string Operator_Name
        {
            get
            {
                if (_Operator_Name == null)
                {
                    return String.Empty;
                }
                return _Operator_Name;
            }
            set { _Operator_Name = value; }
        }

        public string Shop_Code
        {
            get
            {
                if (_Shop_Code == null)
                {
                    return String.Empty;
                }
                return _Shop_Code;
            }
            set { _Shop_Code = value; }
        }

        public string Shop_Name
        {
            get
            {
                if (_Shop_Name == null)
                {
                    return String.Empty;
                }
                return _Shop_Name;
            }
            set { _Shop_Name = value; }
        }

        public string Info_Type
        {
            get
            {
                if (_Info_Type == null)
                {
                    return String.Empty;
                }
                return _Info_Type;
            }
            set { _Info_Type = value; }
        }

        public string Remark
        {
            get
            {
                if (_Remark == null)
                {
                    return String.Empty;
                }
                return _Remark;
            }
            set { _Remark = value; }
        }

        /// <summary>
        /// Clone reads every property, so null strings come back as String.Empty in the copy; all
        /// fields are values or immutable strings, leaving the copy fully independent of the
        /// source.
        /// </summary>
        public MemberKeyInfoHistoryInfo Clone()
        {
            return new MemberKeyInfoHistoryInfo
                       {
                           RID = RID,
                           MemberID = MemberID,
                           Old_Value = Old_Value,
                           New_Value = New_Value,
                           Operate_Date = Operate_Date,
                           Operator_Code = Operator_Code,
                           Operator_Name = Operator_Name,
                           Shop_Code = Shop_Code,
                           Shop_Name = Shop_Name,
                           Info_Type = Info_Type,
                           Remark = Remark
                       };
        }
    }
}
