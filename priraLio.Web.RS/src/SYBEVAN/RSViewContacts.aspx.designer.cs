namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewContacts
    {
        protected global::System.Web.UI.WebControls.Panel pnlContactList;

        protected global::priraLio.Web.RS.SYBEVAN.Controls.ContactListControl ucContactListControl;
    }
}
