namespace priraLio.Web.RS.PRM.NewsLetter
{
    public partial class RSManageNewsLetter
    {
        protected global::System.Web.UI.WebControls.HiddenField hfSelectedContactId;
        protected global::System.Web.UI.UpdateProgress UpdateProgress;
        protected global::System.Web.UI.WebControls.Label lblMessage;
        protected global::System.Web.UI.WebControls.HiddenField hfNewsLetterId;
        protected global::System.Web.UI.WebControls.HiddenField hfIsTemplate;
        protected global::System.Web.UI.WebControls.Panel pnlBodyEditor;
        protected global::System.Web.UI.WebControls.DropDownList ddlTemplates;
        protected global::System.Web.UI.WebControls.DropDownList ddlNewsLetters;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredField_txtNewsLetterTitle;
        protected global::System.Web.UI.WebControls.TextBox txtNewsLetterTitle;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnPreview;
        protected global::System.Web.UI.WebControls.Button btnSendNewLetter;
        protected global::Telerik.Web.UI.RadEditor RadEditor1;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
