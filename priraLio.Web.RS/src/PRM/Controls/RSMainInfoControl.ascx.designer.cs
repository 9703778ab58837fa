namespace priraLio.Web.RS.PRM.Controls
{
    public partial class ActivityHistoryControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfLeaseID;
        protected global::System.Web.UI.WebControls.HiddenField hfPropertyID;
        protected global::System.Web.UI.WebControls.Panel pnlAddActivity;
        protected global::System.Web.UI.WebControls.DropDownList ddlActivityCode;
        protected global::System.Web.UI.WebControls.DropDownList ddlHaveCost;
        protected global::System.Web.UI.WebControls.TextBox txtActivityCost;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_ActivityData;
        protected global::System.Web.UI.WebControls.TextBox txtActivityData;
        protected global::System.Web.UI.WebControls.TextBox txtActivityDate;
        protected global::System.Web.UI.WebControls.Button btnAddActivityHistory;
        protected global::AjaxControlToolkit.CalendarExtender CalendarExtender_txtActivityDate;
        protected global::AjaxControlToolkit.ConfirmButtonExtender cbe;
        protected global::System.Web.UI.WebControls.GridView gvActivityCode;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
