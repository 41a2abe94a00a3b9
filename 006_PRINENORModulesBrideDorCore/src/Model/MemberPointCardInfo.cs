/*
 * Describes one card held by a member: which card it is, its type, name and price, the service
 * count it came with, its validity dates and term, how many uses remain, when it was obtained and
 * its status. It is a serializable data holder that stores each value as given, and Clone copies
 * every field into a new instance.
 */
#region PRINENOR Using

using System;

#endregion

namespace PRINENOR.Modules.BrideDor.Core.Model
{
    [Serializable]
    public class MemberPointCardInfo
    {
        private int _RID;
        /// <summary>
        /// PointCardCharge_ID is an int kept next to RID; this class does not look it up or check
        /// it, and an unset value is 0.
        /// </summary>
        private int _PointCardCharge_ID;
        private string _MemberID;
        /// <summary>
        /// PointCard_ID is a string while RID and PointCardCharge_ID are ints; the three are not
        /// tied together here.
        /// </summary>
        private string _PointCard_ID;
        private string _PointCard_Type;
        private string _PointCard_Name;
        private decimal _PointCard_Price;
        /// <summary>
        /// PointCard_SrvCount and PointCard_RemainingCount are separate ints; nothing here lowers
        /// the remaining count or keeps it at or below the service count, so a card with SrvCount
        /// 10 and RemainingCount 12 is stored as given.
        /// </summary>
        private int _PointCard_SrvCount;
        /// <summary>
        /// The begin and end dates are not compared, so an end before the begin is accepted; unset
        /// dates read as DateTime.MinValue.
        /// </summary>
        private DateTime _PointCard_Begin_Date;
        private DateTime _PointCard_End_Date;
        /// <summary>
        /// PointCard_Term is a free string stored apart from the two dates, so changing one does
        /// not update the other.
        /// </summary>
        private string _PointCard_Term;
        private int _PointCard_RemainingCount;
        private DateTime _Got_Date;
        /// <summary>
        /// Status is free text with no fixed set of values in this class; a null status reads as
        /// String.Empty.
        /// </summary>
        private string _Status;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }

        public int PointCardCharge_ID
        {
            get { return _PointCardCharge_ID; }
            set { _PointCardCharge_ID = value; }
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

        public string PointCard_ID
        {
            get
            {
                if (_PointCard_ID == null)
                {
                    return String.Empty;
                }
                return _PointCard_ID;
            }
            set { _PointCard_ID = value; }
        }

        public string PointCard_Type
        {
            get
            {
                if (_PointCard_Type == null)
                {
                    return String.Empty;
                }
                return _PointCard_Type;
            }
            set { _PointCard_Type = value; }
        }

        public string PointCard_Name
        {
            get
            {
                if (_PointCard_Name == null)
                {
                    return String.Empty;
                }
                return _PointCard_Name;
            }
            set { _PointCard_Name = value; }
        }

        public decimal PointCard_Price
        {
            get { return _PointCard_Price; }
            set { _PointCard_Price = value; }
        }

        public int PointCard_SrvCount
        {
            get { return _PointCard_SrvCount; }
            set { _PointCard_SrvCount = value; }
        }

        public DateTime PointCard_Begin_Date
        {
            get { return _PointCard_Begin_Date; }
            set { _PointCard_Begin_Date = value; }
        }

        public DateTime PointCard_End_Date
        {
            get { return _PointCard_End_Date; }
            set { _PointCard_End_Date = value; }
        }

        public string PointCard_Term
        {
            get
            {
                if (_PointCard_Term == null)
                {
                    return String.Empty;
                }
                return _PointCard_Term;
            }
            set { _PointCard_Term = value; }
        }

        public int PointCard_RemainingCount
        {
            get { return _PointCard_RemainingCount; }
            set { _PointCard_RemainingCount = value; }
        }

        public DateTime Got_Date
        {
            get { return _Got_Date; }
            set { _Got_Date = value; }
        }

        public string Status
        {
            get
            {
                if (_Status == null)
                {
                    return String.Empty;
                }
                return _Status;
            }
            set { _Status = value; }
        }

        /// <summary>
        /// Clone goes through the getters, so null strings become String.Empty in the copy; all
        /// fields are values or strings, so the copy is independent of the source.
        /// </summary>
        public MemberPointCardInfo Clone()
        {
            return new MemberPointCardInfo
                       {
                           RID = RID,
                           PointCardCharge_ID = PointCardCharge_ID,
                           MemberID = MemberID,
                           PointCard_ID = PointCard_ID,
                           PointCard_Type = PointCard_Type,
                           PointCard_Name = PointCard_Name,
                           PointCard_Price = PointCard_Price,
                           PointCard_SrvCount = PointCard_SrvCount,
                           PointCard_Begin_Date = PointCard_Begin_Date,
                           PointCard_End_Date = PointCard_End_Date,
                           PointCard_Term = PointCard_Term,
                           PointCard_RemainingCount = PointCard_RemainingCount,
                           Got_Date = Got_Date,
                           Status = Status
                       };
        }
    }
}
