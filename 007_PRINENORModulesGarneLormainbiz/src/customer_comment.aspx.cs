/*
 * Serves the customer's comment form for a dining order in two modes. When the act query value is
 * present, the request is a submission: Page_Load sends act=add to Add. Add reads the posted
 * fields, builds a CommentInfo with one CommentItemInfo per posted dish, and saves it through the
 * Comment business object. The result goes back through ResponseOk or ResponseError. Without act,
 * the first GET takes the order number from the CUSTOMER_CREATEORDER_SESSIONINFO cookie and loads
 * that order. It writes the order, sequence and table numbers into hidden fields that the form
 * later posts to Add, and loads any existing comment into commentInfo for the markup.
 */
using System;
using System.Collections.Generic;
using System.Web;

using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.Core.Model.MainBiz;
using PRINENOR.Modules.BrideDor.Core.Business.MainBiz;
using Order = PRINENOR.Modules.BrideDor.Core.Business.MainBiz.Order;

namespace PRINENOR.Modules.GarneLor.mainbiz
{
    /// <summary>
    /// 生成/编辑餐饮订单评论
    /// </summary>
    public partial class customer_comment : PRINENOR.Modules.BrideDor.WebBase.BasePage_EditList_NoFresh_Customer
    {
        /// <summary>
        /// Business objects for the order lookup on first load and for the save in Add; each page
        /// instance creates its own pair.
        /// </summary>
        private Order order = new Order();
        private Comment comment = new Comment();

        /// <summary>
        /// 订单信息
        /// </summary>
        protected OrderInfo orderInfo;
        /// <summary>
        /// 评论信息
        /// </summary>
        protected CommentInfo commentInfo;
        /// <summary>
        /// 餐台编号
        /// </summary>
        public string tableNo;
        /// <summary>
        /// 客户手机
        /// </summary>
        public string mobileNo;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Any non-empty act counts as a submission, and this branch returns before the
            // first-load code below.
            string action = Request.QueryString["act"];
            if (!string.IsNullOrEmpty(action))
            {
                // Lower-cased so that values such as Add or ADD match the case label.
                action = action.ToLower();
                bool done = false;
                string errorInfo = null;

                // Only "add" does work; any other value leaves done false and errorInfo null, and
                // that null is what ResponseError receives.
                switch (action)
                {
                    case "add":
                        done = Add(out errorInfo);
                        break;
                }

                if (done)
                {
                    ResponseOk();
                }
                else
                {
                    if (string.IsNullOrEmpty(action))
                        errorInfo = "未知的参数值：act=" + action;
                    ResponseError(errorInfo);
                }
                return;
            }

            // First GET only; a postback without act loads nothing, so orderInfo and commentInfo
            // stay null on that request.
            if (!Page.IsPostBack)
            {
                // The session cookie must carry a TableNo. If the cookie is missing or TableNo is
                // empty, the customer is redirected to ../default.aspx and the request ends.
                HttpCookie orderSessionCookie = Request.Cookies["CUSTOMER_CREATEORDER_SESSIONINFO"];
                if (orderSessionCookie == null || string.IsNullOrEmpty(orderSessionCookie["TableNo"]))
                {
                    Response.Redirect("../default.aspx", true);
                    return;
                }

                string orderNo = orderSessionCookie["OrderNo"];
                // Response.End stops the request here, so GetEntity below only ever sees a
                // non-empty order number.
                if (string.IsNullOrEmpty(orderNo))
                {
                    Response.Write("[orderNo]的值无效！");
                    Response.End();
                }
                // A null entity and an entity with an empty Order_No are both treated as a missing
                // order.
                orderInfo = this.order.GetEntity(orderNo, true);
                if (orderInfo == null || string.IsNullOrEmpty(orderInfo.Order_No))
                {
                    Response.Write("该记录不存在或已删除！");
                    Response.End();
                }
                tableNo = orderInfo.Table_No;
                mobileNo = orderInfo.MobileNo;

                // These hidden fields post back as hfKey, hfOrderSequenceNo and hfTableNo, and Add
                // copies them into the new comment's order keys.
                hfKey.Value = orderInfo.Order_No;
                hfOrderSequenceNo.Value = orderInfo.Order_SequenceNo;
                hfTableNo.Value = orderInfo.Table_No;
                // Looks up the comment already stored for this order, if one exists, so the markup
                // can show it.
                commentInfo = this.comment.GetEntityByOrderNo(orderInfo.Order_No);
            }
        }

        /// <summary>
        /// Builds and saves one comment from the posted form. Returns true on success. On failure,
        /// errorInfo holds one of three things: a validation message, an exception message with a
        /// stage prefix, or the text returned by Comment.Add.
        /// </summary>
        private bool Add(out string errorInfo)
        {
            errorInfo = string.Empty;

            CommentInfo newInfo = new CommentInfo();
            string sTableNo = string.Empty;
            string sOrderSequenceNo = string.Empty;
            string sOrderNo = string.Empty;
            string sCustomerName = string.Empty;
            string sMobileNo = string.Empty;

            string sScore = string.Empty;
            string sService = string.Empty;
            string sWaittime = string.Empty;
            string sRemark = string.Empty;
            string sIP = string.Empty;

            List<CommentItemInfo> itemList = new List<CommentItemInfo>();

            try
            {
                // The client address is stored with the comment as Comment_IP.
                sIP= PRINENOR.Utils.Net.GetClientIP();

                sTableNo = Request.Form["hfTableNo"];
                sOrderSequenceNo= Request.Form["hfOrderSequenceNo"];
                sOrderNo = Request.Form["hfKey"];
                sCustomerName = Request.Form["txtCustomerName"];
                sMobileNo = Request.Form["txtMobileNo"];

                sScore = Request.Form["rdScore"];
                sService = Request.Form["rdService"];
                sWaittime = Request.Form["rdWaittime"];
                // Only the remark is HTML-encoded; the other posted strings are stored exactly as
                // received.
                sRemark = PRINENOR.Utils.StringHelper.HtmlEncode(Request.Form["txtRemark"]);

                // Each dish field arrives as a single comma-joined value, so index i across all
                // these arrays describes the same dish. A missing field makes Split throw, and the
                // catch below reports it.
                string[] arTypes = Request.Form["hfItemType"].Split(',');
                string[] arCategorys = Request.Form["hfItemCategory"].Split(',');
                string[] arItemNames = Request.Form["hfItemName"].Split(',');
                string[] arItemCodes = Request.Form["hfItemCode"].Split(',');
                string[] arUnits = Request.Form["hfUnit"].Split(',');
                string[] arPrices = Request.Form["hfPrice"].Split(',');
                string[] arQuantities = Request.Form["hfQuantity"].Split(',');
                string[] arAmounts = Request.Form["hfAmount"].Split(',');

                // Per-dish ratings for quality, price and portion are split the same way and must
                // line up with the item arrays.
                string[] arQuality = Request.Form["ddlQuality"].Split(',');
                string[] arPrice = Request.Form["ddlPrice"].Split(',');
                string[] arFenliang = Request.Form["ddlFenliang"].Split(',');

                CommentItemInfo itemInfo = null;
                // The item-name count drives the loop, so a shorter array elsewhere throws inside
                // it. For example, hfItemName "A,B" with ddlQuality "5" fails at i = 1, and the
                // whole submission is rejected.
                for (int i = 0; i < arItemNames.Length; i++)
                {
                    string Type = arTypes[i];
                    string Category = arCategorys[i];
                    string Name = arItemNames[i];
                    string Code = arItemCodes[i];
                    string Unit = arUnits[i];
                    string Price = arPrices[i];
                    string Quantity = arQuantities[i];
                    string Amount = arAmounts[i];

                    string Comment_quality = arQuality[i];
                    string Comment_price = arPrice[i];
                    string Comment_fenliang = arFenliang[i];

                    itemInfo = new CommentItemInfo();
                    itemInfo.Item_Type = Type;
                    itemInfo.Item_Category = Category;
                    itemInfo.Item_Name = Name;
                    itemInfo.Item_Code = Code;
                    itemInfo.Unit = Unit;
                    // decimal.Parse throws on a blank or non-numeric price, which also aborts the
                    // submission.
                    itemInfo.Price = decimal.Parse(Price);

                    itemInfo.Comment_Quality = Comment_quality;
                    itemInfo.Comment_Price = Comment_price;
                    itemInfo.Comment_Fenliang = Comment_fenliang;

                    itemList.Add(itemInfo);
                }

                // This check runs after item parsing, so a malformed item list reports its parse
                // error before a missing order number does. The "01|" prefix is part of the
                // message text.
                if (string.IsNullOrEmpty(sOrderNo))
                {
                    errorInfo = "01|“订单号”不能为空!";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every parse or lookup failure in the block above ends here, prefixed and
                // carrying the exception message.
                errorInfo = "数据赋值及校验失败：" + ex.Message;
                return false;
            }

            #region 赋值与初步验证

            //基本信息
            newInfo.Shop_Code = this.ShopCode;
            newInfo.Order_No = sOrderNo;
            newInfo.Order_SequenceNo= sOrderSequenceNo;
            newInfo.Table_No = sTableNo;
            // The post time is the server clock at submission, not a posted value.
            newInfo.Post_Date = DateTime.Now;
            newInfo.Customer_Name = sCustomerName;
            newInfo.MobileNo = sMobileNo;
            int score;
            // The score must parse as an integer. An empty or missing rdScore fails here, after
            // the item list has already been built.
            if (!int.TryParse(sScore, out score))
            {
                errorInfo = "数据赋值及校验失败：“评分”无效!";
                return false;
            }
            newInfo.Comment_Score= score;
            // Service and wait-time answers are stored as the raw posted strings, with no range
            // check.
            newInfo.Comment_Service = sService;//服务是否满意
            newInfo.Comment_Waittime = sWaittime;// 等餐时间
            newInfo.Comment_Content = sRemark;
            newInfo.Comment_IP =sIP;
            
            //附属列表
            newInfo.CommentItems = itemList;
            #endregion

            #region 业务处理
            try
            {
                var result = null as string;
               // Comment.Add returns its own failure text through result, and that text is passed
               // on as errorInfo unchanged.
               bool succeed= this.comment.Add(newInfo, out result);
                if (succeed)
                {
                    return true;
                }
                else
                {
                    errorInfo = result;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown during the save carry this prefix instead of the validation
                // prefix.
                errorInfo = "执行时发生异常：" + ex.Message;
                return false;
            }
            #endregion
        }
    }
}
