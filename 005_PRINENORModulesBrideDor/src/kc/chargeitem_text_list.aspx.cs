/*
 * Shows enabled product and service charge items, for this shop or the shared shop code '000', as
 * a paged list. The list can be narrowed by keyword, initial letter, item type or category taken
 * from the query string. Page_Load builds SqlCondition on the first GET and binds the category
 * repeater. Act then pages with that condition and returns the rendered repeater HTML in result.
 * Search and dropdown events redirect with a new query string, so filtering happens in the next
 * Page_Load. The export handler copies four columns into a new table for ExcelHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using VA.FX.Core;
using VA.Utils;
using PRINENOR.Modules.BrideDor.Core.Model;
using PRINENOR.Modules.BrideDor.Core.Business.Goods;
using PRINENOR.Modules.BrideDor.Core.Enums;
using PRINENOR.Modules.BrideDor.WebBase;

namespace PRINENOR.Modules.BrideDor.kc
{
    /// <summary>
    /// 文本形式菜谱管理
    /// </summary>
    public class chargeitem_text_list : BasePage_EditList_NoFresh
    {
        #region 变量定义
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.WebControls.Repeater rpFoodCategories;
        protected System.Web.UI.WebControls.Repeater myRepeater;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.TextBox txtKeyWords;
        protected System.Web.UI.WebControls.Button btnSearch;
        protected System.Web.UI.WebControls.HiddenField hfShopCode;

        /// <summary>
        /// Repeater that the base list page binds and renders.
        /// </summary>
        protected override System.Web.UI.WebControls.Repeater RpMainData
        {
            get { return this.myRepeater; }
        }

        private ChargeItemDict chargeItem = new ChargeItemDict();
        #endregion

        #region 窗体事件处理

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                //如果采用大图方式来显示，则自动转向
                if (this.SystemConfig.BizConfigInfo.ChargeItem_Display_Mode == "2")
                {
                    Response.Redirect("chargeitem_list.aspx", true);
                    return;
                }
                this.LoadChargeItemCategories();
                this.LoadChargeItemTypeItems();
                IfSearch = false;
                // The base filter excludes item codes 00000 and 00001. It keeps rows of this shop
                // or shop 000 that are of the Product or ServiceItem type and have Enabled status.
                // Enum values go in as quoted decimal text.
                SqlCondition  = " Item_Code<>'00000' AND Item_Code<>'00001' AND (Shop_Code = '"+this.ShopCode+"' or Shop_Code='000') AND (Item_Type = '"+((int)ChargeItemType.Product).ToString("d")+"' or Item_Type = '" + ((int)ChargeItemType.ServiceItem).ToString("d") + "') AND Status='" + ((int)ChargeItemStatus.Enabled).ToString("d") + "'";

                // The keyword is passed through FiltrateSqlInjectionCharacters and then matched
                // anywhere in Item_Name, Input_Code or Item_Code. For example, "fish" adds three
                // LIKE '%fish%' tests joined by OR.
                string keyWords = VA.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["keywords"]);
                if (!string.IsNullOrEmpty(keyWords))
                {
                    SqlCondition += " AND (Item_Name LIKE '%" + keyWords + "%' OR Input_Code LIKE '%" + keyWords + "%' OR Item_Code LIKE '%" + keyWords + "%')";

                    // Puts the keyword back into the search box. Each applied filter sets
                    // IfSearch.
                    this.txtKeyWords.Text = keyWords;
                    IfSearch = true;
                }

                
                string letter = VA.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(Request.QueryString["letter"]);
                if (!string.IsNullOrEmpty(letter))
                {
                    // Prefix match: the letter "B" adds Input_Code LIKE 'B%'.
                    SqlCondition += " AND Input_Code LIKE '" + letter + "%'";
                    IfSearch = true;
                }
                    

                //菜谱类型(2/3)
                int itemType = context.GetIntFromQueryString("itemtype");
                // A value of -1 from GetIntFromQueryString means no type filter. Any other integer
                // is appended without quotes.
                if (itemType != -1)
                {
                    SqlCondition += " AND Item_Type=" + itemType;
                    IfSearch = true;
                }
                //菜谱大类(Category_Code)
                string categoryCode = VA.Utils.SecurityHelper.FiltrateSqlInjectionCharacters(context.GetStringFromQueryString("category"));
                if (!string.IsNullOrEmpty(categoryCode))
                {
                    // The category code is appended without quotes, exactly as given in the query
                    // string.
                    SqlCondition += " AND Category_Code=" + categoryCode;
                    IfSearch = true;
                }
                

            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 加载数据
        /// </summary>
        private bool LoadMainData()
        {
            // Rows are sorted by category and then by input code. An exception is caught, its
            // message is put in result and false is returned, so Act skips rendering.
            try
            {
                string sort = "Category_Code ASC,Input_Code ASC";
                DataTable dt = chargeItem.GetDataList(SqlCondition, sort);
                base.BindData(dt);

                return true;
            }
            catch (Exception ex)
            {
                this.result = "绑定数据时发生异常：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 动作方法
        /// </summary>
        /// <param name="actName">动作名称</param>
        /// <param name="customArg">参数</param>
        /// <param name="pageIndex">当前页码</param>
        protected override void Act(string actName, string customArg, string pageIndex)
        {            
            if (actName == "PageTo" || actName == "CompletePageTo")
            {
                if (actName == "CompletePageTo")
                {
                    // Only CompletePageTo refreshes RdCnt from the current SqlCondition; PageTo
                    // keeps the previous count.
                    RdCnt = chargeItem.GetDataListCnt(SqlCondition);
                }
                if (!this.LoadMainData())
                {
                    return;
                }
                this.result = new VA.Utils.Control().RenderControl(myRepeater);
            }
            else
            {
                // Other actions expect customArg in the form ids$code, such as "3,7$X". A value
                // without a '$' makes args[1] throw IndexOutOfRangeException.
                string[] args = customArg.Split('$');
                string manageCode = args[1];
                string ids = args[0];
                //判断传入的参数是否合法
                if (ids.Length == 0)
                {
                    // An empty id list gets a reply that starts with ERROR|, and the response is
                    // ended.
                    Response.Write("ERROR|参数[ids]的长度为0!");
                    Response.End();
                    return;
                }
                //根据不同的动作处理ids
                string[] arrId = ids.Split(',');
               
            }

        }

        /// <summary>
        /// 导出到Excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lbnExportToExcel_Click(object sender, EventArgs e)
        {
            // On a SQL2000 database RID is sorted through cast(RID as int); otherwise it is sorted
            // as stored.
            string sort = VA.FX.Core.Config.DBConfig.DBVersion == VA.FX.Core.Config.DBVersion.SQL2000 ? "cast(RID as int) ASC" : "RID ASC";

            // Reuses the SqlCondition from Page_Load, so the export follows the filters of the
            // current list.
            DataTable dt = chargeItem.GetDataList(SqlCondition, sort);

            DataTable dtHZ = new DataTable();
            dtHZ.TableName = "菜谱";

            // Four column templates, each with a name and a caption. DataType stays at the
            // DataColumn default of String.
            List<DataColumn> dtColumns = new List<DataColumn>();

            dtColumns.Add(new DataColumn() { ColumnName = "Item_Code", Caption = "代码" });
            dtColumns.Add(new DataColumn() { ColumnName = "Item_Name", Caption = "名称" });
            dtColumns.Add(new DataColumn() { ColumnName = "Unit", Caption = "单位" });
            dtColumns.Add(new DataColumn() { ColumnName = "Price", Caption = "单价" });

            // Each template is copied into a new column on dtHZ with the same name, type and
            // caption.
            foreach (DataColumn dc in dtColumns)
            {
                DataColumn columnOrder = new DataColumn();
                columnOrder.ColumnName = dc.ColumnName;
                columnOrder.DataType = dc.DataType;
                columnOrder.Caption = dc.Caption;

                dtHZ.Columns.Add(columnOrder);
            }


            // Copies each source row by column name. The source table must have all four columns,
            // or the indexer throws ArgumentException.
            foreach (DataRow dr in dt.Rows)
            {
                DataRow newdr = dtHZ.NewRow();
                foreach (DataColumn c in dtHZ.Columns)
                {
                    newdr[c.ColumnName] = dr[c.ColumnName];
                }
                dtHZ.Rows.Add(newdr);
            }


            // The exporter takes a list of tables, which here holds one, with dtHZ.TableName as
            // its first argument.
            List<DataTable> dtSource = new List<DataTable>();
            dtSource.Add(dtHZ);
            ExcelHelper.ExportToExcel_AspNet(dtHZ.TableName, dtSource, "");
        }

        public void btnSearch_Click(object sender, EventArgs e)
        {
            // Text equal to keywords_ToolTip counts as an empty keyword.
            string keyWords = txtKeyWords.Text.Trim() == keywords_ToolTip ? "" : txtKeyWords.Text.Trim();
            // Only keywords and, when present, pagesize are carried into the redirect. Letter,
            // itemtype and category are dropped, so a new search clears those filters.
            string queryString = "keywords=" + Server.UrlEncode(keyWords);
            if (!string.IsNullOrEmpty(Request.QueryString["pagesize"]))
            {
                queryString += "&pagesize=" + Request.QueryString["pagesize"];
            }
            
            Response.Redirect(Request.CurrentExecutionFilePath + "?" + queryString, true);
        }

        //菜谱类型选择事件
        protected void ddlItemType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both dropdown handlers rerun the search redirect; the selected value is not added to
            // the query string.
            this.btnSearch_Click(sender, e);

        }

        protected void ddlCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.btnSearch_Click(sender, e);

        }

        /// <summary>
        /// 加载菜谱类型列表
        /// </summary>
        public void LoadChargeItemTypeItems()
        {
        }

        /// <summary>
        /// 加载菜谱大类列表
        /// </summary>
        public void LoadChargeItemCategories()
        {
            // Categories of the Product or ServiceItem type, ordered by code, feed the category
            // repeater.
            DataTable dtChargeItemCategories = new ChargeItemCategoryDict().GetDataList("Item_Type='" + ((int)ChargeItemType.Product).ToString("d") + "' OR Item_Type='" + ((int)ChargeItemType.ServiceItem).ToString("d") + "' ", "Category_Code ASC");

            this.rpFoodCategories.DataSource = dtChargeItemCategories;
            this.rpFoodCategories.DataBind();
        }

        protected string ShowItemImage(string itemImage, string imageWidth, string imageHeight)
        {
            // A null or empty image name falls back to the noImage placeholder. Width and height
            // are inserted as given.
            if (!string.IsNullOrEmpty(itemImage))
            {
                return "<img src=\"/resources/pics/chargeitem/s/" + itemImage + "\" width=\""+imageWidth+"\" height=\""+imageHeight+"\" />";
            }
            else
            {
                return "<img src=\"/admin/images/itemimage/noImage.jpg\" width=\"" + imageWidth + "\" height=\"" + imageHeight + "\" />";
            }
        }


        protected string ShowStars(int stars)
        {
            StringBuilder sbStars = new StringBuilder();

            // Appends one star icon per unit, so 3 gives three img tags. Zero or a negative value
            // gives an empty string.
            for (int i = 0; i < stars; i++)
            {
                sbStars.Append("<img src=\"/admin/icons/icon_star.png\" />");
            }
            return sbStars.ToString();
        }
        #endregion
    }
}
