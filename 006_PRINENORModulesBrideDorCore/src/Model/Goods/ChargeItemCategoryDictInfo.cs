/*
 * Holds one entry of a charge-item category dictionary as five string properties, each reading a
 * null field back as string.Empty, with no validation or derived values.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Goods
{
    /// <summary>
    /// 收费项目分类字典
    /// </summary>
    [Serializable]
    public class ChargeItemCategoryDictInfo
    {
        private string _Category_Code;
        private string _Category_Name;
        private string _Item_Type;
        private string _Is_SysDefine;
        private string _Status;

        public string Category_Code
        {
            // A null or never-set code reads as "", so comparisons and lookups against it see an
            // empty string rather than null.
            get { return (_Category_Code == null) ? string.Empty : _Category_Code; }
            set { _Category_Code = value; }
        }
        public string Category_Name
        {
            get { return (_Category_Name == null) ? string.Empty : _Category_Name; }
            set { _Category_Name = value; }
        }
        public string Item_Type
        {
            get { return (_Item_Type == null) ? string.Empty : _Item_Type; }
            set { _Item_Type = value; }
        }
        public string Is_SysDefine
        {
            get { return (_Is_SysDefine == null) ? string.Empty : _Is_SysDefine; }
            set { _Is_SysDefine = value; }
        }
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
    }
}
