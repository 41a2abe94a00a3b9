/*
 * Lists member levels and handles the list actions posted to the page through the Act override of
 * BasePage_EditList_NoFresh. Paging actions reload rows ordered by Level_Value and render the
 * repeater into result; Del, Enable and Disable act on ids taken from customArg and report their
 * outcome as text in result. SqlCondition, RdCnt and result are base-class state shared between
 * these steps.
 */
#region " 引用命名空间 "
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using VA.Controls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.WebBase;
#endregion

namespace PRINENOR.Modules.BrideDor.basic
{
    public partial class memberlevel_editlist : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        private MemberLevelDict levelObj = new MemberLevelDict();

        #region " 页面事件 "

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The filter and search flag are reset only on the first request; postbacks keep
                // whatever values the base page holds.
                SqlCondition = String.Empty;
                IfSearch = false;
            }
        }


        #endregion

        #region "数据绑定"

        /// <summary>
        /// Fetches rows matching SqlCondition ordered by Level_Value ascending and binds them; on
        /// an exception it puts the message in result and returns false so Act skips rendering.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                string strOrder = "Level_Value ASC";
                DataTable dt = levelObj.GetDataList(SqlCondition, strOrder);
                BindData(dt);
                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }

        #endregion

        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if ((actName == "PageTo" || actName == "CompletePageTo"))
            {
                // Only CompletePageTo recounts the matching rows into RdCnt; plain PageTo reuses
                // the existing count.
                if (actName == "CompletePageTo")
                {
                    this.RdCnt = levelObj.GetDataListCnt(this.SqlCondition);
                }
                if (this.LoadMainData() == false)
                {
                    return;
                }
                // The repeater is rendered to markup text and returned in result rather than
                // through the normal page output.
                result = new VA.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string customArg1 = customArg.Split('$')[1];
                // customArg is expected as "ids$arg", where the ids part before the '$' is a
                // comma-separated list such as "A1,B2".
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    // An empty id list writes an ERROR line and ends the response instead of
                    // setting result.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] id = ids.Split(',');
                if (actName == "Del")
                {
                    #region
                    // Deletion takes one record per request, so a list with more than one id is
                    // refused, and the unsplit ids string passed to Delete is then a single code.
                    if (id.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string errorInfo = null;
                        if (levelObj.Delete(ids, out errorInfo) == false)
                        {
                            result = "删除失败：" + errorInfo;
                        }
                        else
                        {
                            result = "删除成功！";
                        }
                    }
                    catch (Exception ex)
                    {
                        result = "删除失败：" + ex.Message;
                    }
                    #endregion
                }
                else if (actName == "Enable")
                {
                    #region
                    int recordCntA = 0;
                    int recordCntB = 0;
                    // Each id is updated separately and an exception counts as a failure, so one
                    // bad id doesn't stop the rest; e.g. "3,7,9" with 7 failing reports 3
                    // selected, 2 succeeded, 1 failed.
                    foreach (string cid in id)
                    {
                        try
                        {
                            if (levelObj.UpdateStatus(cid, ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.Status.Enabled).ToString("d")) == false)
                            {
                                recordCntB++;
                            }
                            else
                            {
                                recordCntA++;
                            }
                        }
                        catch (Exception)
                        {
                            recordCntB++;
                        }
                    }
                    result = "操作完毕！共选中 " + id.Length + " 条记录，更新成功 " + recordCntA + " 条，失败 " + recordCntB + " 条！";
                    #endregion
                }
                else if (actName == "Disable")
                {
                    #region
                    // Same counting as Enable, but each record is set to the Disabled status.
                    int recordCntA = 0;
                    int recordCntB = 0;
                    foreach (string cid in id)
                    {
                        try
                        {
                            if (levelObj.UpdateStatus(cid, ((int)PRINENOR.Modules.BrideDor.Core.Enums.MemberLevel.Status.Disabled).ToString("d")) == false)
                            {
                                recordCntB++;
                            }
                            else
                            {
                                recordCntA++;
                            }
                        }
                        catch (Exception)
                        {
                            recordCntB++;
                        }
                    }
                    result = "操作完毕！共选中 " + id.Length + " 条记录，更新成功 " + recordCntA + " 条，失败 " + recordCntB + " 条！";
                    #endregion
                }
            }
        }

        
        /// <summary>
        /// Hands myRepeater to the base page through this override.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
    }
}
