namespace priraLio.Web.RS.Controls
{

    public partial class ModalIFrameControl
    {

        protected global::System.Web.UI.WebControls.Panel pnlModalMessage;

        protected global::System.Web.UI.UpdatePanel UpdatePanelMessage;

        protected global::System.Web.UI.WebControls.LinkButton btnModalOK;

        protected global::System.Web.UI.WebControls.Image imgCloseWindow;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl _iframe;

        protected global::System.Web.UI.WebControls.Button btnModalHidden;

        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;

        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalActionMessageResult;
    }
}
