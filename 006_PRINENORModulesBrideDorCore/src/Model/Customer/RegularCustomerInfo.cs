/*
 * Represents one customer entry (shop, mobile number, name and address) as a serializable data
 * object. The string getters return string.Empty when a field is null. Clone copies the six
 * properties into a new instance through those getters.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Customer
{
    /// <summary>
    /// 客户信息
    /// </summary>
    [Serializable]
    public class RegularCustomerInfo
    {
        #region Properties
        private int _RID;

        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Shop_Code;

        public string Shop_Code
        {
            get { if (this._Shop_Code == null)return string.Empty; return _Shop_Code; }
            set { _Shop_Code = value; }
        }
        private string _Shop_Name;

        public string Shop_Name
        {
            get { if (this._Shop_Name == null)return string.Empty; return _Shop_Name; }
            set { _Shop_Name = value; }
        }
        /// <summary>
        /// Not checked or normalized; whatever text is set is returned as is, and a null field
        /// comes back as "".
        /// </summary>
        private string _MobileNo;

        public string MobileNo
        {
            get { if (this._MobileNo == null)return string.Empty; return _MobileNo; }
            set { _MobileNo = value; }
        }
        private string _Customer_Name;

        public string Customer_Name
        {
            get { if (this._Customer_Name == null)return string.Empty; return _Customer_Name; }
            set { _Customer_Name = value; }
        }
        private string _Address;

        public string Address
        {
            get { if (this._Address == null)return string.Empty; return _Address; }
            set { _Address = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// A null Customer_Name in the original becomes "" in the copy, while RID is copied by
        /// value.
        /// </summary>
        public RegularCustomerInfo Clone()
        {
            return new RegularCustomerInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                MobileNo = this.MobileNo,
                Customer_Name = this.Customer_Name,
                Address = this.Address
            };
        }
        #endregion
    }
}
