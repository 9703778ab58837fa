namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSWorkOrderIssues
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::AjaxControlToolkit.TabContainer tcWorkOrderDetail;
        protected global::AjaxControlToolkit.TabPanel tpWorkOrderDetail;
        protected global::System.Web.UI.WebControls.Panel pnlWorkOrder;
        protected global::AjaxControlToolkit.TabPanel tpTasks;
        protected global::System.Web.UI.WebControls.Panel pnlTasks;
        protected global::AjaxControlToolkit.TabPanel tpParts;
        protected global::System.Web.UI.WebControls.Panel pnlParts;
        protected global::AjaxControlToolkit.TabPanel tpEquip;
        protected global::System.Web.UI.WebControls.Panel pnlEquip;
        protected global::AjaxControlToolkit.TabPanel tpIssues;
        protected global::System.Web.UI.WebControls.Label lblWorkOrderIssue;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.WorkOrderIssueListControl ucWorkOrderIssueListControl;
        protected global::AjaxControlToolkit.TabPanel tpInvoices;
        protected global::System.Web.UI.WebControls.Panel pnlInvoices;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
