/*
 * Lists table zones ordered by Zone_Code and carries out the list actions that reach the Act
 * override of BasePage_EditList_NoFresh. PageTo and CompletePageTo reload and render the rows into
 * result, with CompletePageTo also refreshing RdCnt; Del removes one selected zone, and Enable and
 * Disable change the status of every selected zone using DictDataStatus values. Results come back
 * as text in the base-class result field.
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
    public partial class tablezone_editlist : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh
    {
        private TableZone tableZone = new TableZone();

        #region " 页面事件 "
        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // On the first request the filter is set to "1>0", a condition true for every row,
                // and search mode is off; postbacks keep the stored values.
                SqlCondition = "1>0";
                IfSearch = false;
            }
        }
        #endregion

        #region "数据绑定"
        /// <summary>
        /// Loads the rows matching SqlCondition by ascending Zone_Code and binds them; an exception
        /// leaves its message in result and returns false.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                string strOrder = "Zone_Code ASC";
                DataTable dt = tableZone.GetDataList(SqlCondition, strOrder);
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
                if (actName == "CompletePageTo")
                {
                    // A full page-to also recounts the matching rows so RdCnt matches the current
                    // filter.
                    this.RdCnt = tableZone.GetDataListCnt(this.SqlCondition);
                }
                if (this.LoadMainData() == false)
                {
                    return;
                }
                // The rendered repeater markup is returned as text in result.
                result = new VA.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string customArg1 = customArg.Split('$')[1];
                // The id list is the part of customArg before '$', with ids separated by commas.
                string ids = customArg.Split('$')[0];
                if (ids.Length == 0)
                {
                    // With no ids the response carries an ERROR line and ends at once.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
                string[] id = ids.Split(',');
                if (actName == "Del")
                {
                    #region
                    // Deletion is limited to one zone per request, so the whole ids string is a
                    // single code when Delete is called.
                    if (id.Length > 1)
                    {
                        result = "每次只能选中一项进行删除！";
                        return;
                    }
                    try
                    {
                        string errorInfo = null;
                        if (tableZone.Delete(ids, out errorInfo) == false)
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
                    // Each selected zone is enabled on its own, counting a false return or an
                    // exception as a failure; with ids "1,2" and one failure the message reports 2
                    // selected, 1 succeeded, 1 failed.
                    foreach (string cid in id)
                    {
                        try
                        {
                            if (tableZone.UpdateStatus(cid, ((int)PRINENOR.Modules.BrideDor.Core.Enums.DictDataStatus.Enabled).ToString("d")) == false)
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
                    // Counts successes and failures the same way as Enable.
                    int recordCntA = 0;
                    int recordCntB = 0;
                    foreach (string cid in id)
                    {
                        try
                        {
                            // Disable writes the Disabled code; Enable writes the Enabled code
                            // from the same enum.
                            if (tableZone.UpdateStatus(cid, ((int)PRINENOR.Modules.BrideDor.Core.Enums.DictDataStatus.Disabled).ToString("d")) == false)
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
        /// Gives the base page myRepeater through this override.
        /// </summary>
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
    }
}
