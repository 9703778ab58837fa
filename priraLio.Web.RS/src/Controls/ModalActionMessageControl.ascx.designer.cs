namespace priraLio.Web.RS.Controls
{
    public partial class ModalActionMessageControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalMessage;
        protected global::System.Web.UI.UpdatePanel UpdatePanelMessage;
        protected global::System.Web.UI.WebControls.Label lblActionMessage;
        protected global::System.Web.UI.WebControls.Button btnModalOK;
        protected global::System.Web.UI.WebControls.Button btnModalHidden;
        protected global::System.Web.UI.WebControls.HiddenField hfReturnURL;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalActionMessageResult;
    }
}
