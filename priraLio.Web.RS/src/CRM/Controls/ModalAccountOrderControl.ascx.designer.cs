namespace priraLio.Web.RS.CRM.Controls
{
    public partial class ModalAccountOrderControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalManage;
        protected global::System.Web.UI.UpdatePanel UpdatePanelManage;
        protected global::System.Web.UI.WebControls.HiddenField hfIsDirty;
        protected global::System.Web.UI.WebControls.ImageButton btnModalOK;
        protected global::System.Web.UI.WebControls.Label lblAccountID;
        protected global::System.Web.UI.WebControls.GridView gvAccountOrder;
        protected global::System.Web.UI.WebControls.DropDownList ddlProvider;
        protected global::System.Web.UI.WebControls.CheckBoxList chkProduct;
        protected global::System.Web.UI.WebControls.Button btnAddProduct;
        protected global::System.Web.UI.WebControls.Button btnReturn;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalManage;
    }
}
