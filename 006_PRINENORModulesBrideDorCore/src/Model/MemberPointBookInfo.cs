/*
 * Represents one entry in a member's points ledger: the points moved by this operation, the totals
 * before and after, and the operator, shop and remark recorded with it. It is a serializable data
 * holder whose Clone returns a separate copy of every field.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    [Serializable]
    public class MemberPointBookInfo
    {
        /// <summary>
        /// RID defaults to 0 and is not generated here.
        /// </summary>
        private int _RID;
        private string _MemberID;
        /// <summary>
        /// Point quantities are whole numbers held as int, unlike the decimal amounts of
        /// MemberAccountBookInfo; nothing here checks that After_Quantity equals Pre_Quantity plus
        /// This_Quantity, so values such as 30, 5 and 40 are kept as given.
        /// </summary>
        private int _This_Quantity;
        private int _Pre_Quantity;
        private int _After_Quantity;
        /// <summary>
        /// Operate_Date stays DateTime.MinValue unless a caller sets it.
        /// </summary>
        private DateTime _Operate_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Shop_Code;
        private string _Shop_Name;
        private string _Remark;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        public string MemberID
        {
            // A null MemberID reads back as String.Empty, as every string property here does, so
            // readers never see null but also cannot tell an unset member from an empty one.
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

        /// <summary>
        /// This_Quantity accepts any int, including zero and negative values; the sign is not
        /// checked.
        /// </summary>
        public int This_Quantity
        {
            get { return _This_Quantity; }
            set { _This_Quantity = value; }
        }

        public int Pre_Quantity
        {
            get { return _Pre_Quantity; }
            set { _Pre_Quantity = value; }
        }

        public int After_Quantity
        {
            get { return _After_Quantity; }
            set { _After_Quantity = value; }
        }

        public DateTime Operate_Date
        {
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
        /// The copy is built from the getters, turning null strings into String.Empty; as every
        /// field is an int, DateTime or string, later changes to one instance do not reach the
        /// other.
        /// </summary>
        public MemberPointBookInfo Clone()
        {
            return new MemberPointBookInfo
                       {
                           RID = RID,
                           MemberID = MemberID,
                           This_Quantity = This_Quantity,
                           Pre_Quantity = Pre_Quantity,
                           After_Quantity = After_Quantity,
                           Operate_Date = Operate_Date,
                           Operator_Code = Operator_Code,
                           Operator_Name = Operator_Name,
                           Shop_Code = Shop_Code,
                           Shop_Name = Shop_Name,
                           Remark = Remark
                       };
        }
    }
}
