namespace priraLio.Web.RS.SYBEVAN {
    
    
    public partial class RSViewBilling {
        
        /// <summary>
        /// pnlLocationInvoice control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel pnlLocationInvoice;
        
        /// <summary>
        /// ucBillingListControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::priraLio.Web.RS.SYBEVAN.Controls.InvoiceListControl ucBillingListControl;
    }
}
