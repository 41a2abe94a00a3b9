/*
 * Moves an order to another table. On the first request for orderno, it loads the order and shows
 * its current table and guest count read-only. It also keeps the order number in hfKey and lists
 * candidate tables in the repeater. The save post (act=save) reads hfKey and the selected rdTable
 * value and passes both to Order.ChangeTable, answering through ResponseOk or ResponseError. Other
 * act values are reported as unknown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using PRINENOR.Modules.BrideDor.Core;
using VA.Utils;

using PRINENOR.Modules.BrideDor.Core.SystemInfo;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business;
using PRINENOR.Modules.BrideDor.Core.Model.Basic;
using PRINENOR.Modules.BrideDor.Core.Business.Basic;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class order_changetable : PRINENOR.Modules.BrideDor.WebBase.BasePage_Edit
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.TextBox txtOldTableNo;
        protected System.Web.UI.WebControls.HiddenField hfOldTableNo;
        protected System.Web.UI.WebControls.TextBox txtCustomerQuantity;
        protected System.Web.UI.WebControls.Repeater myRepeater;
        protected System.Web.UI.WebControls.HiddenField hfKey;

        Order order = new Order();  //业务类实例化

        /// <summary>
        /// Holds the order loaded on the first request. BindTables reads it, so it must be set
        /// before BindTables is called.
        /// </summary>
        OrderInfo orderInfo = null; //主管订单记录

        #region override
        protected void Page_Load(object sender, EventArgs e)
        {
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                #region 1.临时保存或保存
                // Lowercased so act matching is case-insensitive.
                act = act.ToLower();
                bool result = false;
                string errorInfo = null;
                switch (act)
                {
                    case "save":
                        {
                            result = this.Save(out errorInfo);
                        }
                        break;
                }

                if (result)
                {
                    this.ResponseOk();
                }
                else
                {
                    // An act other than save leaves result false and is reported with the
                    // unknown-value message.
                    if (act != "save")
                        errorInfo = "未知的参数值：act=" + act;

                    this.ResponseError(errorInfo);
                }
                #endregion
            }
            else
            {
                #region 获取并校验页面参数
                string keyno = Request.QueryString["orderno"];
                if (string.IsNullOrEmpty(keyno))
                {
                    this.Response.Write("参数[orderno]的值无效！");
                    // Response.End stops processing when orderno is missing or empty.
                    this.Response.End();
                }
                #endregion

                if (!this.Page.IsPostBack)
                {
                    orderInfo = order.GetEntity(keyno, true);
                    // An entity with an empty Order_No is handled like a missing record.
                    if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                    {
                        this.Response.Write("该记录不存在或已删除！");
                        this.Response.End();
                    }

                    this.txtOldTableNo.Text = orderInfo.Table_No;
                    this.hfOldTableNo.Value = orderInfo.Table_No;
                    this.txtOldTableNo.Enabled = false;

                    this.txtCustomerQuantity.Text = orderInfo.Customer_Quantity.ToString();
                    this.txtCustomerQuantity.Enabled = false;

                    this.hfKey.Value = orderInfo.Order_No;

                    // Runs after orderInfo is loaded, because the table filter excludes the
                    // order's current Table_No.
                    BindTables();
                }
            }
        }
        #endregion

        /// <summary>
        /// 绑定桌台
        /// </summary>
        private void BindTables()
        {
            PRINENOR.Modules.BrideDor.Core.Business.Basic.Table tableObj = new PRINENOR.Modules.BrideDor.Core.Business.Basic.Table();
            // Candidates are this shop's tables, other than the current one, whose business status
            // is Free and whose status is Enabled. Enum values are written as decimal integers.
            // Single quotes in the two string values are doubled so they stay inside the SQL
            // literals; a shop code O'K becomes 'O''K'.
            string where = "Shop_Code='" + (ShopCode ?? string.Empty).Replace("'", "''") + "' AND Table_No<>'" + (orderInfo.Table_No ?? string.Empty).Replace("'", "''") + "' AND Table_Biz_Status='" + ((int)TableBizStatus.Free).ToString("d") + "' AND Table_Status='" + ((int)DictDataStatus.Enabled).ToString("d") + "'";
            // Grouped by zone, then by table number within each zone.
            string orderby = "Zone_Code ASC, Table_No ASC";

            DataTable dtbTableData = tableObj.GetDataList(where, orderby);

            this.myRepeater.DataSource = dtbTableData;
            this.myRepeater.DataBind();
        }

        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="errorInfo">错误信息</param>
        /// <returns></returns>
        private bool Save(out string errorInfo)
        {
            #region 1.接收并验证表单数据
            errorInfo = string.Empty;
            // Order number posted back from the hidden field filled on first load.
            string orderNo = Request.Form["hfKey"];
            #endregion

            #region 2.换台(主订单)
            string newTableNo = string.Empty;
            try
            {
                // The chosen table comes from the posted rdTable field. A missing or empty value
                // returns an error prefixed "01|" before any update.
                newTableNo = Request.Form["rdTable"];
                if (string.IsNullOrEmpty(newTableNo))
                {
                    errorInfo = "01|新台号不能为空!";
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
                string s_errorinfo = null;
                // ChangeTable returns false with its own message on a business failure, and that
                // message is returned as is. Exceptions are wrapped with a fixed prefix.
                bool result = order.ChangeTable(orderNo, newTableNo, out s_errorinfo);
                if (result)
                {
                    return true;
                }
                else
                {
                    errorInfo = s_errorinfo;
                    return false;
                }
            }
            catch (Exception ex)
            {
                errorInfo = "执行更新时发生异常：" + ex.Message;
                return false;
            }
            #endregion
        }
    }
}
