/*
 * Serves the add/edit form for a member level and the AJAX saves behind it. Page_Load first checks
 * the act query value: "add" or "update" calls Add or Update, which read Request.Form directly,
 * validate, and hand a MemberLevelDictInfo to MemberLevelDict, and the outcome goes back through
 * ResponseOk or ResponseError before normal rendering. Without act, a levelCode query value
 * switches the page into edit mode, and on the first load the record is fetched and copied into
 * the controls. The hidden hfKey field carries the original code from that render to the later
 * update request.
 */
#region " 引用命名空间 "
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Controls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.WebBase;
#endregion
namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class memberlevel_edit : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        /// <summary>
        /// Model shared by the whole request: filled from the database for display in edit mode,
        /// then replaced in Add or reloaded in Update before the form values are written into it.
        /// </summary>
        public MemberLevelDictInfo levelInfo = new MemberLevelDictInfo();
        private MemberLevelDict level = new MemberLevelDict();
        /// <summary>
        /// Stays 0 for a new record and becomes 1 when a levelCode query value is present; only 1
        /// triggers loading the existing record.
        /// </summary>
        public int flag; //操作类型
        private string levelCode;

        #region " 页面事件 "
        protected void Page_Load(object sender, EventArgs e)
        {
            //处理ajax提交
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
                // Lower-casing makes the act value case-insensitive, so "Add" and "ADD" reach the
                // same case.
                action = action.ToLower();

                bool isDone = false;   //标记当前操作是否已经完成
                string errorInfo = null;  //保存操作完成所返回的结果信息

                switch (action)
                {
                    #region 新建
                    case "add":
                        {
                            isDone = Add(out errorInfo);
                        }
                        break;
                    #endregion
                    #region 更新
                    case "update":
                        {
                            isDone = Update(out errorInfo);
                        }
                        break;
                    #endregion

                }

                if (isDone)
                {
                    ResponseOk();
                }
                else
                {
                    // Any act other than add or update leaves isDone false and errorInfo null, so
                    // the message is supplied here before reporting; a failed add or update keeps
                    // its own message.
                    if (action != "add" && action != "update")
                        errorInfo = "未知的参数值：act=" + action;
                    ResponseError(errorInfo);
                }
                return;
            }

            levelCode = context.GetStringFromQueryString("levelCode");
            if (!string.IsNullOrEmpty(levelCode))
            {
                flag = 1; //编辑
            }


            if (!Page.IsPostBack)
            {
                if (flag == 1)
                {
                    levelInfo = level.GetEntity(levelCode);
                    // An empty Level_Code on the returned entity is treated as a missing record,
                    // and the response is ended before any control is filled.
                    if (string.IsNullOrEmpty(levelInfo.Level_Code))
                    {
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }
                    this.txtLevelCode.Text = levelInfo.Level_Code;
                    // The code box is locked in edit mode; Update never reads it and locates the
                    // record through hfKey instead.
                    this.txtLevelCode.Enabled = false;
                    // Add and Update store the name HTML-encoded, so it is decoded before being
                    // placed back in the text box.
                    this.txtLevelName.Text =  StringHelper.HtmlDecode(levelInfo.Level_Name);
                    this.txtLevelValue.Text = levelInfo.Level_Value.ToString();
                    // Is_Default holds the enum's decimal number as text, so the enum value is
                    // converted the same way before comparing.
                    if (levelInfo.Is_Default == ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.IsDefault.Yes).ToString("d"))
                    {
                        ckbIsDefault.Checked = true;
                    }
                    else
                    {
                        ckbIsDefault.Checked = false;
                    }
                    
                    this.hfKey.Value = levelInfo.Level_Code.ToString();//记录原级别代码
                }
            }
        }
        #endregion

        #region " 内部方法 "
        /// <summary>
        /// 添加会员级别
        /// </summary>
        /// <param name="errorInfo">失败时的错误信息</param>
        /// <returns>是否添加成功</returns>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;
            //服务器级别软件受限功能
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2")
            {
                // When SoftInfo.SoftLevel is "1" or "2" the add is refused with the
                // GetSoftFunctionLimitNoteMsg text before any form value is read.
                errorInfo = GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName);
                return false;
            }
            //实例化model
            levelInfo = new MemberLevelDictInfo();

            try
            {
                levelInfo.Level_Code = Request.Form["txtLevelCode"];
                levelInfo.Level_Name = StringHelper.HtmlEncode((Request.Form["txtLevelName"]));
                try
                {
                    // Anything that is not a whole number from 0 to 255, including a missing
                    // field, makes byte.Parse throw and the value falls back to 0; for example
                    // "300" and "abc" both store 0.
                    levelInfo.Level_Value =byte.Parse(Request.Form["txtLevelValue"]);
                }
                catch (Exception)
                {
                    levelInfo.Level_Value = 0;
                }
                 // A checked checkbox posts a value under its name and an unchecked one posts
                 // nothing, so presence alone decides Yes or No.
                 string Is_Default = Request.Form["ckbIsDefault"];
                            if (!string.IsNullOrEmpty(Is_Default))
                            {
                                levelInfo.Is_Default =((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.IsDefault.Yes).ToString("d");
                            }
                            else
                            {
                                levelInfo.Is_Default = ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.IsDefault.No).ToString("d");
                            }
               
                // Validation errors use the form "01|message" with the field name in brackets,
                // unlike the unprefixed messages of other failures.
                if (string.IsNullOrEmpty(levelInfo.Level_Code))
                {
                    errorInfo = "01|[级别代码]该项不能为空!";
                    return false;
                }
                if (string.IsNullOrEmpty(levelInfo.Level_Name))
                {
                    errorInfo = "01|[级别名称]该项不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }
            try
            {
                // New levels always start with the Enabled status; the form offers no choice of
                // status.
                levelInfo.Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.Status.Enabled).ToString("d");
                //开始添加
                string addError = null;
                // When the business layer reports failure, its own message becomes errorInfo
                // unchanged.
                bool isDone = level.Add(levelInfo, out addError);
                if (!isDone)
                {
                    errorInfo = addError;
                }

                return isDone;

            }
            catch (Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 更新会员级别
        /// </summary>
        /// <param name="errorInfo">失败时的错误信息</param>
        /// <returns>是否更新成功</returns>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;
            //服务器级别软件受限功能
            if (SoftInfo.SoftLevel == "1" || SoftInfo.SoftLevel == "2")
            {
                errorInfo = GetSoftFunctionLimitNoteMsg(SoftInfo.SoftLevelName);
                return false;
            }
            // The original code comes from the hidden field written on the edit render, not from
            // the locked code box.
            string old_levelCode = Request.Form["hfKey"];
            string old_level_Name = null;

            //查询该记录的原始数据对象
            try
            {
                levelInfo = level.GetEntity(old_levelCode);
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }
            // The previous name is captured before the form values overwrite the entity, so Update
            // receives both old and new names.
            old_level_Name = levelInfo.Level_Name;

            #region 赋值
            try
            {
                levelInfo.Level_Name = StringHelper.HtmlEncode((Request.Form["txtLevelName"]));
                try
                {
                    // Same parsing rule as Add: out-of-range or non-numeric input stores 0.
                    levelInfo.Level_Value = byte.Parse(Request.Form["txtLevelValue"]);
                }
                catch (Exception)
                {
                    levelInfo.Level_Value = 0;
                }
                 string Is_Default = Request.Form["ckbIsDefault"];
                            if (!string.IsNullOrEmpty(Is_Default))
                            {
                                levelInfo.Is_Default = ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.IsDefault.Yes).ToString("d");
                            }
                            else
                            {
                                levelInfo.Is_Default = ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.IsDefault.No).ToString("d");
                            }

                // Only the name is required here because the code is never changed on update.
                if (string.IsNullOrEmpty(levelInfo.Level_Name))
                {
                    errorInfo = "01|[级别名称]该项不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }
            #endregion

            //进行更新
            try
            {
                string updateError = null;
                // levelInfo is the freshly loaded entity with only name, value and default flag
                // replaced, so its other fields, including Level_Code and Status, are passed to
                // Update as they were read.
                bool isDone = level.Update(levelInfo, old_level_Name, out updateError);
                if (!isDone)
                {
                    errorInfo = updateError;
                }

                return isDone;
            }
            catch (Exception ex)
            {
                errorInfo = "执行更新时发生异常：" + ex.Message;
                return false;
            }

        }
        #endregion
    }
}
