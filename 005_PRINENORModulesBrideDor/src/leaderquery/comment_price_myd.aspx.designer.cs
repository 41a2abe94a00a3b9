namespace PRINENOR.Modules.BrideDor.leaderquery {
    
    
    public partial class comment_price_myd {
        
        /// <summary>
        /// Form1 控件
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        
        /// <summary>
        /// ScriptManager1 控件
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// lbnExportToExcel 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.LinkButton lbnExportToExcel;
        
        /// <summary>
        /// UpdatePanel1 控件
        /// </summary>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
        /// <summary>
        /// ddlCategory 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlCategory;
        
        /// <summary>
        /// ddlDateRule 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.DropDownList ddlDateRule;
        
        /// <summary>
        /// txtBeginDate 控件
        /// </summary>
        protected global::VA.Controls.TextBox txtBeginDate;
        
        /// <summary>
        /// txtEndDate 控件
        /// </summary>
        protected global::VA.Controls.TextBox txtEndDate;
        
        /// <summary>
        /// btnSearch 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.Button btnSearch;
        
        /// <summary>
        /// myRepeater 控件
        /// </summary>
        protected global::System.Web.UI.WebControls.Repeater myRepeater;
    }
}
