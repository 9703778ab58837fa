namespace priraLio.Web.RS.SYBEVAN.Controls {

    public partial class InvoiceListControl {

        protected global::System.Web.UI.UpdatePanel upnlLocationInvoiceList;

        protected global::System.Web.UI.WebControls.Label lblInvoiceHistory;

        protected global::System.Web.UI.WebControls.GridView gvInvoiceList;

        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
