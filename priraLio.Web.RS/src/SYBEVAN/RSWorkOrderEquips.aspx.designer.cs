namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSWorkOrderEquips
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
        protected global::System.Web.UI.WebControls.Label lblWorkOrderEquip;
        protected global::System.Web.UI.WebControls.Button btnCheckoutEquip;
        protected global::System.Web.UI.WebControls.Label lblWorkOrderEquipCheckout;
        protected global::priraLio.Web.RS.SYBEVAN.Controls.WorkOrderEquipListControl ucWorkOrderEquipListControl;
        protected global::AjaxControlToolkit.TabPanel tpIssues;
        protected global::System.Web.UI.WebControls.Panel pnlIssues;
        protected global::AjaxControlToolkit.TabPanel tpInvoices;
        protected global::System.Web.UI.WebControls.Panel pnlInvoices;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
