namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalViewCheckoutReturnEquipControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalCheckoutReturnEquip;
        protected global::System.Web.UI.UpdatePanel UpdatePanelModalCheckoutReturnEquip;
        protected global::System.Web.UI.WebControls.Label lblCheckoutReturnEquipHeader;
        protected global::System.Web.UI.WebControls.GridView gvCheckoutReturnEquip;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.HiddenField hfReturnURL;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalCheckoutReturnEquip;
    }
}
