/*
 * Serializable data holder for one table zone: its code, name, status and shop. Each is a string
 * whose getter returns string.Empty instead of null, and a Clone copies all four.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    [Serializable]
    public class TableZoneInfo
    {
        private string _Zone_Code;
        /// <summary>
        /// 区域编码
        /// </summary>
        public string Zone_Code
        {
            get { if (_Zone_Code == null) { return string.Empty; } return _Zone_Code; }
            set { _Zone_Code = value; }
        }
        private string _Zone_Name;
        /// <summary>
        /// 区域名称
        /// </summary>
        public string Zone_Name
        {
            get { if (_Zone_Name == null) { return string.Empty; } return _Zone_Name; }
            set { _Zone_Name = value; }
        }
        private string _Status;
        /// <summary>
        /// 状态
        /// </summary>
        public string Status
        {
            get { if (_Status == null) { return string.Empty; } return _Status; }
            set { _Status = value; }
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
        /// The clone is filled from the getters, so null fields become empty strings in the copy. A
        /// property added later must also be listed here to be copied.
        /// </summary>
        public TableZoneInfo Clone()
        {
            return new TableZoneInfo()
            {
            Zone_Code = Zone_Code, 
Zone_Name = Zone_Name, 
Status = Status, 
Shop_Code = Shop_Code

            };
        }
    }
}
