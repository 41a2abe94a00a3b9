/*
 * Represents one entry in a member's money ledger: the amount of this operation, the balance
 * before and after it, and the operator, shop and remark recorded with it. It is a serializable
 * data holder whose only method, Clone, returns an independent copy of every field.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    [Serializable]
    public class MemberAccountBookInfo
    {
        /// <summary>
        /// RID starts at 0 and is neither generated nor checked here; any identity value comes from
        /// whoever fills the object.
        /// </summary>
        private int _RID;
        private string _MemberID;
        /// <summary>
        /// The three amounts are stored exactly as given: the class does not compute After_Amount
        /// or check that it equals Pre_Amount plus This_Amount, so a record with 100, 20 and 50 is
        /// kept unchanged, and a negative This_Amount is accepted.
        /// </summary>
        private decimal _This_Amount;
        private decimal _Pre_Amount;
        private decimal _After_Amount;
        /// <summary>
        /// Operate_Date stays DateTime.MinValue when it is never assigned.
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
            // A null or unset MemberID reads back as String.Empty, the same rule every string
            // property in this class follows, so a record without a member cannot be told apart
            // from one with an empty ID.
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

        public decimal This_Amount
        {
            get { return _This_Amount; }
            set { _This_Amount = value; }
        }

        public decimal Pre_Amount
        {
            get { return _Pre_Amount; }
            set { _Pre_Amount = value; }
        }

        public decimal After_Amount
        {
            get { return _After_Amount; }
            set { _After_Amount = value; }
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
        /// Clone copies field values through the getters, so null strings become String.Empty in
        /// the copy; since every field is a value or an immutable string, changing one instance
        /// never affects the other.
        /// </summary>
        public MemberAccountBookInfo Clone()
        {
            return new MemberAccountBookInfo
                       {
                           RID = RID,
                           MemberID = MemberID,
                           This_Amount = This_Amount,
                           Pre_Amount = Pre_Amount,
                           After_Amount = After_Amount,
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
