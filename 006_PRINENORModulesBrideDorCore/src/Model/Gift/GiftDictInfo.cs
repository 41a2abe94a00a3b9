/*
 * Describes one gift dictionary record: codes and names, a type, category and status held as
 * strings, a purchase price, the points needed to redeem it, the owning shop and who created it
 * and when. It is a data holder only: every string getter maps null to string.Empty, numbers
 * default to 0, and no rule on status, type or shop is enforced here.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Gift
{
    /// <summary>
    /// 礼品字典
    /// </summary>
    [Serializable]
    public class GiftDictInfo
    {
        private int _RID;

        /// <summary>
        /// 记录ID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Item_Code;

        /// <summary>
        /// 礼品编码
        /// </summary>
        public string Item_Code
        {
            get { return (_Item_Code == null) ? string.Empty : _Item_Code; }
            set { _Item_Code = value; }
        }
        private string _Item_Name;

        /// <summary>
        /// 礼品名称
        /// </summary>
        public string Item_Name
        {
            get { return (_Item_Name == null) ? string.Empty : _Item_Name; }
            set { _Item_Name = value; }
        }
        /// <summary>
        /// Input_Code is kept apart from Item_Code and Item_Name; nothing here derives it from
        /// either.
        /// </summary>
        private string _Input_Code;

        /// <summary>
        /// 输入编码
        /// </summary>
        public string Input_Code
        {
            get { return (_Input_Code == null) ? string.Empty : _Input_Code; }
            set { _Input_Code = value; }
        }
        /// <summary>
        /// Item_Type and Status are strings rather than the enum types named in their summaries, so
        /// any string can be stored and nothing here checks it against those enums.
        /// </summary>
        private string _Item_Type;

        /// <summary>
        /// 礼品类型（Enums.GiftType）
        /// </summary>
        public string Item_Type
        {
            get { return (_Item_Type == null) ? string.Empty : _Item_Type; }
            set { _Item_Type = value; }
        }
        private string _Category_Code;

        /// <summary>
        /// 礼品分类编码
        /// </summary>
        public string Category_Code
        {
            get { return (_Category_Code == null) ? string.Empty : _Category_Code; }
            set { _Category_Code = value; }
        }
        private string _Unit;

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            get { return (_Unit == null) ? string.Empty : _Unit; }
            set { _Unit = value; }
        }
        private decimal _Purchase_Price;

        /// <summary>
        /// 进价
        /// </summary>
        public decimal Purchase_Price
        {
            get { return _Purchase_Price; }
            set { _Purchase_Price = value; }
        }
        /// <summary>
        /// Cost_Points is an int and Purchase_Price a decimal; both default to 0 when not set, so a
        /// record read back with 0 points cannot be told apart from one where the value was never
        /// assigned.
        /// </summary>
        private int _Cost_Points;

        /// <summary>
        /// 兑换所需积分
        /// </summary>
        public int Cost_Points
        {
            get { return _Cost_Points; }
            set { _Cost_Points = value; }
        }
        private string _Remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }
        private string _Status;

        /// <summary>
        /// 状态（Enums.GiftStatus）
        /// </summary>
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// An unset Shop_Code reads as string.Empty, not as the global code described above, so a
        /// record created without a shop code is not treated as global by anything in this class.
        /// </summary>
        private string _Shop_Code;

        /// <summary>
        /// 门店编码（000 为全局）
        /// </summary>
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        /// <summary>
        /// Create_Date is a non-nullable DateTime, so an unset date reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        private DateTime _Create_Date;

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }
        private string _Operator_Code;

        /// <summary>
        /// 操作员编码
        /// </summary>
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value; }
        }
        private string _Operator_Name;

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value; }
        }
    }
}
