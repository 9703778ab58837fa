namespace priraLio.Web.RS.CRM.Controls
{
    public partial class AttachmentControl
    {
        protected global::System.Web.UI.WebControls.HiddenField hfCompanyId;
        protected global::System.Web.UI.WebControls.HiddenField hfAccountId;
        protected global::System.Web.UI.WebControls.Panel pnlFileUpload;
        protected global::System.Web.UI.WebControls.FileUpload FileUpload1;
        protected global::System.Web.UI.WebControls.TextBox txtDescription;
        protected global::System.Web.UI.WebControls.Button btnSubmit;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.GridView gvAttachments;
    }
}
