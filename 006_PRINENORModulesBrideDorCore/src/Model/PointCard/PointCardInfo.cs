/*
 * Defines a point card product as a serializable data object. It holds the card's ID, type, name,
 * price and service count, a validity term given as a number plus a unit, an enable rule, status,
 * operator and shop, and a list of the PointCardChargeItemInfo items it covers. The constructor
 * gives every new instance a non-null, empty item list. Clone copies the scalar properties and
 * then rebuilds the item list from a clone of each item.
 */
using System;
using System.Collections.Generic;

namespace PRINENOR.Modules.BrideDor.Core.Model.PointCard
{
    /// <summary>
    /// 点点卡信息
    /// </summary>
    [Serializable]
    public class PointCardInfo
    {
        #region 私有属性变量

        private string _PointCard_ID;
        private string _PointCard_Type;
        private string _PointCard_Name;
        private decimal _PointCard_Price;
        private int _PointCard_SrvCount;
        private int _PointCard_ValidTerm_Number;
        private string _PointCard_ValidTerm_Unit;
        private string _PointCard_Enable_Rule;
        private string _Remark;
        private DateTime _Create_Date;
        private string _Operator_Code;
        private string _Operator_Name;
        private string _Shop_Name;
        private string _Shop_Code;
        private string _Status;

        #endregion


        public PointCardInfo()
        {
            // An auto-property is still null when the constructor body runs, so this check always
            // passes and every new instance gets its own empty list. A caller that later assigns
            // null replaces it.
            if (this.ChargeItems == null)
            {
                this.ChargeItems = new List<PointCardChargeItemInfo>();
            }
        }


        /// <summary>
        /// 点点卡ID
        /// </summary>
        public string PointCard_ID
        {
            // Only PointCard_ID returns its raw field, so it reads null until set; the other
            // string properties read an empty string instead.
            get { return _PointCard_ID; }
            set { _PointCard_ID = value; }
        }

        /// <summary>
        /// 点点卡类型
        /// </summary>
        public string PointCard_Type
        {
            get { return (_PointCard_Type == null) ? string.Empty : _PointCard_Type; }
            set { _PointCard_Type = value; }
        }

        /// <summary>
        /// 点点卡名称
        /// </summary>
        public string PointCard_Name
        {
            get { return (_PointCard_Name == null) ? string.Empty : _PointCard_Name; }
            set { _PointCard_Name = value; }
        }

        /// <summary>
        /// 点点卡售价
        /// </summary>
        public decimal PointCard_Price
        {
            get { return _PointCard_Price; }
            set { _PointCard_Price = value; }
        }

        /// <summary>
        /// 点点卡服务次数
        /// </summary>
        public int PointCard_SrvCount
        {
            get { return _PointCard_SrvCount; }
            set { _PointCard_SrvCount = value; }
        }

        /// <summary>
        /// 点点卡有效期数值
        /// </summary>
        public int PointCard_ValidTerm_Number
        {
            // The validity number and unit are stored apart; no code here combines them into a
            // date or checks the unit text.
            get { return _PointCard_ValidTerm_Number; }
            set { _PointCard_ValidTerm_Number = value; }
        }

        /// <summary>
        /// 点点卡有效期单位
        /// </summary>
        public string PointCard_ValidTerm_Unit
        {
            get { return (_PointCard_ValidTerm_Unit == null) ? string.Empty : _PointCard_ValidTerm_Unit; }
            set { _PointCard_ValidTerm_Unit = value; }
        }

        /// <summary>
        /// 点点卡生效规则
        /// </summary>
        public string PointCard_Enable_Rule
        {
            // PointCard_Enable_Rule is an unchecked string; the class applies no rule from it.
            get { return (_PointCard_Enable_Rule == null) ? string.Empty : _PointCard_Enable_Rule; }
            set { _PointCard_Enable_Rule = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return (_Remark == null) ? string.Empty : _Remark; }
            set { _Remark = value; }
        }

        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime Create_Date
        {
            get { return _Create_Date; }
            set { _Create_Date = value; }
        }

        /// <summary>
        /// 操作员代码
        /// </summary>
        public string Operator_Code
        {
            get { return (_Operator_Code == null) ? string.Empty : _Operator_Code; }
            set { _Operator_Code = value;}
        }

        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string Operator_Name
        {
            get { return (_Operator_Name == null) ? string.Empty : _Operator_Name; }
            set { _Operator_Name = value;}
        }

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value;}
        }


        /// <summary>
        /// 门店代码
        /// </summary>
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value;}
        }

        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            // Status accepts any string; the class defines no status codes.
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value;}
        }


        /// <summary>
        /// 充值项目列表
        /// </summary>
        public List<PointCardChargeItemInfo> ChargeItems { get; set; }


        public PointCardInfo Clone()
        {
            // The new instance's constructor already creates an empty ChargeItems list, which is
            // replaced below by the list of cloned items.
            PointCardInfo model = new PointCardInfo();

            model.PointCard_ID = this.PointCard_ID;
            model.PointCard_Type = this.PointCard_Type;
            model.PointCard_Name = this.PointCard_Name;
            model.PointCard_Price = this.PointCard_Price;
            model.PointCard_SrvCount = this.PointCard_SrvCount;
            model.PointCard_ValidTerm_Number = this.PointCard_ValidTerm_Number;
            model.PointCard_ValidTerm_Unit = this.PointCard_ValidTerm_Unit;
            model.PointCard_Enable_Rule = this.PointCard_Enable_Rule;
            model.Remark = this.Remark;
            model.Create_Date = this.Create_Date;
            model.Operator_Code = this.Operator_Code;
            model.Operator_Name = this.Operator_Name;
            model.Shop_Name = this.Shop_Name;
            model.Shop_Code = this.Shop_Code;
            model.Status = this.Status;

            // A new list of cloned items is built, so changing the copy's items leaves the
            // original untouched.
            List<PointCardChargeItemInfo> newChargeItems = new List<PointCardChargeItemInfo>();

            // ChargeItems must be non-null here: if a caller set it to null, the foreach throws
            // NullReferenceException, and a null element in the list throws when Clone is called
            // on it.
            foreach (PointCardChargeItemInfo item in this.ChargeItems)
            {
                // Each item's Clone keeps that item's own PointCard_ID; it is not rewritten to
                // match this card's PointCard_ID. For example, a card with three items yields a
                // copy whose list holds three new item objects in the same order.
                newChargeItems.Add(item.Clone());
            }

            model.ChargeItems = newChargeItems;

            return model;
        }
    }
}
