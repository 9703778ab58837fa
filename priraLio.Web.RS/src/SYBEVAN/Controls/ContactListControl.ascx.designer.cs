namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ContactListControl
    {
        protected global::System.Web.UI.WebControls.TextBox txtContactID;
        protected global::System.Web.UI.WebControls.Button btnGo;
        protected global::System.Web.UI.WebControls.TextBox txtLastName;
        protected global::System.Web.UI.WebControls.TextBox txtFirstName;
        protected global::System.Web.UI.WebControls.Button btnSearchContacts;
        protected global::System.Web.UI.WebControls.Button btnResetSearch;
        protected global::System.Web.UI.WebControls.Button btnAddNewContact;
        protected global::System.Web.UI.WebControls.Label lblContactCount;
        protected global::System.Web.UI.WebControls.GridView gvContacts;
        protected global::priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
    }
}
