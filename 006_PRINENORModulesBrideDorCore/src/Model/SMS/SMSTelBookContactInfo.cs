/*
 * Holds one SMS address-book contact as a serializable object: an int RID, a free-text name,
 * mobile number, input code and remark, plus codes for its category and its shop. String
 * properties never return null, and Clone copies every property into a new instance.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.SMS
{
    /// <summary>
    /// 通讯录联系人表
    /// </summary>
    [Serializable]
    public class SMSTelBookContactInfo
    {
        #region 实体属性定义
        /// <summary>
        /// Fields start as null, or 0 for RID; the setters store values without checks.
        /// </summary>
        private int _RID;
        private string _Contact_Name;
        private string _MobileNo;
        private string _Input_Code;
        private string _Remark;
        private string _Category_Code;
        private string _Shop_Code;

        /// <summary>
        /// 联系人ID、流水号
        /// </summary>
        public int RID
        {
            // Reads 0 until assigned; the class does not generate IDs.
            get { return _RID; }
            set { _RID = value; }
        }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string Contact_Name
        {
            get
            {
                if (_Contact_Name == null)
                {
                    return string.Empty;
                }
                return _Contact_Name;
            }
            set { _Contact_Name = value; }
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string MobileNo
        {
            get
            {
                if (_MobileNo == null)
                {
                    return string.Empty;
                }
                return _MobileNo;
            }
            // No format check: any string, such as one with spaces or a country prefix, is stored
            // as given.
            set { _MobileNo = value; }
        }
        /// <summary>
        /// 输入码(联系人姓名转换后的拼音码)
        /// </summary>
        public string Input_Code
        {
            get
            {
                if (_Input_Code == null)
                {
                    return string.Empty;
                }
                return _Input_Code;
            }
            // Stored as set and not derived from Contact_Name, so renaming a contact leaves the
            // old input code in place until a caller updates it.
            set { _Input_Code = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                if (_Remark == null)
                {
                    return string.Empty;
                }
                return _Remark;
            }
            set { _Remark = value; }
        }
        /// <summary>
        /// 联系人分类编码
        /// </summary>
        public string Category_Code
        {
            get
            {
                if (_Category_Code == null)
                {
                    return string.Empty;
                }
                return _Category_Code;
            }
            // Links to SMSTelBookContactCategoryInfo.Category_Code by value only; no lookup or
            // existence check is made here.
            set { _Category_Code = value; }
        }
        /// <summary>
        /// 标记是哪个门店上传的联系人信息
        /// </summary>
        public string Shop_Code
        {
            get
            {
                if (_Shop_Code == null)
                {
                    return string.Empty;
                }
                return _Shop_Code;
            }
            // Independent of the category's own Shop_Code; a contact and its category may name
            // different shops.
            set { _Shop_Code = value; }
        }
        #endregion
        #region 实体克隆
        /// <summary>
        /// 克隆 
        /// </summary>
        /// <returns>实例返回值</returns>
        public SMSTelBookContactInfo Clone()
        {
            // Null strings reach the copy as string.Empty; RID is copied as a value.
            return new SMSTelBookContactInfo()
            {
                RID = this.RID,
                Contact_Name = this.Contact_Name,
                MobileNo = this.MobileNo,
                Input_Code = this.Input_Code,
                Remark = this.Remark,
                Category_Code = this.Category_Code,
                Shop_Code = this.Shop_Code
            };
        }
        #endregion
    }
}
