namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewCalls
    {
        protected global::System.Web.UI.WebControls.TextBox txtCallID;
        protected global::System.Web.UI.WebControls.Button btnGo;
        protected global::System.Web.UI.WebControls.TextBox txtDate;
        protected global::System.Web.UI.WebControls.DropDownList ddlLocation;
        protected global::System.Web.UI.WebControls.DropDownList ddlCallType;
        protected global::System.Web.UI.WebControls.DropDownList ddlCallStatus;
        protected global::System.Web.UI.WebControls.Button btnSearchCalls;
        protected global::System.Web.UI.WebControls.Button btnResetSearch;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_CallDate;
        protected global::System.Web.UI.WebControls.Button btnAddNewServiceCall;
        protected global::System.Web.UI.WebControls.Label lblCallCount;
        protected global::System.Web.UI.WebControls.GridView gvCallList;
    }
}
