/*
 * Stores one address dictionary entry (a shop, an address and an input code) as a serializable
 * data object whose string getters turn null into string.Empty. Clone copies the five properties
 * into a new instance through those getters.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Customer
{
    /// <summary>
    /// 客户地址字典
    /// </summary>
    [Serializable]
    public class CustomerAddressDictInfo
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
        private string _Address;

        public string Address
        {
            get { if (this._Address == null)return string.Empty; return _Address; }
            set { _Address = value; }
        }
        /// <summary>
        /// Independent of Address; changing Address does not update this code.
        /// </summary>
        private string _Input_Code;

        public string Input_Code
        {
            get { if (this._Input_Code == null)return string.Empty; return _Input_Code; }
            set { _Input_Code = value; }
        }
        #endregion

        #region Method

        /// <summary>
        /// A null Address in this object becomes "" in the copy.
        /// </summary>
        public CustomerAddressDictInfo Clone()
        {
            return new CustomerAddressDictInfo
            {
                RID = this.RID,
                Shop_Code = this.Shop_Code,
                Shop_Name = this.Shop_Name,
                Address = this.Address,
                Input_Code = this.Input_Code
            };
        }
        #endregion
    }
}
