/*
 * Serializable data holder for one preparation-method dictionary entry. It holds a code and a name
 * whose getters return an empty string in place of null, plus a Clone that copies both.
 */
using System;

namespace PRINENOR.Modules.BrideDor.Core.Model.Basic
{
    [Serializable]
    public class FoodMakeWayDictInfo
    {
        private string _MakeWay_Code;
        /// <summary>
        /// 加工方式编码([000]为全局加工配制方式(缺省菜特推荐方式);其它将是门店制备方式)
        /// </summary>
        public string MakeWay_Code
        {
            get { if (_MakeWay_Code == null) { return string.Empty; } return _MakeWay_Code; }
            set { _MakeWay_Code = value; }
        }
        private string _MakeWay_Name;
        /// <summary>
        /// 加工方式名称
        /// </summary>
        public string MakeWay_Name
        {
            get { if (_MakeWay_Name == null) { return string.Empty; } return _MakeWay_Name; }
            set { _MakeWay_Name = value; }
        }

        /// <summary>
        /// The copy reads through the getters, so a null field becomes string.Empty in the clone.
        /// Strings are immutable, so sharing them links nothing between the two objects.
        /// </summary>
        public FoodMakeWayDictInfo Clone()
        {
            return new FoodMakeWayDictInfo()
            {
            MakeWay_Code = MakeWay_Code, 
MakeWay_Name = MakeWay_Name

            };
        }
    }
}
