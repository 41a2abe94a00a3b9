/*
 * Holds one SMS address-book contact category as a serializable object whose string properties
 * never return null, with a Clone that copies every property into a new instance.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.SMS
{
    /// <summary>
    /// 通讯录联系人分类表
    /// </summary>
    [Serializable]
    public class SMSTelBookContactCategoryInfo
    {
        #region 实体属性定义
        /// <summary>
        /// All five fields are strings that start as null; each getter reports null as
        /// string.Empty.
        /// </summary>
        private string _Category_Code;
        private string _Category_Name;
        private string _Is_SysDefine;
        private string _Shop_Code;
        private string _Status;

        /// <summary>
        /// 分类编码
        /// 系统产生的，格式为：SMS_TCC+8位数流水
        /// 如：SMS_TCC00000001,SMS_TCC00000002…….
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
            // Nothing here generates or checks the code format described above; the setter stores
            // any string, including one that repeats another category's code.
            set { _Category_Code = value; }
        }
        /// <summary>
        /// 分类名称，如：VIP会员，内部员工等
        /// </summary>
        public string Category_Name
        {
            get
            {
                if (_Category_Name == null)
                {
                    return string.Empty;
                }
                return _Category_Name;
            }
            set { _Category_Name = value; }
        }
        /// <summary>
        /// 标记是否系统设定的分类
        /// </summary>
        public string Is_SysDefine
        {
            get
            {
                if (_Is_SysDefine == null)
                {
                    return string.Empty;
                }
                return _Is_SysDefine;
            }
            // Kept as a string, not a bool; no set of allowed values is defined here, so callers
            // decide which strings mean yes.
            set { _Is_SysDefine = value; }
        }
        /// <summary>
        /// 哪个门店创建的分类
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
            set { _Shop_Code = value; }
        }
        /// <summary>
        /// 标记此分类状态：’NORMAL’:正常/’DELETED’:删除
        /// </summary>
        public string Status
        {
            get
            {
                if (_Status == null)
                {
                    return string.Empty;
                }
                return _Status;
            }
            // Deletion is only a status value: the object stays fully usable, and nothing here
            // stops Status from being set back.
            set { _Status = value; }
        }
        #endregion
        #region 实体克隆
        /// <summary>
        /// 克隆 
        /// </summary>
        /// <returns>实例返回值</returns>
        public SMSTelBookContactCategoryInfo Clone()
        {
            // Copying through the getters turns null fields into string.Empty in the copy; strings
            // are immutable, so the two objects share no changeable state.
            return new SMSTelBookContactCategoryInfo()
            {
                Category_Code = this.Category_Code,
                Category_Name = this.Category_Name,
                Is_SysDefine = this.Is_SysDefine,
                Shop_Code = this.Shop_Code,
                Status = this.Status
            };
        }
        #endregion
    }
}
