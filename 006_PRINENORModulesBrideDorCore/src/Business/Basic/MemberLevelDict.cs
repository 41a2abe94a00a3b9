/*
 * Applies the member level rules on top of the data-access class of the same name, reached through
 * levelObj. Add and Update check that codes and names are not already taken, Delete refuses a
 * level that still has members, and the rest pass straight through. A rule failure returns false
 * with errorMsg set. Any exception from the data layer is rethrown as an Exception whose message
 * starts with the class path and the method name.
 */
using System;
using System.Data;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;

namespace PRINENOR.Modules.BrideDor.Core.Business.Basic
{
    /// <summary>
    /// 类名：MemberLevelDict
    /// 描述：PRINENOR.Modules.BrideDor.Core.Business.Basic.MemberLevelDict
    /// </summary>
    public class MemberLevelDict
    {
        private const string CODE_PATH = "Core.MemberLevelDict.";

        private PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.MemberLevelDict levelObj;

        public MemberLevelDict()
        {
            levelObj = new PRINENOR.Modules.BrideDor.Core.DataAccess.Basic.MemberLevelDict();
        }

        private static string IsDefaultYes
        {
            // Format "d" gives the enum's number as decimal digits, which is the form Is_Default
            // is compared in.
            get { return ((int)Enums.MemberLevel.IsDefault.Yes).ToString("d"); }
        }

        private static string IsDefaultNo
        {
            get { return ((int)Enums.MemberLevel.IsDefault.No).ToString("d"); }
        }

        /// <summary>
        /// 添加会员级别；级别代码与名称均不能重复。设为默认级别时，其余级别改为非默认。
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Add(MemberLevelDictInfo entity, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // The data layer returns an empty entity instead of null for an unknown code, so a
                // non-empty Level_Code means the code is already taken.
                if (!string.IsNullOrEmpty(levelObj.GetEntity(entity.Level_Code).Level_Code))
                {
                    errorMsg = "系统中已经存在代码为[" + entity.Level_Code + "]的会员级别！";
                    return false;
                }
                if (levelObj.ExistsByName(entity.Level_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Level_Name + "]的会员级别！";
                    return false;
                }
                // The insert comes first, and defaults are cleared only after it succeeds, so a
                // failed insert leaves the current default in place. If Insert returns false,
                // errorMsg is still null.
                bool result = levelObj.Insert(entity);
                if (result && entity.Is_Default == IsDefaultYes)
                {
                    levelObj.ClearDefault(entity.Level_Code, IsDefaultNo);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Add(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 删除会员级别；仍有会员属于该级别时不能删除。
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Delete(string level_Code, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // Checked before anything is deleted: a level with, say, 3 members returns false
                // with the message, and nothing is removed.
                int memberCnt = levelObj.GetMemberCnt(level_Code);
                if (memberCnt > 0)
                {
                    errorMsg = "存在属于该级别的会员！";
                    return false;
                }
                // When no member belongs to the level, the data layer's delete result is returned
                // and errorMsg stays null.
                return levelObj.Delete(level_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Delete(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 更新会员级别（按 Level_Code）
        /// </summary>
        /// <returns>有错误：返回False，无错误：返回True</returns>
        public bool Update(MemberLevelDictInfo entity, string oldName, out string errorMsg, params object[] args)
        {
            errorMsg = null;
            try
            {
                // The name check runs only when the name changed, so saving a level under its own
                // name doesn't collide with itself. Renaming it to another level's name is
                // refused.
                if (entity.Level_Name != oldName && levelObj.ExistsByName(entity.Level_Name))
                {
                    errorMsg = "系统中已经存在名称为[" + entity.Level_Name + "]的会员级别！";
                    return false;
                }
                // The update is keyed by Level_Code, which is not checked here. After a successful
                // update with Is_Default set to yes, defaults are cleared the same way as in Add.
                bool result = levelObj.Update(entity);
                if (result && entity.Is_Default == IsDefaultYes)
                {
                    levelObj.ClearDefault(entity.Level_Code, IsDefaultNo);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "Update(...):" + ex.Message);
            }
        }

        /// <summary>
        /// Passes key and value to the data layer unchanged, with no rule check.
        /// </summary>
        public bool UpdateStatus(string key, string value)
        {
            try
            {
                return levelObj.UpdateStatus(key, value);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "UpdateStatus(...):" + ex.Message);
            }
        }

        /// <summary>
        /// 取得会员级别；不存在时返回空实体（Level_Code 为空）
        /// </summary>
        public MemberLevelDictInfo GetEntity(string level_Code)
        {
            try
            {
                return levelObj.GetEntity(level_Code);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetEntity(...):" + ex.Message);
            }
        }

        public DataTable GetDataList(string sqlFilter, string orderBy)
        {
            try
            {
                return levelObj.GetDataList(sqlFilter, orderBy);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataList(...):" + ex.Message);
            }
        }

        public int GetDataListCnt(string sqlFilter)
        {
            try
            {
                return levelObj.GetDataListCnt(sqlFilter);
            }
            catch (Exception ex)
            {
                throw new Exception(CODE_PATH + "GetDataListCnt(...):" + ex.Message);
            }
        }
    }
}
