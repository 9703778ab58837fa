namespace priraLio.Web.RS.SYBEVAN {
    
    
    public partial class RSManageEstimateTask {
        
        /// <summary>
        /// pnlTask control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Panel pnlTask;
        
        /// <summary>
        /// ucEstimateTaskControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::priraLio.Web.RS.SYBEVAN.Controls.EstimateTaskControl ucEstimateTaskControl;
    }
}
