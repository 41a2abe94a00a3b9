namespace PRINENOR.Modules.BrideDor.leaderquery {
    
    
    public partial class sale_analysis_nav {
        
        /// <summary>
        /// Form1 控件
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
    }
}
