/*
 * Shows the change records of one order and lets staff confirm a pending change or delete one of
 * its items. Page_Load first checks for an act parameter: "del" and "check" run Delete or Check
 * and answer through ResponseOk or ResponseError without rendering the page, and an unknown act
 * gets an error reply. Otherwise the orderno parameter is required; it goes into hfKey and, on
 * first load, into SqlCondition. The list itself is fetched unpaged through Act when the client
 * asks for PageTo or CompletePageTo.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using VA.Utils;
using PRINENOR.Modules.BrideDor.WebBase;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    public class order_change_list:BasePage_EditList_NoFresh
	{
		
		protected HtmlForm Form1;
        protected Repeater myRepeater;
        protected HiddenField hfKey;
        protected HiddenField hfTableNo;

        Order order = new Order();
        private string orderNo = null;

        #region 页面事件
        private void Page_Load(object sender, System.EventArgs e)
		{
            string act = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(act))
            {
                // Lowercased so that values such as "DEL" or "Check" match the cases.
                act = act.ToLower();

                bool ifAct = false;
                string actError = null;
                switch (act)
                {
                    case "del":
                        ifAct = Delete( out actError);
                        break;
                    case "check":
                        ifAct = Check(out actError);
                        break;
                }
                if (ifAct)
                {
                    ResponseOk();
                    return;
                }
                else
                {
                    // An empty message is reported as an unknown act value.
                    if (string.IsNullOrEmpty(actError))
                    {
                        actError = "未知的参数值：act=" + act;
                    }

                    this.ResponseError(actError);
                    return;
                }
            }

            // A missing or empty orderno writes a message and ends the response, so the lines
            // below run only with an order number.
            orderNo = SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("orderno"));
            if (String.IsNullOrEmpty(orderNo))
            {
                Response.Write("参数[orderno]的值无效！");
                Response.End();               
            }
            // hfKey sends the order number back with the form, where Check reads it from
            // Request.Form.
            hfKey.Value = orderNo;

            if (!this.Page.IsPostBack)
			{
                IfSearch = false;
                // Quotes are doubled so the order number fits in the SQL string literal.
                SqlCondition = "ORDER_NO='" + orderNo.Replace("'", "''") + "'";
            }      
		}

        /// <summary>
        /// Binds every change row for the order, newest RID first, with no paging; an exception
        /// message goes into result and the method returns false.
        /// </summary>
        private bool LoadMainData()
        {
            try
            {              
                string sortExpression = "RID DESC";
                DataTable dt = order.GetOrderChangeDataList(SqlCondition, sortExpression);
                base.BindData(dt);
                return true;
            }
            catch (Exception e)
            {
                result = "绑定数据时发生异常：" + e.Message;
                return false;
            }

        }

        /// <summary>
        /// Both paging act names rebind and render the whole list; any other act only checks that
        /// the ids part of customArg, before "$", is not empty.
        /// </summary>
        protected override void Act(string actName, string customArg, string pageIndex)
        {
            if (actName == "PageTo"
                || actName == "CompletePageTo")
            {
                if (!LoadMainData())
                {
                    return;
                }
                result = new Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                string arg2 = customArg.Split('$')[1];
                string ids = customArg.Split('$')[0];

                if (ids.Length == 0)
                {
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                }
            }       
        }
        /// <summary>
        /// changeid and itemid in the query string identify the change record and its item.
        /// int.Parse runs before the try, so a missing or non-numeric value throws here instead of
        /// being returned through errorInfo.
        /// </summary>
        private bool Delete( out string errorInfo)
        {
            errorInfo = string.Empty;

            string key = Request.Form[hfKey.UniqueID];
            int ridOfMaster = int.Parse( Request.QueryString["changeid"]);
            int ridOfItem = int.Parse( Request.QueryString["itemid"]);

            try
            {
                DateTime czsj = DateTime.Now;
                string czrID = this.EmployeeID;
                string czrXM = this.EmployeeName;
                string actError = null;

                if (order.DeleteOrderChangeItem(ridOfMaster, ridOfItem, out actError))
                {
                    return true;
                }
                else
                {
                    errorInfo = actError;
                    return false;
                }
            }
            catch (Exception exp)
            {
                errorInfo = "执行时发生异常：" + exp.Message;
                return false;
            }
        }

        /// <summary>
        /// Confirms the change record given by rid for the order in hfKey and passes the current
        /// time and employee as the confirmer; a refusal comes back through actError.
        /// </summary>
        private bool Check(out string errorInfo)
        {
            errorInfo = string.Empty;

            string key = Request.Form[hfKey.UniqueID];
            int ridOfMaster = int.Parse(Request.QueryString["rid"]);
      
            try
            {
                DateTime czsj = DateTime.Now;
                string czrID = this.EmployeeID;
                string czrXM = this.EmployeeName;
                  string actError = null;

                if (order.CheckOrderChanges(key, ridOfMaster, czsj, czrID, czrXM, out actError))
                {
                    return true;
                }
                else
                {
                    errorInfo = actError;
                    return false;
                }
            }
            catch (Exception exp)
            {
                errorInfo = "执行时发生异常：" + exp.Message;
                return false;
            }
        }

        #endregion

        #region 显示控制
        /// <summary>
        /// The confirm button is shown only while the change is in NewApply status and calls the
        /// page script check with the master id.
        /// </summary>
        protected string ShowConfirmButton(string masterID, string bizStatus)
        {
            if (bizStatus == ((int)Core.Enums.Order.OrderChangeBizStatus.NewApply).ToString("d"))
            {
                return "<input type=\"button\" class=\"btn\" value=\"确认\" onclick=\"check('" + masterID + "');\" />";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Only NewApply changes get a delete button. The item name is JavaScript-escaped and then
        /// HTML-attribute-encoded so it fits inside the quoted onclick argument; masterID and
        /// itemID are inserted as given.
        /// </summary>
        protected string ShowDeleteButton(string itemName, string masterID, string itemID, string bizStatus)
        {
            if (bizStatus == ((int)Core.Enums.Order.OrderChangeBizStatus.NewApply).ToString("d"))
            {
                return "<input type=\"button\" class=\"btn\" value=\"删除\" onclick=\"del('" + System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.JavaScriptStringEncode(itemName)) + "','" + masterID + "','"+itemID+"');\" />";
            }
            else
            {
                return "";
            }
        }


        #endregion

        #region 重载抽象属性
        protected override Repeater RpMainData
        {
            get { return myRepeater; }
        }
        #endregion
    }
}
