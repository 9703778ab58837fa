namespace priraLio.Web.RS.Controls
{
    public partial class ModalViewMapControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalMapWindow;
        protected global::System.Web.UI.UpdatePanel UpdatePanelModalMapWindow;
        protected global::Artem.Google.UI.GoogleMap GoogleMap1;
        protected global::System.Web.UI.WebControls.Button btnModalMapOK;
        protected global::System.Web.UI.WebControls.Button btnModalMapOKFake;
        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFakeMap;
        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalViewMap;
    }
}
