/*
 * Holds one unit dictionary record (RID, name and input code) as a serializable data object. The
 * string getters turn a null backing field into an empty string, and Clone builds a new instance
 * from the current property values.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    /// <summary>
    /// 单位字典
    /// </summary>
    [Serializable]
    public class UnitDictInfo
    {
        private int _RID;

        /// <summary>
        /// 记录ID
        /// </summary>
        public int RID
        {
            get { return _RID; }
            set { _RID = value; }
        }
        private string _Unit_Name;

        /// <summary>
        /// 单位名称
        /// </summary>
        public string Unit_Name
        {
            get { return (_Unit_Name == null) ? string.Empty : _Unit_Name; }
            set { _Unit_Name = value; }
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

        public UnitDictInfo Clone()
        {
            UnitDictInfo model = new UnitDictInfo();

            model.RID = this.RID;
            // Copying through the getters means a null name or input code arrives in the copy as
            // an empty string.
            model.Unit_Name = this.Unit_Name;
            model.Input_Code = this.Input_Code;
            
            return model;
        }
    }
}
