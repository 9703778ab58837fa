namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderIssueListControl
    {
        protected global::System.Web.UI.UpdatePanel upnlWorkOrderIssue;
        protected global::System.Web.UI.WebControls.Button btnAddIssues;
        protected global::System.Web.UI.WebControls.Label lblIssue;
        protected global::System.Web.UI.WebControls.DropDownList ddlIssueStatus;
        protected global::System.Web.UI.WebControls.GridView gvWorkOrderIssueList;
        protected global::System.Web.UI.WebControls.HiddenField hfWorkOrderId;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.ModalWorkOrderIssueControl ucModalWorkOrderIssueControl;
    }
}
