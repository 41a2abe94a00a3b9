/*
 * Models a named combination of charge items: a header (ChargeGroupInfo) that owns a list of
 * detail lines (ChargeGroupItemInfo). The constructor makes sure a new header already has a list.
 * On both types the string getters turn a null field into string.Empty. ChargeGroupInfo.Clone
 * copies the header fields and then calls ChargeGroupItemInfo.Clone on every line, so the copy's
 * list and its items are new objects and editing them leaves the original untouched. Both types
 * are [Serializable], so the list's items are serialized together with the header.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.Consume
{
    /// <summary>
    /// 项目组合
    /// </summary>
    [Serializable]
    public class ChargeGroupInfo
    {
        /// <summary>
        /// Items is an auto-property whose backing field starts null, so this check is always true
        /// here and every new instance starts with an empty list that callers can Add to at once.
        /// Items can still be set to null later; nothing guards against that.
        /// </summary>
        public ChargeGroupInfo()
        {
            if (this.Items == null)
            {
                this.Items = new List<ChargeGroupItemInfo>();
            }
        }
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Group_Name;

        public string Group_Name
        {
            get { if (this._Group_Name == null)return string.Empty; return _Group_Name; }
            set { _Group_Name = value; }
        }
        private string _Input_Code;

        public string Input_Code
        {
            get { if (this._Input_Code == null)return string.Empty; return _Input_Code; }
            set { _Input_Code = value; }
        }
        /// <summary>
        /// Stored as given. Nothing here sums the items' Price × Quantity into it, so a group with
        /// one item at 30 × 2 can still hold a Costs of 50.
        /// </summary>
        private decimal _Costs;

        public decimal Costs
        {
            get { return _Costs; }
            set { _Costs = value; }
        }
        private DateTime _Create_Date;

        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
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
        private string _Remark;

        public string Remark
        {
            get { if (this._Remark == null)return string.Empty; return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// Only stored; this class applies no ordering of its own.
        /// </summary>
        private int _Sort_Index;

        public int Sort_Index
        {
            get { return _Sort_Index; }
            set { _Sort_Index = value; }
        }
        private string _Status;

        public string Status
        {
            get { if (this._Status == null)return string.Empty; return _Status; }
            set { _Status = value; }
        }
        private string _Shop_Code;

        public string Shop_Code
        {
            get { if (this._Shop_Code == null)return string.Empty; return _Shop_Code; }
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// 项目组合
        /// </summary>
        public List<ChargeGroupItemInfo> Items { get; set; }
        #endregion

        #region Method

        /// <summary>
        /// Header fields are copied one by one through their getters, so null strings become "" in
        /// the copy. The new instance's constructor has already created an empty list, which is
        /// replaced further down by the cloned list.
        /// </summary>
        public ChargeGroupInfo Clone()
        {
            ChargeGroupInfo _tmpInfo = new ChargeGroupInfo();
            _tmpInfo.RID = this.RID;
            _tmpInfo.Group_Name = this.Group_Name;
            _tmpInfo.Input_Code = this.Input_Code;
            _tmpInfo.Costs = this.Costs;
            _tmpInfo.Create_Date = this.Create_Date;
            _tmpInfo.Operator_Code = this.Operator_Code;
            _tmpInfo.Operator_Name = this.Operator_Name;
            _tmpInfo.Remark = this.Remark;
            _tmpInfo.Sort_Index = this.Sort_Index;
            _tmpInfo.Status = this.Status;
            _tmpInfo.Shop_Code = this.Shop_Code;

            // A fresh list is built so that adding or removing items on the copy cannot affect
            // this object. Items must not be null here and must contain no null element, or the
            // loop throws NullReferenceException. Order is kept: items [A, B] clone to [A', B'].
            List<ChargeGroupItemInfo> _tmpList = new List<ChargeGroupItemInfo>();
            foreach (ChargeGroupItemInfo _item in this.Items)
            {
                _tmpList.Add(_item.Clone());
            }
            _tmpInfo.Items = _tmpList;

            return _tmpInfo;
        }
        #endregion
    }

    /// <summary>
    /// 项目组合明细
    /// </summary>
    [Serializable]
    public class ChargeGroupItemInfo
    {
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private int _MasterID;

        public int MasterID
        {
            get { return _MasterID; }
            set { _MasterID = value; }
        }
        private string _Item_Type;

        public string Item_Type
        {
            get { if (this._Item_Type == null)return string.Empty; return _Item_Type; }
            set { _Item_Type = value; }
        }
        private string _Item_Category;

        public string Item_Category
        {
            get { if (this._Item_Category == null)return string.Empty; return _Item_Category; }
            set { _Item_Category = value; }
        }
        private string _Item_Code;

        public string Item_Code
        {
            get { if (this._Item_Code == null)return string.Empty; return _Item_Code; }
            set { _Item_Code = value; }
        }
        private string _Item_Name;

        public string Item_Name
        {
            get { if (this._Item_Name == null)return string.Empty; return _Item_Name; }
            set { _Item_Name = value; }
        }
        private string _Unit;

        public string Unit
        {
            get { if (this._Unit == null)return string.Empty; return _Unit; }
            set { _Unit = value; }
        }
        /// <summary>
        /// Price and Quantity are independent decimals; this type derives no line total from them.
        /// </summary>
        private decimal _Price;

        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        private decimal _Quantity;

        public decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// A flat copy of all nine properties. MasterID is copied unchanged, so a cloned item still
        /// carries the same master id as the original. Null strings again come back as "".
        /// </summary>
        public ChargeGroupItemInfo Clone()
        {
            return new ChargeGroupItemInfo
            {
                RID = this.RID,
                MasterID = this.MasterID,
                Item_Type = this.Item_Type,
                Item_Category = this.Item_Category,
                Item_Code = this.Item_Code,
                Item_Name = this.Item_Name,
                Unit = this.Unit,
                Price = this.Price,
                Quantity = this.Quantity
            };
        }
        #endregion
    }
}
