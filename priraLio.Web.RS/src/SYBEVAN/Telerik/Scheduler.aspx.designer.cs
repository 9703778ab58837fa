namespace priraLio.Web.RS.SYBEVAN.Telerik
{
    public partial class Scheduler
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::Telerik.Web.UI.RadStyleSheetManager RadStyleSheetManager1;
        protected global::System.Web.UI.HtmlControls.HtmlForm Form1;
        protected global::Telerik.Web.UI.RadScriptManager RadScriptManager1;
        protected global::Telerik.Web.UI.RadScheduler RadScheduler1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
