namespace PRINENOR.Modules.BrideDor.consume {
    
    
    public partial class comment_zonghe_myd {
        
        /// <summary>
        /// Form1 控件
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        
        /// <summary>
        /// ScriptManager1 控件
        /// </summary>
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        
        /// <summary>
        /// UpdatePanel1 控件
        /// </summary>
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        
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
    }
}
