/*
 * Backs a paged list of charge item categories whose user actions arrive through the base page's
 * Act override. Paging actions reload rows from ChargeItemCategoryDict using SqlCondition and
 * render myRepeater into result. Delete, enable and disable take the selected ids from customArg
 * and leave a summary message in result. On the first load the filter matches all rows and
 * IfSearch is turned off.
 */
using System;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using VA.Utils;

namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_category_editlist : BasePage_EditList_NoFresh
    {
        ChargeItemCategoryDict categoryObj = new ChargeItemCategoryDict();

        private void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Only set on the first load; later posts reuse the filter kept by the base page.
                base.SqlCondition = "1=1";
                 
                //默认不加载数据
                base.IfSearch = false;
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        private bool LoadMainData()
        {
            try
            {
                string orderBy = "Category_Code ASC";
                // Rows are always sorted by category code, and the filter is whatever SqlCondition
                // currently holds.
                System.Data.DataTable pagedt = categoryObj.GetDataList(SqlCondition, orderBy);
                BindData(pagedt);

                return true;
            }
            catch (Exception ex)
            {
                result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// CompletePageTo differs from PageTo only in refreshing the total count RdCnt before
        /// loading the rows. If loading fails, result already holds the error text and is left as
        /// it is.
        /// </summary>
        protected override void Act(string actName, string customArg,string pageIndex)
        {
            if (actName == "PageTo" || actName == "CompletePageTo") //重载数据
            {
                if (actName == "CompletePageTo")
                {
                    this.RdCnt = categoryObj.GetDataListCnt(SqlCondition); 
                }

                if (!LoadMainData())
                {
                    return;
                }
                result = new VA.Utils.Control().RenderControl(myRepeater);
                return; 
            }
            
            // For the remaining actions customArg has the form "ids$arg"; for example, "4,7$x"
            // gives ids "4,7" and idsAry {"4","7"}.
            string arg2 = customArg.Split('$')[1];
            string ids = customArg.Split('$')[0];   //客户端传递过来需要处理的ids [如果有多个：类似：1,2,3,4,5]
            if (ids.Length == 0)
            {
                Response.Write("ERROR|参数[ids]的长度为0!");
                Response.End();
            }
            string[] idsAry = ids.Split(',');

            if (actName == "Del")  //删除
            {
                // Delete accepts exactly one id, and the ids string is passed to Delete unchanged.
                if (idsAry.Length > 1)
                {
                    result = "每次只能选中一项进行删除！";
                    return;
                }

                try
                {
                    string errorMessage = null;
                    bool isDeled = categoryObj.Delete(ids, out errorMessage);
                    if (!isDeled)
                    {
                        result = "删除失败：" + errorMessage;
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
            }
            else if (actName == "Enable")  //启用
            {
                int sucCnt = 0;
                int errCnt = 0;
                // Each id is updated on its own, so one failure does not stop the rest. For
                // example, three ids with one false return are reported as 3 selected, 2 succeeded
                // and 1 failed.
                foreach (string id in idsAry)
                {
                    try
                    {
                        bool isEnabled = categoryObj.UpdateStatus(id, ((int)ChargeItemCategoryStatus.Enabled).ToString("d"));
                        if (!isEnabled)
                        {
                            errCnt++;
                            continue;
                        }
                        sucCnt++;
                    }
                    catch (Exception)
                    {
                        errCnt++;
                    }
                }
                result = "操作完毕！共选中 " + idsAry.Length + " 条记录，更新成功 " + sucCnt + " 条，失败 " + errCnt + " 条！";
            }
            else if (actName == "Disable")  //禁用
            {
                // Same per-id counting as Enable, writing the Disabled status value instead.
                int sucCnt = 0;
                int errCnt = 0;
                foreach (string id in idsAry)
                {
                    try
                    {
                        bool isDisabled = categoryObj.UpdateStatus(id, ((int)ChargeItemCategoryStatus.Disabled).ToString("d"));
                        if (!isDisabled)
                        {
                            errCnt++;
                            continue;
                        }
                        sucCnt++;
                    }
                    catch (Exception)
                    {
                        errCnt++;
                    }
                }
                result = "操作完毕！共选中 " + idsAry.Length + " 条记录，更新成功 " + sucCnt + " 条，失败 " + errCnt + " 条！";
            }

        }
        public string ShowEditIcon(string key, string isSysDefine)
        {
            // Rows whose Is_SysDefine equals the Yes value get no link. Every other row gets a
            // link that calls the client smodify function with its key.
            if (isSysDefine == ((int)DictDataIsSysDefine.Yes).ToString("d")) return "";  //系统自带项不允许删除和修改
            return "<a href=\"#\" onclick=\"javascript:smodify('" + key + "');\"><img src=\"/admin/icons/edit.png\" alt=\"修改\"/></a>";
        }

        public string ShowDeleteIcon(string key, string isSysDefine)
        {
            // Same rule as ShowEditIcon, but the link calls the client sdel function.
            if (isSysDefine == ((int)DictDataIsSysDefine.Yes).ToString("d")) return "";  //系统自带项不允许删除和修改
            return "<a href=\"#\" onclick=\"javascript:sdel('" + key + "');\"><img src=\"/admin/icons/delete.png\" alt=\"修改\"/></a>";
        }

       

        /// <summary>
        /// Hands the base page the repeater that this page binds its rows to and renders for
        /// paging.
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get { return this.myRepeater; }
        }
    }
}
