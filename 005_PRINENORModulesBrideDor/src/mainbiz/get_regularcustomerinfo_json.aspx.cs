/*
 * Looks up a customer of the current shop by the mobile number in the query string and writes a
 * flat JSON object with the mobile number, name and address, or an empty body when no customer
 * matches. Page_Load reads the parameter and passes it to LoadData, which queries the business
 * layer and builds the JSON text by hand. Any exception during the lookup replaces the response
 * with the word "error".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.mainbiz
{
    /// <summary>
    /// 根据手机号返回JSON格式的会员信息
    /// </summary>
    public class get_regularcustomerinfo_json : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The "mobileno" parameter is required, because Trim is called on it directly.
            string mobileNo = Request.QueryString["mobileno"].Trim();

            string data = String.Empty;
            try
            {
                data = LoadData(mobileNo);
            }
            catch (Exception)
            {
                // Response.End stops the request here, so the write of the still-empty data after
                // the catch only runs on success.
                Response.Write("error");
                Response.End();
            }
            Response.Write(data);
            Response.End();
        }

        private string LoadData(string mobileNo)
        {
            Core.Business.Customer.RegularCustomer regularCustomer = new Core.Business.Customer.RegularCustomer();
            Core.Model.Customer.RegularCustomerInfo regularCustomerInfo = null;
            regularCustomerInfo = regularCustomer.GetEntityByMobile(this.ShopCode, mobileNo);
            // A record with an empty MobileNo counts as not found, and the caller then writes an
            // empty body.
            if (null == regularCustomerInfo || String.IsNullOrEmpty(regularCustomerInfo.MobileNo))
            {
                return "";
            }

            Dictionary<string, string> dicItemList = new Dictionary<string, string>();
            dicItemList.Add("MobileNo", regularCustomerInfo.MobileNo);
            dicItemList.Add("Customer_Name", regularCustomerInfo.Customer_Name);
            dicItemList.Add("Address", regularCustomerInfo.Address);

            List<string> listAllItemJson = new List<string>();
            foreach (string key in dicItemList.Keys)
            {
                string value = "";
                // Every key comes from this same dictionary, so the lookup finds it and the throw
                // is not reached here.
                if (!dicItemList.TryGetValue(key, out value))
                {
                    throw new Exception("没有找到" + key + "的值！");
                }
                string itemKeyJson = @"""" + key + @"""";
                // JavaScriptStringEncode escapes quotes, backslashes and control characters so the
                // value fits inside a JSON string, and a null field becomes an empty string.
                string itemValueJson = @"""" + HttpUtility.JavaScriptStringEncode(value) + @"""";
                listAllItemJson.Add(itemKeyJson + ":" + itemValueJson);
            }
            string[] itemsJsonArray = listAllItemJson.ToArray();
            // With three fields the result looks like
            // {"MobileNo":"123","Customer_Name":"A","Address":""}.
            string returnValue = @"{" + string.Join(",", itemsJsonArray) + @"}";

            return returnValue;
        }
    }
}
