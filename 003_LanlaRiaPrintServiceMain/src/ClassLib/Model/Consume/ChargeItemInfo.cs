/*
 * Describes one charged line of a consumption record, tied to its parent through MasterID, and
 * carries its price, quantity, cost, discount and staff data. Every string property reads a null
 * backing field as string.Empty, and the numeric properties start at 0. Nothing here derives one
 * amount from another: Costs, Charges and Discounts are stored exactly as set. Clone returns a
 * field-by-field copy built through the getters. The class is marked serializable so that runtime
 * serializers can write instances out.
 */
using System;

namespace LanlaRia.PrintService.Main.ClassLib.Model.Consume
{
    /// <summary>
    /// Serializable writes the private fields, so their names form part of any serialized data.
    /// </summary>
    [Serializable]
    public class ChargeItemInfo
    {
        public ChargeItemInfo()
        { }
        #region Model
        private int _RID;
        private int _MasterID;
        /// <summary>
        /// A plain string with no validation; the summary lists Item, Package and Gift, but any
        /// value can be assigned.
        /// </summary>
        private string _Item_Type;
        private string _Item_Code;
        private string _Item_Name;
        private string _Unit;
        private decimal _Price;
        private decimal _Quantity;
        private decimal _Costs;
        private decimal _Charges;
        private decimal _Discounts;
        private string _Discount_Desc;
        private string _Waiter_Code;
        private string _Waiter_Name;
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
        /// 项目类型:Item商品/Package套餐/Gift赠送
        /// </summary>
        public string Item_Type
        {
            set { _Item_Type = value; }
            // A null written here reads back as string.Empty, never null. The same rule holds for
            // every string property below.
            get { return _Item_Type == null ? string.Empty : _Item_Type; }
        }
        /// <summary>
        /// 项目编码
        /// </summary>
        public string Item_Code
        {
            set { _Item_Code = value; }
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
        /// 成本
        /// </summary>
        public decimal Costs
        {
            set { _Costs = value; }
            get { return _Costs; }
        }
        /// <summary>
        /// 原价
        /// </summary>
        public decimal Charges
        {
            // Charges is not computed from Price and Quantity. Each of the three is set and read
            // independently.
            set { _Charges = value; }
            get { return _Charges; }
        }
        /// <summary>
        /// 折扣
        /// </summary>
        public decimal Discounts
        {
            // Stored as given. Setting it changes neither Charges nor Price, and nothing here
            // checks it against them.
            set { _Discounts = value; }
            get { return _Discounts; }
        }
        /// <summary>
        /// 折扣详情
        /// </summary>
        public string Discount_Desc
        {
            set { _Discount_Desc = value; }
            get { return _Discount_Desc == null ? string.Empty : _Discount_Desc; }
        }
        /// <summary>
        /// 员工代码
        /// </summary>
        public string Waiter_Code
        {
            set { _Waiter_Code = value; }
            get { return _Waiter_Code == null ? string.Empty : _Waiter_Code; }
        }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public string Waiter_Name
        {
            set { _Waiter_Name = value; }
            get { return _Waiter_Name == null ? string.Empty : _Waiter_Name; }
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
        public ChargeItemInfo Clone()
        {
            // All fields are value types or strings, so the copy is fully independent of the
            // source.
            ChargeItemInfo cloneInstance = new ChargeItemInfo();
            cloneInstance.RID = this.RID;
            cloneInstance.MasterID = this.MasterID;
            // Values pass through the getters, so null string fields in the source become
            // string.Empty in the clone; for example, an unset Discount_Desc copies as an empty
            // string.
            cloneInstance.Item_Type = this.Item_Type;
            cloneInstance.Item_Code = this.Item_Code;
            cloneInstance.Item_Name = this.Item_Name;
            cloneInstance.Unit = this.Unit;
            cloneInstance.Price = this.Price;
            cloneInstance.Quantity = this.Quantity;
            cloneInstance.Costs = this.Costs;
            cloneInstance.Charges = this.Charges;
            cloneInstance.Discounts = this.Discounts;
            cloneInstance.Discount_Desc = this.Discount_Desc;
            cloneInstance.Waiter_Code = this.Waiter_Code;
            cloneInstance.Waiter_Name = this.Waiter_Name;
            cloneInstance.Settle_Account_Flag = this.Settle_Account_Flag;
            // The RID and MasterID values are copied too, so the clone points at the same row and
            // parent as the original.
            return cloneInstance;
        }
    }
}
