/*
 * Serializable data holder for one dining table: its number, name, status and business status, the
 * master table number, the current order, its zone, seat count, type, an authorization code and
 * its shop. Each string property is backed by a private field and returns string.Empty when that
 * field is null, so readers never see null even though the field can still hold it. Clone builds a
 * new instance by assigning each property from this one.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    [Serializable]
    public class TableInfo
    {
        private string _Table_No;
        /// <summary>
        /// 台桌编号
        /// </summary>
        public string Table_No
        {
            get { if (_Table_No == null) { return string.Empty; } return _Table_No; }
            set { _Table_No = value; }
        }
        private string _Table_Name;
        /// <summary>
        /// 台桌名称
        /// </summary>
        public string Table_Name
        {
            get { if (_Table_Name == null) { return string.Empty; } return _Table_Name; }
            set { _Table_Name = value; }
        }
        private string _Table_Status;
        /// <summary>
        /// 台桌状态
        /// </summary>
        public string Table_Status
        {
            get { if (_Table_Status == null) { return string.Empty; } return _Table_Status; }
            set { _Table_Status = value; }
        }
        /// <summary>
        /// The field holds the raw code as a string, which TableBizStatusConverter can turn into a
        /// label. An unset value reads as an empty string, which that converter rejects by
        /// throwing.
        /// </summary>
        private string _Table_Biz_Status;
        /// <summary>
        /// 台桌业务状态：[业务定义：1-空闲   2-就座]
        /// </summary>
        public string Table_Biz_Status
        {
            get { if (_Table_Biz_Status == null) { return string.Empty; } return _Table_Biz_Status; }
            set { _Table_Biz_Status = value; }
        }
        private string _Master_Table_No;
        /// <summary>
        /// 主台桌号码
        /// </summary>
        public string Master_Table_No
        {
            get { if (_Master_Table_No == null) { return string.Empty; } return _Master_Table_No; }
            set { _Master_Table_No = value; }
        }
        private string _Order_No;
        /// <summary>
        /// 订单编号
        /// </summary>
        public string Order_No
        {
            get { if (_Order_No == null) { return string.Empty; } return _Order_No; }
            set { _Order_No = value; }
        }
        private string _Zone_Code;
        /// <summary>
        /// 区域编码
        /// </summary>
        public string Zone_Code
        {
            get { if (_Zone_Code == null) { return string.Empty; } return _Zone_Code; }
            set { _Zone_Code = value; }
        }
        /// <summary>
        /// Unlike the string properties, this int has no null case and is 0 when never set.
        /// </summary>
        private int _Seating_Quantity;
        /// <summary>
        /// 座位数量
        /// </summary>
        public int Seating_Quantity
        {
            get { return _Seating_Quantity; }
            set { _Seating_Quantity = value; }
        }
        private string _Table_Type;
        /// <summary>
        /// 菜台类型(1:包厢 2:大厅)
        /// </summary>
        public string Table_Type
        {
            get { if (_Table_Type == null) { return string.Empty; } return _Table_Type; }
            set { _Table_Type = value; }
        }
        private string _Authorization_Code;
        /// <summary>
        /// 授权码
        /// </summary>
        public string Authorization_Code
        {
            get { if (_Authorization_Code == null) { return string.Empty; } return _Authorization_Code; }
            set { _Authorization_Code = value; }
        }
        private string _Shop_Code;
        /// <summary>
        /// 分店代码
        /// </summary>
        public string Shop_Code
        {
            get { if (_Shop_Code == null) { return string.Empty; } return _Shop_Code; }
            set { _Shop_Code = value; }
        }

        /// <summary>
        /// Copies each property, including Seating_Quantity, through the getters, so any null
        /// string field arrives in the clone as string.Empty. A new property added to the class
        /// must also be listed here, or the clone will leave it at its default.
        /// </summary>
        public TableInfo Clone()
        {
            return new TableInfo()
            {
            Table_No = Table_No, 
Table_Name = Table_Name, 
Table_Status = Table_Status, 
Table_Biz_Status = Table_Biz_Status, 
Master_Table_No = Master_Table_No, 
Order_No = Order_No, 
Zone_Code = Zone_Code, 
Seating_Quantity = Seating_Quantity, 
Table_Type = Table_Type, 
Authorization_Code = Authorization_Code, 
Shop_Code = Shop_Code

            };
        }
    }
}
