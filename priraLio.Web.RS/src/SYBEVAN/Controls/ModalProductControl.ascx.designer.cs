namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class ModalProductControl
    {
        protected global::System.Web.UI.WebControls.Panel pnlModalProduct;

        protected global::System.Web.UI.UpdatePanel UpdatePanelProduct;

        protected global::System.Web.UI.WebControls.Button btnEditProduct;

        protected global::System.Web.UI.WebControls.Button btnSaveProduct;

        protected global::System.Web.UI.WebControls.Button btnDeleteProduct;

        protected global::System.Web.UI.WebControls.Button btnReturn;

        protected global::System.Web.UI.WebControls.Label lblMessage;

        protected global::System.Web.UI.WebControls.HiddenField hfWorkOrderId;

        protected global::System.Web.UI.WebControls.Panel pnlIsEquipment;

        protected global::System.Web.UI.WebControls.CheckBox chkIsEquipment;

        protected global::System.Web.UI.WebControls.TextBox txtProductId;

        protected global::System.Web.UI.WebControls.TextBox txtParentId;

        protected global::System.Web.UI.WebControls.TextBox txtSupplierId;

        protected global::System.Web.UI.WebControls.TextBox txtQuantityPerUnit;

        protected global::System.Web.UI.WebControls.TextBox txtUnitPrice;

        protected global::System.Web.UI.WebControls.TextBox txtUnitsInStock;

        protected global::System.Web.UI.WebControls.TextBox txtUnitsOnOrder;

        protected global::System.Web.UI.WebControls.TextBox txtReorderLevel;

        protected global::System.Web.UI.WebControls.TextBox txtProductCode;

        protected global::System.Web.UI.WebControls.TextBox txtProductName;

        protected global::System.Web.UI.WebControls.TextBox txtProductDesc;

        protected global::System.Web.UI.WebControls.TextBox txtManufacture;

        protected global::System.Web.UI.WebControls.TextBox txtModelNo;

        protected global::System.Web.UI.WebControls.TextBox txtSerialNo;

        protected global::System.Web.UI.WebControls.CheckBox chkDiscontinued;

        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeSaveProductConfirm;

        protected global::AjaxControlToolkit.ConfirmButtonExtender cbeDeleteProductConfirm;

        protected global::System.Web.UI.WebControls.HiddenField hfRedirectURL;

        protected global::System.Web.UI.WebControls.Button btnModalHidden;

        protected global::System.Web.UI.WebControls.LinkButton lnkButtonFake;

        protected global::AjaxControlToolkit.ModalPopupExtender mpeModalProduct;
    }
}
