/*
 * Serves the add/edit form for a table zone and the AJAX saves behind it, with only a name to
 * edit. Page_Load sends an act of "add" or "update" to Add or Update, which read the posted zone
 * name, validate it and pass a TableZoneInfo to TableZone, replying through ResponseOk or
 * ResponseError. Without act, a zonecode query value puts the page into edit mode, and the first
 * load fills the name box and the hidden hfKey, which the update request later uses to find the
 * record.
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
    public partial class tablezone_edit : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        /// <summary>
        /// Model shared through the request: loaded for display in edit mode, replaced in Add and
        /// reloaded in Update.
        /// </summary>
        public TableZoneInfo tableZoneInfo = new TableZoneInfo();
        private TableZone tableZone = new TableZone();
        /// <summary>
        /// 0 for a new zone, 1 when zonecode is in the query string.
        /// </summary>
        public int flag; //操作类型
        private string zoneCode;

        #region " 页面事件 "
        protected void Page_Load(object sender, EventArgs e)
        {
            //处理ajax提交
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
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
                    // Unknown act values never set errorInfo, so this message is supplied before
                    // the error reply.
                    if (action != "add" && action != "update")
                        errorInfo = "未知的参数值：act=" + action;
                    ResponseError(errorInfo);
                }
                return;
            }

            zoneCode = context.GetStringFromQueryString("zonecode");
            if (!string.IsNullOrEmpty(zoneCode))
            {
                flag = 1; //编辑
            }


            if (!Page.IsPostBack)
            {
                if (flag == 1)
                {
                    tableZoneInfo = tableZone.GetEntity(zoneCode);
                    // An entity with an empty Zone_Code counts as not found and ends the response.
                    if (string.IsNullOrEmpty(tableZoneInfo.Zone_Code))
                    {
                        Response.Write("该记录不存在或已经删除!");
                        Response.End();
                    }
                    // The name is stored HTML-encoded, so it is decoded before display.
                    txtZoneName.Text = StringHelper.HtmlDecode(tableZoneInfo.Zone_Name);
                    hfKey.Value = tableZoneInfo.Zone_Code.ToString();//记录原代码
                }
            }
        }
        #endregion
        #region " 内部方法 "
        /// <summary>
        /// 添加餐区
        /// </summary>
        /// <param name="errorInfo">失败时的错误信息</param>
        /// <returns>是否添加成功</returns>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;
            //实例化model
            tableZoneInfo = new TableZoneInfo();

            try
            {
                // Add reads only the name from the form; Zone_Code is left unset on the new
                // entity.
                tableZoneInfo.Zone_Name = StringHelper.HtmlEncode((Request.Form["txtZoneName"]));


                // An empty name fails with a message in the "01|[field]message" validation format.
                if (string.IsNullOrEmpty(tableZoneInfo.Zone_Name))
                {
                    errorInfo = "01|[餐区名称]该项不能为空!";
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
                // New zones always start with DictDataStatus.Enabled, stored as its decimal number
                // text.
                tableZoneInfo.Status = ((int)PRINENOR.Modules.BrideDor.Core.Enums.DictDataStatus.Enabled).ToString("d");
                //开始添加
                string addError = null;
                bool isDone = tableZone.Add(tableZoneInfo, out addError);
                if (!isDone)
                {
                    errorInfo = addError;
                }

                return isDone;

            }
            catch (Exception ex)
            {
                errorInfo = "执行添加时发生异常：" + ex.Message;
                // Any exception from the business call is turned into a message instead of
                // escaping the AJAX handler.
                return false;
            }
        }
        /// <summary>
        /// 更新餐区
        /// </summary>
        /// <param name="errorInfo">失败时的错误信息</param>
        /// <returns>是否更新成功</returns>
        private bool Update(out string errorInfo)
        {
            errorInfo = string.Empty;
            // The original code comes from the hidden field set on the edit render.
            string old_TableZoneCode = Request.Form["hfKey"];
            string old_TableZoneName = null;

            //查询该记录的原始数据对象
            try
            {
                tableZoneInfo = tableZone.GetEntity(old_TableZoneCode);
            }
            catch (Exception ex)
            {
                errorInfo = "获取源数据失败：" + ex.Message;
                return false;
            }
            // The old name is kept before the form value overwrites it, since Update takes both.
            old_TableZoneName = tableZoneInfo.Zone_Name;

            #region 赋值
            try
            {
                tableZoneInfo.Zone_Name = StringHelper.HtmlEncode((Request.Form["txtZoneName"]));

                // The encoded name must be non-empty; nothing else is validated on update.
                if (string.IsNullOrEmpty(tableZoneInfo.Zone_Name))
                {
                    errorInfo = "01|[餐区名称]该项不能为空!";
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
                // The entity passed on is the stored one with only Zone_Name replaced.
                bool isDone = tableZone.Update(tableZoneInfo, old_TableZoneName, out updateError);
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
