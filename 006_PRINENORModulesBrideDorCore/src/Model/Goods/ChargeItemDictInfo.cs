/*
 * Holds one charge-item dictionary entry: identity and coding, prices, commission settings,
 * several yes/no-style values kept as strings, stock level bounds, member pricing, display
 * counters and a list of ChargeItemSubItemInfo entries. Each string property maps a null field to
 * string.Empty, and numeric and date properties pass their stored values through unchanged.
 * Nothing here computes one value from another or checks ranges, so any consistency between fields
 * rests with the code that fills the object.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.Goods
{
    /// <summary>
    /// 收费项目字典
    /// </summary>
    [Serializable]
    public class ChargeItemDictInfo
    {
        /// <summary>
        /// Defaults to 0 until the object is filled from stored data.
        /// </summary>
        private int _RID;
        private string _Item_Type;
        private string _Item_Code;
        private string _Item_Name;
        private string _Input_Code;
        private string _Unit;
        /// <summary>
        /// Price and Purchase_Price are independent decimals defaulting to 0; neither is derived
        /// from the other here.
        /// </summary>
        private decimal _Price;
        private decimal _Purchase_Price;
        private string _Image;
        /// <summary>
        /// Defaults to DateTime.MinValue when never assigned.
        /// </summary>
        private DateTime _Create_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Category_Code;
        private string _Commision_Type;
        /// <summary>
        /// Stored as given; no commission is calculated in this class from it and Commision_Type.
        /// </summary>
        private decimal _Commision_XS;
        /// <summary>
        /// These Is_ values are strings, not bool, and the class enforces no set of allowed values;
        /// an unset one reads as "".
        /// </summary>
        private string _Is_Support_SaleStrategy;
        private string _Is_SysDefine;
        private string _Is_BackProcess;
        private string _Is_StockManage;
        /// <summary>
        /// Min_Level_Number and Max_Level_Number are stored separately, and the class does not
        /// compare them, so a minimum above the maximum is accepted.
        /// </summary>
        private decimal _Min_Level_Number;
        private decimal _Max_Level_Number;
        private string _Remark;
        /// <summary>
        /// Member_Discount and Member_Price are independent of each other and of Price; setting one
        /// does not update the others.
        /// </summary>
        private decimal _Member_Discount;
        private decimal _Member_Price;
        private string _Status;
        private string _Item_Desc;
        /// <summary>
        /// A byte, so it holds 0 to 255 and defaults to 0.
        /// </summary>
        private byte _Stars;
        /// <summary>
        /// These counters default to 0, and nothing here increments them or keeps Comment_Count in
        /// step with Haoping_Count and Chaping_Count.
        /// </summary>
        private int _Order_Count;
        private int _Comment_Count;
        private int _Haoping_Count;
        private int _Chaping_Count;
        private int _Share_Count;
        private string _Is_Support_Comment;
        private string _Shop_Code;
        /// <summary>
        /// Starts empty so a new entry can collect sub-items without creating a list first.
        /// </summary>
        private List<ChargeItemSubItemInfo> _SubItems = new List<ChargeItemSubItemInfo>();

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        public string Item_Type
        {
            get { return (_Item_Type == null) ? string.Empty : _Item_Type; }
            set { _Item_Type = value; }
        }
        public string Item_Code
        {
            get { return (_Item_Code == null) ? string.Empty : _Item_Code; }
            set { _Item_Code = value; }
        }
        public string Item_Name
        {
            get { return (_Item_Name == null) ? string.Empty : _Item_Name; }
            set { _Item_Name = value; }
        }
        public string Input_Code
        {
            get { return (_Input_Code == null) ? string.Empty : _Input_Code; }
            set { _Input_Code = value; }
        }
        public string Unit
        {
            get { return (_Unit == null) ? string.Empty : _Unit; }
            set { _Unit = value; }
        }
        public decimal Price
        {
            get { return _Price; }
            set { _Price = value; }
        }
        public decimal Purchase_Price
        {
            get { return _Purchase_Price; }
            set { _Purchase_Price = value; }
        }
        public string Image
        {
            get { return (_Image == null) ? string.Empty : _Image; }
            set { _Image = value; }
        }
        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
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
        public string Category_Code
        {
            get { return (_Category_Code == null) ? string.Empty : _Category_Code; }
            set { _Category_Code = value; }
        }
        public string Commision_Type
        {
            get { return (_Commision_Type == null) ? string.Empty : _Commision_Type; }
            set { _Commision_Type = value; }
        }
        public decimal Commision_XS
        {
            get { return _Commision_XS; }
            set { _Commision_XS = value; }
        }
        public string Is_Support_SaleStrategy
        {
            get { return (_Is_Support_SaleStrategy == null) ? string.Empty : _Is_Support_SaleStrategy; }
            set { _Is_Support_SaleStrategy = value; }
        }
        public string Is_SysDefine
        {
            get { return (_Is_SysDefine == null) ? string.Empty : _Is_SysDefine; }
            set { _Is_SysDefine = value; }
        }
        public string Is_BackProcess
        {
            get { return (_Is_BackProcess == null) ? string.Empty : _Is_BackProcess; }
            set { _Is_BackProcess = value; }
        }
        public string Is_StockManage
        {
            get { return (_Is_StockManage == null) ? string.Empty : _Is_StockManage; }
            set { _Is_StockManage = value; }
        }
        public decimal Min_Level_Number
        {
            get { return _Min_Level_Number; }
            set { _Min_Level_Number = value; }
        }
        public decimal Max_Level_Number
        {
            get { return _Max_Level_Number; }
            set { _Max_Level_Number = value; }
        }
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }
        public decimal Member_Discount
        {
            get { return _Member_Discount; }
            set { _Member_Discount = value; }
        }
        public decimal Member_Price
        {
            get { return _Member_Price; }
            set { _Member_Price = value; }
        }
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
        public string Item_Desc
        {
            get { return (_Item_Desc == null) ? string.Empty : _Item_Desc; }
            set { _Item_Desc = value; }
        }
        public byte Stars
        {
            get { return _Stars; }
            set { _Stars = value; }
        }
        public int Order_Count
        {
            get { return _Order_Count; }
            set { _Order_Count = value; }
        }
        public int Comment_Count
        {
            get { return _Comment_Count; }
            set { _Comment_Count = value; }
        }
        public int Haoping_Count
        {
            get { return _Haoping_Count; }
            set { _Haoping_Count = value; }
        }
        public int Chaping_Count
        {
            get { return _Chaping_Count; }
            set { _Chaping_Count = value; }
        }
        public int Share_Count
        {
            get { return _Share_Count; }
            set { _Share_Count = value; }
        }
        public string Is_Support_Comment
        {
            get { return (_Is_Support_Comment == null) ? string.Empty : _Is_Support_Comment; }
            set { _Is_Support_Comment = value; }
        }
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        public List<ChargeItemSubItemInfo> SubItems
        {
            get { return _SubItems; }
            // Keeps the caller's list reference, so the entry and the caller share one list after
            // assignment.
            set { _SubItems = value; }
        }
    }
}
