namespace PRINENOR.Modules.BrideDor.goods
{
    public partial class chargeitem_edit_uploadpic
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Label lblFormTitle;
        protected System.Web.UI.HtmlControls.HtmlTableRow trEditResult;
        protected System.Web.UI.WebControls.Literal litEditResult;
        protected System.Web.UI.HtmlControls.HtmlInputFile upFileObj;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Label lblUploadInfo;
    }
}
