namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageWorkOrder
    {
        protected global::priraLio.Web.RS.SYBEVAN.Controls.LocationHeaderControl ucLocationHeaderControl;

        protected global::System.Web.UI.WebControls.Panel pnlWorkOrder;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.WorkOrderControl ucWorkOrderControl;
    }
}
