namespace priraLio.Web.RS.SYBEVAN.NewsLetter
{
    public partial class PreviewNewsLetter
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal litNewsLetter;
    }
}
