namespace priraLio.Web.RS.PRM.Controls
{
    public partial class OwnerHeaderControl
    {
        protected global::System.Web.UI.WebControls.Panel Panel8;
        protected global::System.Web.UI.WebControls.ImageButton imgOwner;
        protected global::System.Web.UI.WebControls.Label lblOwnerID;
        protected global::System.Web.UI.WebControls.Label lblOwnerName;
        protected global::System.Web.UI.WebControls.Label lblEmail;
        protected global::System.Web.UI.WebControls.Label lblMobile;
        protected global::System.Web.UI.WebControls.Label lblCreateDate;
    }
}
