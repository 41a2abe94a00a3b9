/*
 * Serializable holder for a member level row: a code, a name, a numeric level value, a default
 * flag and a status. Its string getters return "" in place of null.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    /// <summary>
    /// 会员级别字典
    /// </summary>
    [Serializable]
    public class MemberLevelDictInfo
    {
        /// <summary>
        /// Level_Code reads as "" until it is set, so two unset instances compare equal on it.
        /// </summary>
        private string _Level_Code;

        /// <summary>
        /// 级别代码
        /// </summary>
        public string Level_Code
        {
            get { return (_Level_Code == null) ? string.Empty : _Level_Code; }
            set { _Level_Code = value; }
        }
        private string _Level_Name;

        /// <summary>
        /// 级别名称
        /// </summary>
        public string Level_Name
        {
            get { return (_Level_Name == null) ? string.Empty : _Level_Name; }
            set { _Level_Name = value; }
        }
        /// <summary>
        /// Being a byte, the level value is limited to 0–255 and reads 0 until it is assigned.
        /// </summary>
        private byte _Level_Value;

        /// <summary>
        /// 级别值（越大级别越高）
        /// </summary>
        public byte Level_Value
        {
            get { return _Level_Value; }
            set { _Level_Value = value; }
        }
        /// <summary>
        /// Is_Default and Status are code strings; when unset they read as "", which equals no
        /// numeric code.
        /// </summary>
        private string _Is_Default;

        /// <summary>
        /// 是否默认级别（见 Enums.MemberLevel.IsDefault）
        /// </summary>
        public string Is_Default
        {
            get { return (_Is_Default == null) ? string.Empty : _Is_Default; }
            set { _Is_Default = value; }
        }
        private string _Status;

        /// <summary>
        /// 状态（见 Enums.MemberLevel.Status）
        /// </summary>
        public string Status
        {
            get { return (_Status == null) ? string.Empty : _Status; }
            set { _Status = value; }
        }
    }
}
