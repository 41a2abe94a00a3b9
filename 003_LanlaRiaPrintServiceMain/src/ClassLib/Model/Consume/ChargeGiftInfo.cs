/*
 * Holds one gift line of a charge, linked to its parent by MasterID, as a serializable value
 * object with no behaviour beyond property access and copying. Its string properties never return
 * null: a null backing field reads as string.Empty, and the int and decimal properties default to
 * 0. Clone builds a separate copy through those same getters.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.Consume
{
    /// <summary>
    /// Serializable lets runtime serializers write the private backing fields, so renaming those
    /// fields changes the serialized form.
    /// </summary>
    [Serializable]
    public class ChargeGiftInfo
    {
        public ChargeGiftInfo()
        { }
        #region Model
        private int _RID;
        private int _MasterID;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Price;
        private decimal _Quantity;
        private decimal _Charges;
        private string _Gift_Type;
        private string _Settle_Account_Flag;
        /// <summary>
        /// 自动增量表ID
        /// </summary>
        public int RID
        {
            set { _RID = value; }
            get { return _RID; }
        }
        /// <summary>
        /// 主档ID
        /// </summary>
        public int MasterID
        {
            set { _MasterID = value; }
            get { return _MasterID; }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string Item_Code
        {
            set { _Item_Code = value; }
            // Null is stored as given but read back as string.Empty, so callers can use string
            // methods on the value without a null check.
            get { return _Item_Code == null ? string.Empty : _Item_Code; }
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        public string Item_Name
        {
            set { _Item_Name = value; }
            get { return _Item_Name == null ? string.Empty : _Item_Name; }
        }
        /// <summary>
        /// 单位
        /// </summary>
        public string Unit
        {
            set { _Unit = value; }
            get { return _Unit == null ? string.Empty : _Unit; }
        }
        /// <summary>
        /// 单价
        /// </summary>
        public decimal Price
        {
            set { _Price = value; }
            get { return _Price; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity
        {
            set { _Quantity = value; }
            get { return _Quantity; }
        }
        /// <summary>
        /// 原价
        /// </summary>
        public decimal Charges
        {
            set { _Charges = value; }
            get { return _Charges; }
        }
        /// <summary>
        /// 赠送类型:Price减价/Quantity减量
        /// </summary>
        public string Gift_Type
        {
            // Any string is accepted; nothing here limits the value to the two types named in the
            // summary.
            set { _Gift_Type = value; }
            get { return _Gift_Type == null ? string.Empty : _Gift_Type; }
        }
        /// <summary>
        /// 是否已核算
        /// </summary>
        public string Settle_Account_Flag
        {
            set { _Settle_Account_Flag = value; }
            get { return _Settle_Account_Flag == null ? string.Empty : _Settle_Account_Flag; }
        }
        #endregion Model
        //====================
        // 扩展方法
        //====================
        /// <summary>
        /// 复制当前对象
        /// </summary>
        /// <returns></returns>
        public ChargeGiftInfo Clone()
        {
            // Every field is an int, decimal or string, so the copy shares no mutable state with
            // the original, and later edits to either stay separate.
            ChargeGiftInfo cloneInstance = new ChargeGiftInfo();
            cloneInstance.RID = this.RID;
            cloneInstance.MasterID = this.MasterID;
            // Copying through the getters turns nulls into empty strings, so a source whose
            // Item_Code was never set yields a clone whose Item_Code field holds string.Empty.
            cloneInstance.Item_Code = this.Item_Code;
            cloneInstance.Item_Name = this.Item_Name;
            cloneInstance.Unit = this.Unit;
            cloneInstance.Price = this.Price;
            cloneInstance.Quantity = this.Quantity;
            cloneInstance.Charges = this.Charges;
            cloneInstance.Gift_Type = this.Gift_Type;
            cloneInstance.Settle_Account_Flag = this.Settle_Account_Flag;
            return cloneInstance;
        }
    }
}
