// Designer fields of the SYBEVAN newsletter editor: the controls its code-behind uses (the CRM and PRM copies declare the same).
namespace priraLio.Web.RS.SYBEVAN.NewsLetter
{
    public partial class RSManageNewsLetter
    {
        protected global::System.Web.UI.WebControls.HiddenField hfNewsLetterId;
        protected global::System.Web.UI.WebControls.HiddenField hfIsTemplate;
        protected global::System.Web.UI.WebControls.DropDownList ddlTemplates;
        protected global::System.Web.UI.WebControls.DropDownList ddlNewsLetters;
        protected global::System.Web.UI.WebControls.TextBox txtNewsLetterTitle;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnPreview;
        protected global::System.Web.UI.WebControls.Button btnSendNewLetter;
        protected global::Telerik.Web.UI.RadEditor RadEditor1;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
