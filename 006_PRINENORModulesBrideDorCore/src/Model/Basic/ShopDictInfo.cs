/*
 * Serializable holder for a shop's code, name, input code and status; every property is a string
 * whose getter turns a null field into "".
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    /// <summary>
    /// 门店字典
    /// </summary>
    [Serializable]
    public class ShopDictInfo
    {
        private string _Shop_Code;

        /// <summary>
        /// 门店编码
        /// </summary>
        public string Shop_Code
        {
            get { return (_Shop_Code == null) ? string.Empty : _Shop_Code; }
            set { _Shop_Code = value; }
        }
        private string _Shop_Name;

        /// <summary>
        /// 门店名称
        /// </summary>
        public string Shop_Name
        {
            get { return (_Shop_Name == null) ? string.Empty : _Shop_Name; }
            set { _Shop_Name = value; }
        }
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
        /// Status is kept as text, not as an enum value; an unset status reads as "" and so equals
        /// neither "1" nor "2".
        /// </summary>
        private string _Status;

        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
    }
}
